/*
 * Checks the XML layer in both directions. Request creators' output is parsed back with XElement
 * and its attributes checked, and each response parser is fed a literal XML string and its filled
 * data object inspected. The cases pin down value conversions: an upper-case success status, sizes
 * in kilobytes, a fallback priority for a non-numeric value, and HTML decoding of text elements.
 */
using System.IO;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace QuadeNo.Tests
{
    /// The request XML the program sends and the response XML it reads.
    public class XmlTests
    {
        /// <summary>
        /// Wraps a literal as a UTF-8 stream, because the parsers read from a Stream.
        /// </summary>
        static Stream Text(string strXml)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(strXml));
        }

        [Fact]
        public void RequestsNameServiceMachineDataAndProduct()
        {
            USDataSendUpdateRequest update = new USDataSendUpdateRequest();
            update.request.Service = 3;
            update.machine.Id = "M1";
            update.serviceData.DataId = "D7";
            update.serviceData.product.Id = "P1";
            update.serviceData.product.Version = "1.0";
            MemoryStream updateXml = new MemoryStream();
            // Each creator writes the XML for its data object into the given stream.
            new USXmlSendUpdateRequestCreator().CreateXmlText(updateXml, update);

            USDataSendDownload download = new USDataSendDownload();
            download.request.Service = 5;
            download.serviceData.DataId = "D8";
            download.serviceData.product.Id = "P2";
            MemoryStream downloadXml = new MemoryStream();
            new USXmlSendDownloadCreator().CreateXmlText(downloadXml, download);

            // GetString keeps a leading byte order mark if the writer emitted one, and
            // XElement.Parse does not accept that character before the root element, so it is
            // stripped first.
            XElement request = XElement.Parse(Encoding.UTF8.GetString(updateXml.ToArray()).TrimStart('\uFEFF'));
            // The asserted paths show the layout: service sits on the root, the machine id on a
            // machine element, the data id on servicedata, and the product id and version on its
            // product child.
            Assert.Equal("3", (string)request.Attribute("service"));
            Assert.Equal("M1", (string)request.Element("machine").Attribute("id"));
            Assert.Equal("D7", (string)request.Element("servicedata").Attribute("id"));
            Assert.Equal("1.0", (string)request.Element("servicedata").Element("product").Attribute("version"));
            request = XElement.Parse(Encoding.UTF8.GetString(downloadXml.ToArray()).TrimStart('\uFEFF'));
            Assert.Equal("5", (string)request.Attribute("service"));
            Assert.Equal("P2", (string)request.Element("servicedata").Element("product").Attribute("id"));
        }

        [Fact]
        public void CheckResponseGivesServiceDatasWithTheirConditions()
        {
            USDataResponseUpdateCheck data = new USDataResponseUpdateCheck();
            // Parse returns true on success and fills the object passed in. Each condition element
            // becomes a USCondition whose regCompare or osVerCompare part is filled according to
            // its rule attribute: rule 2 fills the registry part and rule 10 the OS version part.
            Assert.True(new USXmlResponseUpdateCheckParser().Parse(Text(
                "<response service=\"1\"><result status=\"success\"/>" +
                "<servicedata id=\"U1\" title=\"Fix\" level=\"2\" date=\"2026-12-01\" status=\"test\" priority=\"5\">" +
                "<product id=\"P1\" version=\"1.0\"/><conditions>" +
                "<condition rule=\"2\" regkey=\"HKCU\\Software\\X\" regname=\"V\" comparison=\"3\" regvalue=\"1.5\"/>" +
                "<condition rule=\"10\" platformid=\"2\" major=\"6\" minor=\"1\" comparison=\"2\"/>" +
                "</conditions></servicedata></response>"), data));

            Assert.Equal(1, data.response.Service);
            Assert.True(data.result.IsStatusSuccess());
            USDataResponseUpdateCheck.USServiceData serviceData = (USDataResponseUpdateCheck.USServiceData)data.serviceDatas[0];
            Assert.Equal("U1", serviceData.DataId);
            Assert.Equal(2, serviceData.Level);
            Assert.Equal(USDataResponseUpdateCheck.USServiceData.STATUS_TEST, serviceData.Status);
            Assert.Equal(5, serviceData.Priority);
            Assert.Equal("P1", serviceData.product.Id);
            USDataResponseUpdateCheck.USServiceData.USCondition regCompare = (USDataResponseUpdateCheck.USServiceData.USCondition)serviceData.conditions[0];
            Assert.Equal(@"HKCU\Software\X", regCompare.regCompare.RegKey);
            Assert.Equal("1.5", regCompare.regCompare.RegValue);
            // Comparison stays a string, unlike the numeric Level, Priority and Major.
            Assert.Equal("3", regCompare.regCompare.Comparison);
            USDataResponseUpdateCheck.USServiceData.USCondition osVersion = (USDataResponseUpdateCheck.USServiceData.USCondition)serviceData.conditions[1];
            Assert.Equal(6, osVersion.osVerCompare.Major);
            Assert.Equal("2", osVersion.osVerCompare.Comparison);

            // Truncated XML makes Parse return false instead of throwing.
            Assert.False(new USXmlResponseUpdateCheckParser().Parse(Text("<response service=\"1\"><result"), new USDataResponseUpdateCheck()));
        }

        [Fact]
        public void UpdateResponseDecodesTheHtmlAndGivesSizesInBytes()
        {
            USDataResponseUpdateRequest data = new USDataResponseUpdateRequest();
            // SUCCESS in capitals still counts as success, and the non-numeric priority x is
            // replaced by -10000.
            Assert.True(new USXmlResponseUpdateRequestParser().Parse(Text(
                "<response service=\"3\"><result status=\"SUCCESS\"/>" +
                "<servicedata id=\"U1\" title=\"Fix\" level=\"1\" priority=\"x\"><product id=\"P1\" version=\"1.0\"/>" +
                "<description>&lt;b&gt;New&lt;/b&gt; &amp;amp; better</description>" +
                "<download url=\"http://h/setup.exe\" size=\"3\"/><desc_url url=\"http://h/desc.html\"/>" +
                "<desc_install>Run &lt;i&gt;setup&lt;/i&gt;</desc_install><htmlpage url=\"http://h/msg.html\"/>" +
                "</servicedata></response>"), data));

            Assert.True(data.result.IsStatusSuccess());
            USDataResponseUpdateRequest.USServiceData serviceData = (USDataResponseUpdateRequest.USServiceData)data.serviceDatas[0];
            // The XML reader turns &lt;b&gt; into <b> and &amp;amp; into &amp;. The parser then
            // HTML-decodes the text once more, so it ends as <b>New</b> & better.
            Assert.Equal("<b>New</b> & better", serviceData.description.DescriptionText);
            Assert.Equal("Run <i>setup</i>", serviceData.descInstall.DescInstallText);
            Assert.Equal("http://h/setup.exe", serviceData.download.Url);
            // Size is given in kilobytes: 3 × 1024 = 3072 bytes.
            Assert.Equal(3072UL, serviceData.download.Size);
            Assert.Equal("http://h/desc.html", serviceData.descUrl.Url);
            Assert.Equal("http://h/msg.html", serviceData.htmlpage.Url);
            Assert.Equal(-10000, serviceData.Priority);
        }

        [Fact]
        public void DownloadAndLicenseResponsesGiveTheirFields()
        {
            USDataResponseDownload download = new USDataResponseDownload();
            Assert.True(new USXmlResponseDownloadParser().Parse(Text(
                "<response service=\"5\"><result status=\"success\"/><servicedata id=\"U1\">" +
                "<product id=\"P1\" version=\"1.0\"/><download url=\"http://h/big.exe\" size=\"2\" divided=\"3\"/>" +
                "</servicedata></response>"), download));
            // The entries in serviceDatas are cast to each response type's own USServiceData to
            // reach its fields.
            USDataResponseDownload.USServiceData serviceData = (USDataResponseDownload.USServiceData)download.serviceDatas[0];
            Assert.Equal(5, download.response.Service);
            Assert.Equal("http://h/big.exe", serviceData.download.Url);
            // Size 2 becomes 2048 bytes by the same ×1024 rule, and the divided value is stored
            // unchanged as DividedFile.
            Assert.Equal(2048UL, serviceData.download.Size);
            Assert.Equal(3, serviceData.download.DividedFile);

            USDataResponseLicenseCheck license = new USDataResponseLicenseCheck();
            // The licence response needs no servicedata element, and its status text is kept
            // exactly as sent.
            Assert.True(new USXmlResponseLicenseCheckParser().Parse(Text("<response service=\"7\"><result status=\"ZmFpbA==\"/></response>"), license));
            Assert.Equal(7, license.response.Service);
            Assert.Equal("ZmFpbA==", license.result.Status);
        }
    }
}
