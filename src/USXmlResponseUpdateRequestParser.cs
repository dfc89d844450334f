/*
 * Reads an UpdateRequest XML response from a stream into a USDataResponseUpdateRequest. Parse
 * tracks the current element name and passes each attribute and text node to SetReponseInfo.
 * SetReponseInfo writes the value into the response, the result, or the latest servicedata entry
 * and its product, description, download, descUrl, descInstall and htmlpage parts. Placement
 * follows document order only: everything after a servicedata tag lands in that entry until the
 * next servicedata starts.
 */
using System;
using System.IO;
using System.Xml;
using System.Web;

namespace QuadeNo
{
	//--------------------------------------------------------------
	// Dataレスポンス(UpdateRequest)用のXMLレスポンスパーサクラス
	//--------------------------------------------------------------
	class USXmlResponseUpdateRequestParser
	{
		/// <summary>
		/// Holds "response" after that element appears. Before that, string.Compare against null is
		/// nonzero, so nothing is recorded.
		/// </summary>
		private string	strElement1;
		private string	strElement2;
		private USDataResponseUpdateRequest.USServiceData	usServiceData;

		// Dataレスポンス(UpdateRequest)情報の取得
		public bool Parse(Stream r, USDataResponseUpdateRequest dataReponse)
		{
			XmlTextReader reader = new XmlTextReader(r);
			reader.XmlResolver = null;

			try
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
				{
						case XmlNodeType.Element:
						{
							// End tags leave this name unchanged, so text after a closing tag is
							// credited to the element opened last.
							strElement2 = reader.Name.ToLower();
						
							if(string.Compare(strElement2, "response")== 0)
								strElement1 = strElement2;
							
							if((string.Compare(strElement1, "response")== 0)&&
							   (string.Compare(strElement2, "servicedata")== 0)){
								// The entry is created and listed before its attributes are read,
								// so SetReponseInfo can fill it.
								usServiceData = new USDataResponseUpdateRequest.USServiceData();
								dataReponse.serviceDatas.Add(usServiceData);
							}
						
							// Attribute names are lower-cased too, so attribute matching ignores
							// case.
							while (reader.MoveToNextAttribute())
							{
								SetReponseInfo(reader.Name.ToLower(),
												reader.Value,
												dataReponse);
							}
							break;
						}

						case XmlNodeType.Text:
							SetReponseInfo("",
											reader.Value, dataReponse);
							break;
						
						case XmlNodeType.EndElement:
							break;
					}
				}
				return true;
			}
			catch (Exception e)
			{
				// An XmlException from malformed input is logged here. Entries already added stay
				// in dataReponse.
				USBaseLog.TraceError("USXmlResponseUpdateRequestParser.Parse()={0}:{1}", false, e.Message);

				return false;
			}
		}
		
		// Dataレスポンス(UpdateRequest)情報の設定
		private void SetReponseInfo(string				strAttribute,
									string				strValue,
									USDataResponseUpdateRequest	dataReponse)
		{
			
			if (string.Compare(strElement1, "response")== 0){
				if (string.Compare(strElement2, "response")== 0)
				{
					if (strAttribute==null || strAttribute=="")
						dataReponse.response.ReponseText = strValue;

					if (string.Compare(strAttribute, "service")==0)
					{
						if(strValue != "")
						{
							try
							{
								dataReponse.response.Service = Convert.ToInt32(strValue);
							}
							catch (Exception e)
							{
								USBaseLog.TraceError("USXmlResponseUpdateRequestParser:{0}-{1}", strValue, e.Message);
							}
						}
					}
				}

				if (string.Compare(strElement2, "result")== 0)
				{
					if (strAttribute==null || strAttribute=="")
						dataReponse.result.ResultText = strValue;

					if (string.Compare(strAttribute, "status")== 0)
						dataReponse.result.Status = strValue;
				}

				if (string.Compare(strElement2, "servicedata")== 0)
				{
					if (strAttribute==null || strAttribute=="")
						usServiceData.ServiceDataText = strValue;

					if (string.Compare(strAttribute, "id")== 0)
						usServiceData.DataId = strValue;
						
					if (string.Compare(strAttribute, "title")== 0)
						usServiceData.Title = strValue;
						
					if (string.Compare(strAttribute, "level")== 0)
					{
						if (strValue!="")
						{
							try
							{
								usServiceData.Level = Convert.ToInt32(strValue);
							}
							catch (Exception)
							{
							}
						}
					}
					if (string.Compare(strAttribute, "date")== 0)
						usServiceData.Date = strValue;

					if (string.Compare(strAttribute, "priority")== 0)
					{
						if (strValue!="")
						{
							try
							{
								usServiceData.Priority = Convert.ToInt32(strValue);
							}
							catch (Exception)
							{
								// An unparsable priority, for example "high", becomes -10000
								// instead of being skipped. An empty one leaves Priority
								// untouched.
								usServiceData.Priority = -10000;
							}
						}
					}
				}

				if (string.Compare(strElement2, "product")== 0)
				{
					if (strAttribute==null || strAttribute=="")
						usServiceData.product.ProductText = strValue;

					if (string.Compare(strAttribute, "name")== 0)
						usServiceData.product.Name = strValue;

					if (string.Compare(strAttribute, "id")== 0)
						usServiceData.product.Id = strValue;

					if (string.Compare(strAttribute, "version")== 0)
						usServiceData.product.Version = strValue;
				}

				if (string.Compare(strElement2, "description")== 0)
				{
					if (strAttribute==null || strAttribute=="")
					{
						// The reader has already resolved XML entities once, so HtmlDecode removes
						// a second layer. For example, "&amp;lt;b&amp;gt;" in the file arrives as
						// "&lt;b&gt;" and is stored as "<b>".
						StringWriter writer1 = new StringWriter();
						HttpUtility.HtmlDecode(strValue, writer1);
						usServiceData.description.DescriptionText = writer1.ToString();
					}
				}
				
				if (string.Compare(strElement2, "download")== 0)
				{
					if (strAttribute==null || strAttribute=="")
						usServiceData.download.DownloadText = strValue;

					if (string.Compare(strAttribute, "url")== 0)
						usServiceData.download.Url = strValue;

					if (string.Compare(strAttribute, "size")== 0)
					{
						if (strValue!="")
						{
							try
							{
								// The value is multiplied by 1024, so "150" is stored as 153600. A
								// negative or non-numeric value throws, is logged, and leaves Size
								// unchanged.
								usServiceData.download.Size = Convert.ToUInt64(strValue) * 1024;
							}
							catch (Exception e)
							{
								USBaseLog.TraceError("USXmlResponseUpdateRequestParser:{0}-{1}", strValue, e.Message);
							}
						}
					}
				}
				if (string.Compare(strElement2, "desc_url")== 0)
				{
					if (strAttribute==null || strAttribute=="")
						usServiceData.descUrl.DescUrlText = strValue;

					if (string.Compare(strAttribute, "url")== 0)
						usServiceData.descUrl.Url = strValue;
				}
				if (string.Compare(strElement2, "desc_install")== 0)
				{
					if (strAttribute==null || strAttribute=="")
					{
						// Install instructions get the same second HTML decoding as description
						// text.
						StringWriter writer2 = new StringWriter();
						HttpUtility.HtmlDecode(strValue, writer2);
						usServiceData.descInstall.DescInstallText = writer2.ToString();
					}
				}
				if (string.Compare(strElement2, "htmlpage")== 0)
				{
					if (strAttribute==null || strAttribute=="")
						usServiceData.htmlpage.HtmlpageText = strValue;

					if (string.Compare(strAttribute, "url")== 0)
						usServiceData.htmlpage.Url = strValue;
				}
			}
		}
	}
}
