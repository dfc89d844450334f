/*
 * Writes a Download request to the given stream as indented UTF-8 XML. It contains a request
 * element carrying the service string, a machine id, and a servicedata element with its product id
 * and version.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace QuadeNo
{
	//--------------------------------------------------------------
	// Data要求(Download)用のXMLレスポンスクリエータクラス
	//--------------------------------------------------------------
	class USXmlSendDownloadCreator
	{
		// Data要求(Download)情報から、XML要求を作成
		public void CreateXmlText(Stream w,
									USDataSendDownload dataRequest)
		{
			XmlTextWriter writer = new XmlTextWriter(w, Encoding.UTF8);
			
			writer.Indentation = 4;
			writer.IndentChar = ' ';
			writer.Formatting = Formatting.Indented;
			
			writer.WriteStartDocument();
			writer.WriteStartElement("request");
			writer.WriteAttributeString("service", dataRequest.request.ServiceStr);
			
			writer.WriteStartElement("machine");
			writer.WriteAttributeString("id", dataRequest.machine.Id);
			writer.WriteEndElement();

			writer.WriteStartElement("servicedata");
			writer.WriteAttributeString("id", dataRequest.serviceData.DataId);
			
			writer.WriteStartElement("product");
			writer.WriteAttributeString("id", dataRequest.serviceData.product.Id);
			writer.WriteAttributeString("version", dataRequest.serviceData.product.Version);
			writer.WriteEndElement();
			
			// Closes servicedata; the next call closes request.
			writer.WriteEndElement();
			
			writer.WriteEndElement();
			writer.WriteEndDocument();
			// Flush pushes the buffered XML into the stream without closing it, so the caller
			// still owns the stream and can send or read it.
			writer.Flush();
		}
	}
}
