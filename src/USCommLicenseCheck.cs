/*
 * Runs one online license check for a product: it builds a request object, serializes it to XML,
 * posts it to the update service, parses the XML reply and compares it with the request.
 * RegProductLic drives these steps in that fixed order. The two protected fields carry state
 * between the steps: MakeSendLicenseCheck fills the request that CreateSendCheckData and
 * CheckReponseLicenseCheck read, and ParseReponseLicenseCheck fills the response the check reads.
 * Only the license value is DES-encrypted into the request, and the reply's status is
 * Base64-decoded before it is checked.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace QuadeNo
{
    class USCommLicenseCheck
    {
       /// <summary>
       /// Outcome codes of RegProductLic. Negative values mean no verdict was reached because the
       /// request could not be built or the exchange failed. 0 means the server accepted the
       /// license, and 1 means a well-formed reply rejected it.
       /// </summary>
       public enum RegLicResult
        {
            DataErr = -2,
            NetErr = -1,
            LicOk = 0,
            LicNg = 1,

        }
        /// <summary>
        /// Request built by MakeSendLicenseCheck; RegProductLic resets it to null before each
        /// return.
        /// </summary>
        protected USDataSendLicenseCheck usDataSendLicenseCheck = null;
        /// <summary>
        /// Parsed reply set by ParseReponseLicenseCheck; RegProductLic resets it to null before
        /// each return.
        /// </summary>
        protected USDataResponseLicenseCheck usDataResponseLicenseCheck = null;

        public USCommLicenseCheck()
        {
        }


        public RegLicResult RegProductLic(bool bTest, string strProductId, string strVersion,
            string strLicense)
        {
            // The license is replaced by *** in every trace line of this method, so its value does
            // not reach the log.
            USBaseLog.TraceFuncEnter("RegProductLic(bTest={0},strProductId={1},strVersion={2},strLicense={3})",
                bTest, strProductId, strVersion, "***");

            bool bRes = MakeSendLicenseCheck(bTest, strProductId, strVersion, strLicense);
            if (!bRes)
            {
                ClearData();
                USBaseLog.TraceFuncExit("RegProductLic(bTest={0},strProductId={1},strVersion={2},strLicense={3})={4}",
                bTest, strProductId, strVersion, "***", RegLicResult.DataErr);
                return RegLicResult.DataErr;
            }

            string strCheckData = CreateSendCheckData();
            if (String.IsNullOrEmpty(strCheckData))
            {
                ClearData();
                USBaseLog.TraceFuncExit("RegProductLic(bTest={0},strProductId={1},strVersion={2},strLicense={3})={4}",
                bTest, strProductId, strVersion, "***", RegLicResult.DataErr);
                return RegLicResult.DataErr;
            }

            String strResponse = "";
            // A failed send and an empty reply both count as network errors. Because of this
            // check, ParseReponseLicenseCheck never receives an empty string from here.
            bRes = USCommPerform.SendCommandGetReponse("http://www.updateservice.example/updateService/service.php", strCheckData, out strResponse);
            if (!bRes || String.IsNullOrEmpty(strResponse))
            {
                ClearData();
                USBaseLog.TraceFuncExit("RegProductLic(bTest={0},strProductId={1},strVersion={2},strLicense={3})={4}",
                bTest, strProductId, strVersion, "***", RegLicResult.NetErr);
                return RegLicResult.NetErr;
            }

            // A reply the parser rejects is also reported as NetErr, so callers cannot tell a
            // malformed reply from a lost connection.
            bRes = ParseReponseLicenseCheck(strResponse);
            if (!bRes)
            {
                ClearData();
                USBaseLog.TraceFuncExit("RegProductLic(bTest={0},strProductId={1},strVersion={2},strLicense={3})={4}",
                bTest, strProductId, strVersion, "***", RegLicResult.NetErr);
                return RegLicResult.NetErr;
            }

            // Reaching this point means the reply parsed, so a failed check is a license verdict
            // (LicNg) rather than an error.
            bRes = CheckReponseLicenseCheck();
            if (!bRes)
            {
                ClearData();
                USBaseLog.TraceFuncExit("RegProductLic(bTest={0},strProductId={1},strVersion={2},strLicense={3})={4}",
                bTest, strProductId, strVersion, "***", RegLicResult.LicNg);
                return RegLicResult.LicNg;
            }

            ClearData();
            USBaseLog.TraceFuncExit("RegProductLic(bTest={0},strProductId={1},strVersion={2},strLicense={3})={4}",
                bTest, strProductId, strVersion, "***", RegLicResult.LicOk);
            return RegLicResult.LicOk;
        }

        protected void ClearData()
        {
            USBaseLog.TraceFuncEnter("ClearData()");
            usDataSendLicenseCheck = null;
            usDataResponseLicenseCheck = null;
            USBaseLog.TraceFuncExit("ClearData()");
        }

        /// <summary>
        /// Fills usDataSendLicenseCheck and must run before CreateSendCheckData, which reads both
        /// the product count and the whole object.
        /// </summary>
        protected bool MakeSendLicenseCheck(bool bTest, String strProductId, String strVersion, String strLicense)
        {
            USBaseLog.TraceFuncEnter("MakeSendLicenseCheck(bTest={0})", bTest);
            String strEncryptId = EncodeText(strProductId);
            String strEncryptVersion = EncodeText(strVersion);
            String strEncryptLicense = EncodeText(strLicense);

            bool bRes = true;

            usDataSendLicenseCheck = new USDataSendLicenseCheck();
            usDataSendLicenseCheck.request.Service = USDataSendLicenseCheck.USRequest.SERVICE_KIND_LICENSE_CHECK;
            if (bTest)
            {
                usDataSendLicenseCheck.request.Mode = USDataSendLicenseCheck.USRequest.MODE_TEST;
            }
            else
            {
                usDataSendLicenseCheck.request.Mode = USDataSendLicenseCheck.USRequest.MODE_NORMAL;
            }
            // If the registry yields no machine id, a fresh GUID is sent instead. It is not stored
            // here, so repeated calls may send different ids.
            usDataSendLicenseCheck.machine.Id = USBaseRegistryOperator.GetMachineId();

            if (String.IsNullOrEmpty(usDataSendLicenseCheck.machine.Id))
            {
                usDataSendLicenseCheck.machine.Id = USBaseIDCreator.CreateGUID();
            }

            usDataSendLicenseCheck.unique.Id = USBaseIDCreator.CreateUserId();
            usDataSendLicenseCheck.osinfo.GetOSInfo();

            USDataSendLicenseCheck.USProduct product = new USDataSendLicenseCheck.USProduct();
            product.Id = strProductId;
            // The product carries its id and version as plain text; only the license goes in as
            // DES-encrypted Base64.
            product.License = strEncryptLicense;
            product.Version = strVersion;

            usDataSendLicenseCheck.products.Add(product);

            USBaseLog.TraceFuncExit("MakeSendLicenseCheck(bTest={0})={1}", bTest, bRes);
            return bRes;
        }

        protected String CreateSendCheckData()
        {
            USBaseLog.TraceFuncEnter("CreateSendCheckData()");

            try
            {
                String strCheckData = "";
                // The size is only a starting capacity that grows as needed; one product gives
                // 4096 + 1024 = 5120 bytes.
                using (MemoryStream msCheckData = new MemoryStream(4096 + 1024 * usDataSendLicenseCheck.products.Count))
                {
                    USXmlSendLicenseCheckCreator creator = new USXmlSendLicenseCheckCreator();
                    creator.CreateXmlText(msCheckData, usDataSendLicenseCheck);

                    msCheckData.Flush();
                    // Rewinding is required here; otherwise ReadToEnd would start at the end of
                    // the written XML and return an empty string.
                    msCheckData.Seek(0, SeekOrigin.Begin);

                    // Passing true lets the reader detect the encoding from a byte order mark if
                    // the XML writer emitted one.
                    StreamReader reader = new StreamReader(msCheckData, true);
                    strCheckData = reader.ReadToEnd();

                    reader = null;
                    msCheckData.Close();
                }

                USBaseLog.TraceFuncExit("CreateSendCheckData()={0}", strCheckData);
                return strCheckData;
            }
            catch (Exception e)
            {
                USBaseLog.TraceFuncException("{0}", e.Message);
                USBaseLog.TraceFuncExit("CreateSendCheckData()={0}", "");
                // An empty string tells RegProductLic that the request could not be built, and it
                // reports that as DataErr.
                return "";
            }
        }

        protected bool ParseReponseLicenseCheck(String strReponse)
        {
            USBaseLog.TraceFuncEnter("ParseReponseCheck(strReponse={0})", strReponse);

            bool bRes = true;

            usDataResponseLicenseCheck = new USDataResponseLicenseCheck();

            // Length * 8 is only an initial capacity; the stream grows if the encoded text is
            // larger.
            using (MemoryStream msResponse = new MemoryStream(strReponse.Length * 8))
            {
                // The writer encodes as UTF-8 and is flushed rather than disposed, since disposing
                // it would also close msResponse before the parser reads it.
                StreamWriter writer = new StreamWriter(msResponse);
                writer.Write(strReponse);
                writer.Flush();
                msResponse.Seek(0, SeekOrigin.Begin);

                USXmlResponseLicenseCheckParser parser = new USXmlResponseLicenseCheckParser();
                bRes = parser.Parse(msResponse, usDataResponseLicenseCheck);

                parser = null;
                writer = null;

                msResponse.Close();
            }

            // The server sends the status Base64-encoded, and it is decoded in place even when
            // parsing failed. For example, c3VjY2Vzcw== becomes success, which IsStatusSuccess
            // accepts.
            usDataResponseLicenseCheck.result.Status = DecodeText(usDataResponseLicenseCheck.result.Status);

            USBaseLog.TraceFuncExit("ParseReponseCheck(strReponse={0})={1}", strReponse, bRes);
            return bRes;
        }

        /// <summary>
        /// Needs both fields set. The reply passes only if its status reads success in any letter
        /// case and its service kind equals the request's, which is 7 for a license check.
        /// </summary>
        protected bool CheckReponseLicenseCheck()
        {
            USBaseLog.TraceFuncEnter("CheckReponseCheck()");

            if (!usDataResponseLicenseCheck.result.IsStatusSuccess())
            {
                USBaseLog.TraceFuncExit("CheckReponseCheck()={0} : Service = {1}, result= {2}", false,
                    usDataResponseLicenseCheck.response.Service, usDataResponseLicenseCheck.result.Status);
                return false;
            }

            if (usDataResponseLicenseCheck.response.Service != usDataSendLicenseCheck.request.Service)
            {
                USBaseLog.TraceFuncExit("CheckReponseCheck()={0} : RequestService = {1}, ResponseService= {2}", false,
                    usDataSendLicenseCheck.request.Service, usDataResponseLicenseCheck.response.Service);
                return false;
            }

            USBaseLog.TraceFuncExit("CheckReponseCheck()={0}", true);
            return true;
        }

        /// <summary>
        /// Delegates to DESEncrypt, which keeps only the first eight characters of key. An empty
        /// return means encryption failed.
        /// </summary>
        static public String EncodeText(String strText)
        {
            USBaseLog.TraceFuncEnter("EncodeText({0})", "***");
            String encrypter = strText;
            String key = "DES_KEY_PLACEHOLDER";

            encrypter = USBaseEncDec.DESEncrypt(strText, key);

            USBaseLog.TraceFuncExit("EncodeText({0})={1}", "***", "***");

            return encrypter;
        }

        /// <summary>
        /// Decodes Base64 and reads the bytes as ASCII, with no decryption involved. Bytes above
        /// 127 become '?', and input that is null or not valid Base64 yields an empty string.
        /// </summary>
        static public String DecodeText(String strText)
        {
            USBaseLog.TraceFuncEnter("DecodeText({0})", strText);

            String decrypter = strText;
            try {
                byte[] bits = Convert.FromBase64String(strText);
                decrypter = Encoding.ASCII.GetString(bits);
            } catch (System.Exception e)
            {
                USBaseLog.TraceFuncException("Exception in DecodeText:{0}", e.Message);
                decrypter = "";
            }

            USBaseLog.TraceFuncExit("DecodeText({0})={1}", strText, decrypter);

            return decrypter;
        }
    }
}
