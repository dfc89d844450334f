/*
 * Reads an UpdateCheck XML response from a stream into a USDataResponseUpdateCheck. Parse walks
 * the nodes forward-only and stores the lower-cased name of each opened element in strElement2. It
 * passes every attribute and text value to SetReponseInfo, which uses that name to pick the field
 * that receives the value. Servicedata and condition elements create new entries, and later values
 * are written into the most recently created entry, so nesting is followed only by document order.
 * The fields keep their values between Parse calls on the same instance.
 */
using System;
using System.IO;
using System.Xml;

namespace QuadeNo
{
	//--------------------------------------------------------------
	// Dataレスポンス(UpdateCheck)用のXMLレスポンスパーサクラス
	//--------------------------------------------------------------
	class USXmlResponseUpdateCheckParser
	{
		/// <summary>
		/// Set to "response" once that element is seen and never cleared. Until then it is null,
		/// string.Compare against "response" is nonzero, and SetReponseInfo records nothing.
		/// </summary>
		private string	strElement1;
		/// <summary>
		/// Lower-cased name of the element opened most recently. End tags don't reset it, so text
		/// after a closing tag is still credited to that element.
		/// </summary>
		private string	strElement2;
		/// <summary>
		/// Latest servicedata entry. Servicedata, product and condition values are written into it.
		/// </summary>
		private USDataResponseUpdateCheck.USServiceData			usServiceData;
		/// <summary>
		/// Latest condition entry. It receives every condition attribute and condition text.
		/// </summary>
		private USDataResponseUpdateCheck.USServiceData.USCondition	usCondition;

		// Dataレスポンス(UpdateCheck)情報の取得
		public bool Parse(Stream r, USDataResponseUpdateCheck dataReponse)
		{
			XmlTextReader reader = new XmlTextReader(r);
			// Keeps the reader from resolving external resources, such as DTDs, that the response
			// refers to.
			reader.XmlResolver = null;

			try
			{
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
						{
							// Lower-casing makes "ServiceData" and "servicedata" match the same
							// branch.
							strElement2 = reader.Name.ToLower();
							
							if(string.Compare(strElement2, "response")== 0){
								strElement1 = strElement2;
							}
							
							if((string.Compare(strElement1, "response")== 0)&&
							   (string.Compare(strElement2, "servicedata")== 0))
							{
								// The entry is added to the response list before its attributes
								// are read, so SetReponseInfo fills the listed object directly.
								usServiceData = new USDataResponseUpdateCheck.USServiceData();
								dataReponse.serviceDatas.Add(usServiceData);
							}
							
							if((string.Compare(strElement1, "response")== 0)&&
							   (string.Compare(strElement2, "condition")== 0))
							{
								// The condition is attached to whichever servicedata entry was
								// created last.
								usCondition = new USDataResponseUpdateCheck.USServiceData.USCondition();
								usServiceData.conditions.Add(usCondition);
							}
							
							// Attributes come in document order. On a condition element, rule must
							// come before regkey, regname, comparison, regvalue, filepath,
							// filepathtype, platformid, major and minor, because SetReponseInfo
							// routes each of these by the Rule value held at that moment.
							while (reader.MoveToNextAttribute())
							{
								SetReponseInfo(reader.Name.ToLower(),
												reader.Value,
												dataReponse);
							}
							break;
						}

						// Text is passed with an empty attribute name, which SetReponseInfo stores
						// in the current element's *Text field.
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
				// Malformed XML ends the loop here. Entries already added to dataReponse stay
				// there, and the caller only sees false.
				USBaseLog.TraceError("USXmlResponseUpdateCheckParser.Parse()={0}:{1}", false, e.Message);
				return false;
			}
		}
		
		// Dataレスポンス(UpdateCheck)情報の設定
		private void SetReponseInfo(string				strAttribute,
									string				strValue,
									USDataResponseUpdateCheck	dataReponse)
		{
			// Each block below first matches strElement2 and then the attribute name. A value
			// whose element or attribute matches no block is dropped.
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
								// A non-numeric service is logged, and Service keeps its earlier
								// value.
								dataReponse.response.Service = Convert.ToInt32(strValue);
							}
							catch (Exception e)
							{
								USBaseLog.TraceError("USXmlResponseUpdateCheckParser:{0}-{1}", strValue, e.Message);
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
								// An unparsable level is dropped without logging.
								usServiceData.Level = Convert.ToInt32(strValue);
							}
							catch (Exception)
							{
							}
						}
					}
					if (string.Compare(strAttribute, "date")== 0)
						usServiceData.Date = strValue;
						
					if (string.Compare(strAttribute, "status")== 0){
						if (strValue!="")
						{
							try
							{
								// A numeric status goes to Status. Anything else, for example
								// "done", throws here and is kept as text in StatusStr instead.
								usServiceData.Status = Convert.ToInt32(strValue);
							}
							catch (Exception)
							{
								usServiceData.StatusStr = strValue;
							}
						}
					}

					if (string.Compare(strAttribute, "priority")== 0)
					{
						try
						{
							// There is no empty check, so "" makes Convert throw FormatException,
							// which is swallowed like any other bad priority.
							usServiceData.Priority = Convert.ToInt32(strValue);
						}
						catch (Exception)
						{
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

				if (string.Compare(strElement2, "condition")== 0)
				{
					if (strAttribute==null || strAttribute=="")
						usCondition.ConditionText = strValue;
						
					if (string.Compare(strAttribute, "rule")== 0){
						if (strValue!="")
						{
							try
							{
								usCondition.Rule = Convert.ToInt32(strValue);
							}
							catch (Exception e)
							{
								USBaseLog.TraceError("USXmlResponseUpdateCheckParser:{0}-{1}", strValue, e.Message);
							}
						}
					}
					
					if (string.Compare(strAttribute, "regkey")== 0)
					{
						// Rule picks the target: 1 stores regkey in regExist and 2 stores it in
						// regCompare. Under any other Rule the value is dropped.
						if (usCondition.Rule== 1)
							usCondition.regExist.RegKey = strValue;
						else if (usCondition.Rule== 2)
							usCondition.regCompare.RegKey = strValue;
					}
					
					if (string.Compare(strAttribute, "regname")== 0)
					{
						if (usCondition.Rule== 2)
							usCondition.regCompare.RegName = strValue;
					}
					
					if (string.Compare(strAttribute, "comparison")== 0)
					{
						// comparison is shared by four rule kinds: 1 goes to regExist, 2 to
						// regCompare, 5 to fileExist and 10 to osVerCompare.
						if (usCondition.Rule== 1)
							usCondition.regExist.Comparison = strValue;
						else if (usCondition.Rule== 2)
							usCondition.regCompare.Comparison = strValue;
						else if (usCondition.Rule== 5)
							usCondition.fileExist.Comparison = strValue;
						else if (usCondition.Rule== 10)
							usCondition.osVerCompare.Comparison = strValue;
					}
					
					if (string.Compare(strAttribute, "regvalue")== 0)
					{
						if (usCondition.Rule== 2)
							usCondition.regCompare.RegValue = strValue;
					}
					
					if (string.Compare(strAttribute, "filepathtype")== 0)
					{
						if (usCondition.Rule== 5)
							usCondition.fileExist.FilepathType = strValue;
					}
					
					if (string.Compare(strAttribute, "filepath")== 0)
					{
						if (usCondition.Rule== 5)
							usCondition.fileExist.Filepath = strValue;
					}
					
					if (string.Compare(strAttribute, "platformid")== 0)
					{
						// platformid, major and minor apply only under rule 10. An unparsable
						// number is logged and leaves the field unchanged.
						if (usCondition.Rule== 10){
							if (strValue!="")
							{
								try
								{
									usCondition.osVerCompare.PlatformId = Convert.ToInt32(strValue);
								}
								catch (Exception e)
								{
									USBaseLog.TraceError("USXmlResponseUpdateCheckParser:{0}-{1}", strValue, e.Message);
								}
							}
						}
					}
					
					if (string.Compare(strAttribute, "major")== 0)
					{
						if (usCondition.Rule== 10)
						{
							if (strValue!="")
							{
								try
								{
									usCondition.osVerCompare.Major = Convert.ToInt32(strValue);
								}
								catch (Exception e)
								{
									USBaseLog.TraceError("USXmlResponseUpdateCheckParser:{0}-{1}", strValue, e.Message);
								}
							}
						}
					}
					
					if (string.Compare(strAttribute, "minor")== 0)
					{
						if (usCondition.Rule== 10)
						{
							if (strValue!="")
							{
								try
								{
									usCondition.osVerCompare.Minor = Convert.ToInt32(strValue);
								}
								catch (Exception e)
								{
									USBaseLog.TraceError("USXmlResponseUpdateCheckParser:{0}-{1}", strValue, e.Message);
								}
							}
						}
					}
				}
			}
		}
	}
}
