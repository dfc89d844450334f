/*
 * Reads a license-check response XML stream into a USDataResponseLicenseCheck, keeping only the
 * response and result elements. Parse lowercases each element name into strElement2 and hands
 * every attribute, and every text node under an empty name, to SetReponseInfo. Values count only
 * once a response element has set strElement1. Any exception ends the read with false and is
 * logged.
 */
using System;
using System.IO;
using System.Xml;

namespace QuadeNo
{
	/// <summary>
	/// Parsing of response file including LicenseCheck
	/// </summary>

	class USXmlResponseLicenseCheckParser
	{
		private	string				strElement1;
		private	string				strElement2;

		/// <summary>
		/// This function parses about license check method
		/// </summary>
		/// <param name="r"></param>
		/// <param name="dataReponse"></param>
		/// <returns></returns>
		public bool Parse( Stream r , USDataResponseLicenseCheck dataReponse )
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
							strElement2 = reader.Name.ToLower();
							if ( strElement2 == "response" )
							{
								strElement1 = strElement2;
							}
							// Attributes of all other elements are passed on too but match no
							// branch.
							while( reader.MoveToNextAttribute() )
							{
								SetReponseInfo( reader.Name.ToLower(), reader.Value, dataReponse );
							}
						}
						break;

						case XmlNodeType.Text:
						{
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
				USBaseLog.TraceError( "USXmlResponseLicenseCheckParser.Parse()={0}:{1}", false,  e.Message );
			}
			return false;
        }

        private void SetReponseInfo( string strAttribute, string strValue, USDataResponseLicenseCheck dataReponse )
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
								// A non-numeric service id is logged and leaves Service unchanged.
								dataReponse.response.Service = Convert.ToInt32( strValue );
							}
							catch( Exception e )
							{
								USBaseLog.TraceError( "USXmlResponseLicenseCheckParser:{0}-{1}", strValue, e.Message );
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
			}
		}
	}
}
