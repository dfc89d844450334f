/*
 * Writes an UpdateCheck request to the given stream as indented UTF-8 XML. The request element
 * carries service and mode, followed by machine, unique and osinfo elements. A products element
 * follows, listing each product's id, version and license as attributes. The OS platform id and
 * version numbers are written via ToString.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;

namespace QuadeNo
{
	//--------------------------------------------------------------
	// Data要求(UpdateCheck)用のXMLレスポンスクリエータクラス
	//--------------------------------------------------------------
	class USXmlSendUpdateCheckCreator
	{
		// Data要求(UpdateCheck)情報から、XML要求を作成
		public void CreateXmlText(Stream w,
									USDataSendUpdateCheck dataRequest)
		{
			XmlTextWriter writer = new XmlTextWriter(w, Encoding.UTF8);
			
			writer.Indentation = 4;
			writer.IndentChar = ' ';
			writer.Formatting = Formatting.Indented;
			
			writer.WriteStartDocument();
			writer.WriteStartElement("request");
			writer.WriteAttributeString("service", dataRequest.request.ServiceStr);
			writer.WriteAttributeString("mode", dataRequest.request.Mode);
			
			writer.WriteStartElement("machine");
			writer.WriteAttributeString("id", dataRequest.machine.Id);
			writer.WriteEndElement();

			writer.WriteStartElement("unique");
			writer.WriteAttributeString("id", dataRequest.unique.Id);
			writer.WriteEndElement();

			writer.WriteStartElement("osinfo");
			writer.WriteAttributeString("type", dataRequest.osinfo.Type);
			writer.WriteAttributeString("platformid", dataRequest.osinfo.PlatformId.ToString());
			writer.WriteAttributeString("major", dataRequest.osinfo.Major.ToString());
			writer.WriteAttributeString("minor", dataRequest.osinfo.Minor.ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("products");
			// Products are written in list order; with none, the products element is left empty.
			for (int i= 0; i< dataRequest.products.Count; i++)
			{
				USDataSendUpdateCheck.USProduct product = dataRequest.products[i];

				writer.WriteStartElement("product");
				writer.WriteAttributeString("id", product.Id);
				writer.WriteAttributeString("version", product.Version);
				writer.WriteAttributeString("lic", product.License);
				writer.WriteEndElement();
			}

			// Closes products, then request, before the document is ended.
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndDocument();
			// Flush, not Close, so the caller can still use the stream.
			writer.Flush();
		}
	}
}
