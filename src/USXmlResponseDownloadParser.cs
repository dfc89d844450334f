/*
 * Reads a download response XML stream into a USDataResponseDownload. Parse walks the nodes and
 * passes each attribute (with its lowercased name) and each text node (with an empty name) to
 * SetReponseInfo, which routes the value by the current element name. Two fields carry state
 * between them: strElement1 turns to "response" once a response element is seen, and strElement2
 * holds the name of the element last opened. usServiceData points at the servicedata entry that
 * later product and download values fill. These fields are not cleared at the start of Parse, so
 * they carry over to a later call on the same instance.
 */
using System;
using System.IO;
using System.Xml;

namespace QuadeNo
{
	/// <summary>
	/// Conprehensive parsing of xml format
	/// </summary>
	class USXmlResponseDownloadParser
	{
		private	string				strElement1;
		private	string				strElement2;
		USDataResponseDownload.USServiceData usServiceData;

		/// <summary>
		/// This function parses about download method
		/// </summary>
		/// <param name="r"></param>
		/// <param name="dataReponse"></param>
		/// <returns></returns>
		public bool Parse( Stream r, USDataResponseDownload dataReponse )
        {
			XmlTextReader	reader = new XmlTextReader( r );
			// With no resolver, the reader fetches no external DTDs or entities.
			reader.XmlResolver = null;

			try
			{
				while( reader.Read() )
				{
					switch( reader.NodeType )
					{
						case XmlNodeType.Element:
						{
							// Names are lowercased, so "ServiceData" and "servicedata" match
							// alike.
							strElement2 = reader.Name.ToLower();
							if ( strElement2 == "response" )
							{
								strElement1 = strElement2;
							}
							//While parsing the response file, be sure to collect data in 
							//the ServiceData tag into the servicedatas type.
							if ( strElement1 == "response" && strElement2 == "servicedata")
							{
								// Each servicedata element adds a new entry, and product and
								// download values after it go into that entry.
								usServiceData = new USDataResponseDownload.USServiceData();
								dataReponse.serviceDatas.Add(usServiceData);
                            }
							while( reader.MoveToNextAttribute() )
							{
								SetReponseInfo( reader.Name.ToLower(), reader.Value, dataReponse );
							}
						}
						break;

						case XmlNodeType.Text:
						{
							// Closing tags change nothing, so text after an end tag is credited to
							// the last opened element. Whitespace-only nodes arrive as Whitespace,
							// not Text, and are skipped.
							SetReponseInfo( "", reader.Value, dataReponse );
						}
						break;

						case XmlNodeType.EndElement:
						{
						}
						break;
					}
				}
				return true;
			}
			catch( Exception e )
			{
				// Any exception, including one thrown inside SetReponseInfo, ends the read with
				// false. Values already set stay in dataReponse.
				USBaseLog.TraceError( "USXmlResponseDownloadParser.Parse()={0}:{1}", false, e.Message );
			}
			return false;
        }

		private void SetReponseInfo( string strAttribute, string strValue, USDataResponseDownload dataReponse )
		{
			//Items of response tag
			if ( strElement1 == "response" )
			{
				//Items of response tag
				if ( strElement2 == "response" )
				{
					if ( string.IsNullOrEmpty(strAttribute) )
					{
						dataReponse.response.ReponseText = strValue;
					}
					if ( strAttribute == "service" )
					{
						if ( !string.IsNullOrEmpty(strValue) )
						{
							try
							{
								dataReponse.response.Service = Convert.ToInt32( strValue );
							}
							catch( Exception e )
							{
								USBaseLog.TraceError( "USXmlResponseDownloadParser:{0}-{1}", strValue, e.Message );
							}
						}
					}
				}

				//Items of result tag
				if ( strElement2 == "result" )
				{
					if ( string.IsNullOrEmpty(strAttribute) )
					{
						dataReponse.result.ResultText = strValue;
					}
					if ( strAttribute == "status" )
					{
						dataReponse.result.Status = strValue;
					}
				}

				//Items of servicedata tag
				if ( strElement2 == "servicedata" )
				{
					if ( string.IsNullOrEmpty(strAttribute) )
					{
						usServiceData.ServiceDataText = strValue;
					}
					if ( strAttribute == "id" )
					{
						usServiceData.DataId = strValue;
					}
					if ( strAttribute == "title" )
					{
						usServiceData.Title = strValue;
					}
					if ( strAttribute == "level" )
					{
						if ( !string.IsNullOrEmpty(strValue) )
						{
							try
							{
								// A non-numeric level is ignored silently, and Level keeps its
								// previous value.
								usServiceData.Level = Convert.ToInt32( strValue );
							}
							catch
							{ }
						}
					}
					if ( strAttribute == "date" )
					{
						usServiceData.Date = strValue;
					}
				}

				//Items of product tag
				if ( strElement2 == "product" )
				{
					// If no servicedata element came before, usServiceData is null here, the write
					// throws, and Parse returns false.
					if ( string.IsNullOrEmpty(strAttribute) )
					{
						usServiceData.product.ProductText = strValue;
					}
					if ( strAttribute == "name" )
					{
						usServiceData.product.Name = strValue;
					}
					if ( strAttribute == "id" )
					{
						usServiceData.product.Id = strValue;
					}
					if ( strAttribute == "version" )
					{
						usServiceData.product.Version = strValue;
					}
				}

				//Items of download tag
				//package tag is abolished.
				if ( strElement2 == "download" )
				{
					if ( string.IsNullOrEmpty(strAttribute) )
					{
						usServiceData.download.DownloadText = strValue;
					}
					if ( strAttribute == "url" )
					{
						usServiceData.download.Url = strValue;
					}
					if ( strAttribute == "size" )
					{
						if ( !string.IsNullOrEmpty(strValue) )
						{
							try
							{
								// Size is given in KB and stored in bytes, so "5" becomes 5120. A
								// non-numeric value is logged and leaves Size unchanged.
								usServiceData.download.Size = Convert.ToUInt64( strValue ) * 1024;
							}
							catch( Exception e )
							{
								USBaseLog.TraceError( "USXmlResponseDownloadParser:{0}-{1}", strValue, e.Message );
							}
						}
					}
					if ( strAttribute == "divided" )
					{
						// There is no guard here, so an empty or non-numeric value throws and
						// Parse returns false.
						usServiceData.download.DividedFile = Convert.ToInt32( strValue );
					}
				}
			}
		}
	}
}
