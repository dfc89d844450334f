/*
 * Runs one update or message cycle against an HTTP service. It gathers machine and
 * installed-product data and posts it as a URL-encoded XML form field. The parsed reply's entries
 * are sorted by priority. For each enabled entry whose conditions all pass, it sends a second
 * request for details. It then either takes the user through download, install confirmation and
 * running the installer, or shows each unseen message once and records its id in the registry. Six
 * fields hold the request and response objects; each stage fills some that later stages read, so
 * check, request and download request must run in that order. A shared wait handle is polled
 * between steps so the cycle stops early when it is signaled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

namespace QuadeNo
{
    /// <summary>
    /// Keeps the per-cycle request and response objects in instance fields that every stage reads
    /// and overwrites, so one instance runs one DoUpdate cycle at a time.
    /// </summary>
    class USCommPerform
    {
        /// <summary>
        /// First request, built by CollectProductsInfo; its machine id is copied into the second
        /// request and the download request.
        /// </summary>
        protected USDataSendUpdateCheck usDataSendCheck = null;
        /// <summary>
        /// Parsed first reply; its sorted serviceDatas drive the loop in DoUpdateCheck, and its
        /// response.Service decides which kind of second request MakeSendRequest builds.
        /// </summary>
        protected USDataResponseUpdateCheck usDataResponseCheck = null;
        /// <summary>
        /// Second request, rebuilt by MakeSendRequest for each accepted entry; CheckReponseRequest
        /// compares its service kind with the reply's.
        /// </summary>
        protected USDataSendUpdateRequest usDataSendRequest = null;
        /// <summary>
        /// Reply to the second request, sorted by Level then Priority; DoDownloadAndInstall and
        /// DoMessageTip iterate its serviceDatas.
        /// </summary>
        protected USDataResponseUpdateRequest usDataResponseRequest = null;
        /// <summary>
        /// Download-URL request, rebuilt by MakeSendDownloadRequest for each download.
        /// </summary>
        protected USDataSendDownload usDataSendDownload = null;
        /// <summary>
        /// Parsed download reply; it is passed whole to USCommDownload.DoDownload, and its first
        /// entry feeds the install confirmation dialog.
        /// </summary>
        protected USDataResponseDownload usDataReponseDownload = null;

        /// <summary>
        /// Shared stop signal polled by IsReceivedExitInd; once it is seen, each stage returns
        /// false at its next check. DoInstall also sets it when the installed product id matches
        /// this program's own id. When null, no stop is ever detected.
        /// </summary>
        protected EventWaitHandle evtHandleExitInd = null;
        /// <summary>
        /// Main form, used for the tray icon during downloads and to run the download-finished
        /// notice through Invoke; ShowDownloadFinishTip skips the notice when this is null.
        /// </summary>
        protected USFormMain usFormMain = null;

        /// <summary>
        /// Sets the service kind of the first request and, in DoUpdateCheck, decides whether each
        /// accepted entry goes to download and install or to message display.
        /// </summary>
        public enum PerformType
        {
            UpdateCheck,
            MessageCheck
        };

        /// <summary>
        /// Orders second-reply entries by ascending Level, then ascending Priority; entries equal
        /// on both return 0. Example: (Level 1, Priority 5) sorts before (Level 2, Priority 0), and
        /// (1, 3) before (1, 5).
        /// </summary>
        public class USServiceDataCompare : IComparer
        {
            public int Compare(Object x, Object y)
            {
                // Both arguments are cast with as, so an element of another type becomes null and
                // the property read below throws.
                USDataResponseUpdateRequest.USServiceData data1 = x as USDataResponseUpdateRequest.USServiceData;
                USDataResponseUpdateRequest.USServiceData data2 = y as USDataResponseUpdateRequest.USServiceData;
                if (data1.Level < data2.Level)
                {
                    return (-1);
                }
                else if (data1.Level > data2.Level)
                {
                    return (1);
                }
                else if (data1.Priority < data2.Priority)
                {
                    return (-1);
                }
                else if (data1.Priority > data2.Priority)
                {
                    return (1);
                }
                return (0);
            }
        }
        /// <summary>
        /// Orders first-reply entries by ascending Priority only, so lower numbers are handled
        /// first. Example: priorities 3, 1, 2 become 1, 2, 3.
        /// </summary>
        public class USServiceDataCompareforCheck : IComparer
        {
            public int Compare(Object x, Object y)
            {
                USDataResponseUpdateCheck.USServiceData data1 = x as USDataResponseUpdateCheck.USServiceData;
                USDataResponseUpdateCheck.USServiceData data2 = y as USDataResponseUpdateCheck.USServiceData;
                if (data1.Priority < data2.Priority)
                {
                    return (-1);
                }
                else if (data1.Priority > data2.Priority)
                {
                    return (1);
                }
                return (0);
            }
        }

        #region init
        /// <summary>
        /// Only stores the stop handle and the main form; no network or registry work happens until
        /// DoUpdate.
        /// </summary>
        public USCommPerform(EventWaitHandle evtHandle, USFormMain formMain)
        {
            evtHandleExitInd = evtHandle;
            usFormMain = formMain;
        }
        #endregion

        /// <summary>
        /// Does no work and always returns true; it only writes enter and exit trace lines.
        /// </summary>
        public static bool DoInfoRemove()
        {
            USBaseLog.TraceFuncEnter("DoInfoRemove()");
            USBaseLog.TraceFuncExit("DoInfoRemove()={0}", true);
            return true;
        }
        /// <summary>
        /// Runs DoCheck and then DoUpdateCheck, and reports through nProcessedCnt. The value is -1
        /// when the stop handle is signaled at exit and -2 when a stage failed without a stop.
        /// Otherwise it is the total of entries handled by download and install or by message
        /// display. Example: a failed request with no stop gives false and -2; success with two
        /// messages shown gives true and 2.
        /// </summary>
        public bool DoUpdate(PerformType eType, bool bTest, out int nProcessedCnt)
        {
            // Assigned first because it is an out parameter and the trace call on the next line
            // reads it.
            nProcessedCnt = 0;
            USBaseLog.TraceFuncEnter("DoUpdate({0},{1},{2})", eType.ToString(), bTest, nProcessedCnt);
            bool bRet = this.DoCheck(eType, bTest);
            if (!bRet)
            {
                if (IsReceivedExitInd())
                {
                    nProcessedCnt = -1;
                }
                else
                {
                    nProcessedCnt = -2;
                }
                // Every exit path clears the per-cycle fields, so the next call starts from fresh
                // request and response objects.
                ClearData();
                USBaseLog.TraceFuncExit("DoUpdate({0},{1},{2})={3}", eType.ToString(), bTest, nProcessedCnt, false);
                return false;
            }

            // nProcessedCnt is passed by ref and grows per entry; if the step fails, the partial
            // count is replaced by -1 or -2 below.
            bRet = DoUpdateCheck(eType, bTest, ref nProcessedCnt);
            if (!bRet)
            {
                if (IsReceivedExitInd())
                {
                    nProcessedCnt = -1;
                }
                else
                {
                    nProcessedCnt = -2;
                }
                ClearData();
                USBaseLog.TraceFuncExit("DoUpdate({0},{1},{2})={3}", eType.ToString(), bTest, nProcessedCnt, false);
                return false;
            }
            // Even after full success, a stop signaled during the cycle turns the count into -1
            // while the method still returns true.
            if (IsReceivedExitInd())
            {
                nProcessedCnt = -1;
            }
            ClearData();
            USBaseLog.TraceFuncExit("DoUpdate({0},{1},{2})={3}", eType.ToString(), bTest, nProcessedCnt, true);
            return true;
        }
        /// <summary>
        /// Drops all six request and response references. The stages read these fields directly, so
        /// this runs only after a cycle ends, never between stages.
        /// </summary>
        protected void ClearData()
        {
            USBaseLog.TraceFuncEnter("ClearData()");
            this.usDataSendCheck = null;
            this.usDataResponseCheck = null;
            this.usDataSendRequest = null;
            this.usDataResponseRequest = null;
            this.usDataSendDownload = null;
            this.usDataReponseDownload = null;
            USBaseLog.TraceFuncExit("ClearData()");
        }
        /// <summary>
        /// Polls the stop handle without blocking. Whether the signal stays set after a successful
        /// poll depends on the reset mode of the handle passed to the constructor.
        /// </summary>
        protected bool IsReceivedExitInd()
        {
            USBaseLog.TraceFuncEnter("IsReceivedExitInd()");
            bool bRet = false;
            if (evtHandleExitInd != null)
            {
                // A zero timeout makes WaitOne return at once: true if the handle is signaled,
                // false otherwise.
                bRet = evtHandleExitInd.WaitOne(0, false);
            }
            USBaseLog.TraceFuncExit("IsReceivedExitInd()={0}", bRet);
            return bRet;
        }
        #region web
        
        /// <summary>
        /// URL-encodes the whole XML text and posts it as the single form field xml. Example: the
        /// text &lt;a b="1"/&gt; is sent as xml=%3ca+b%3d%221%22%2f%3e. The raw reply body comes
        /// back in strReponse; a true result can still carry an empty body, which every caller
        /// treats as failure.
        /// </summary>
        public static bool SendCommandGetReponse(string strUrl, string strText, out string strReponse)
        {
            string strSendText = System.Web.HttpUtility.UrlEncode(strText);
            return (SendCommandToServer("POST", strUrl, "xml=" + strSendText, out strReponse));
        }
        /// <summary>
        /// Creates an HttpWebRequest, writes a form body only when the method is exactly POST, then
        /// reads the whole reply as UTF-8. Each step that throws or yields null logs and returns
        /// false, leaving strReponse empty. With any other method no body is written and the
        /// request keeps its default method.
        /// </summary>
        protected static bool SendCommandToServer(string strMethod, string strUrl, string strText, out string strReponse)
        {
            USBaseLog.TraceFuncEnter("SendCommandGetReponse(strUrl={0}, strText={1})", strUrl, strText);
            // Set before any early return so the out parameter always has a value; every failure
            // path leaves it empty.
            strReponse = "";
            Encoding encoding = Encoding.UTF8;

            HttpWebRequest hwrq = null;
            try
            {
                // WebRequest.Create picks a handler from the URL scheme. A non-HTTP scheme makes
                // the cast throw InvalidCastException, and a malformed URL throws
                // UriFormatException; the general catch turns both into false.
                hwrq = (HttpWebRequest)WebRequest.Create(strUrl);
            }
            catch (WebException ex)
            {
                USBaseLog.TraceFuncException("{0}", ex.Message);
                USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                return false;
            }
            catch (Exception ex)
            {
                USBaseLog.TraceFuncException("{0}", ex.Message);
                USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                return false;
            }
            if (hwrq == null)
            {
                USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}:{3}", strUrl, strText, false, "hwrq = null");
                return false;
            }
            // String.Equals here is ordinal and case-sensitive, so post in lower case would skip
            // the body.
            if (String.Equals(strMethod, "POST"))
            {
                // Through SendCommandGetReponse the text is already URL-encoded and so pure ASCII,
                // one byte per character, which keeps ContentLength equal to the bytes written
                // below.
                byte[] byteText = System.Text.Encoding.ASCII.GetBytes(strText);
                hwrq.ContentType = "application/x-www-form-urlencoded";
                hwrq.ContentLength = byteText.Length;

                hwrq.Method = strMethod;
                Stream newStream = null;
                try
                {
                    // Getting the request stream opens the connection, so errors such as an
                    // unreachable host show up here as WebException.
                    newStream = hwrq.GetRequestStream();
                }
                catch (WebException ex)
                {
                    USBaseLog.TraceFuncException("{0}", ex.Message);
                    USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                    return false;
                }
                catch (Exception ex)
                {
                    USBaseLog.TraceFuncException("{0}", ex.Message);
                    USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                    return false;
                }

                if (newStream == null)
                {
                    USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}:{3}", strUrl, strText, false, "hwrq.GetRequestStream() = null");
                    return false;
                }
                // Closing the stream completes the request body; this must happen before
                // GetResponse is called.
                newStream.Write(byteText, 0, byteText.Length);
                newStream.Close();
            }

            HttpWebResponse hwrp = null;
            try
            {
                // GetResponse throws WebException for HTTP error statuses such as 404 or 500, so
                // only successful replies reach the read below.
                hwrp = (HttpWebResponse)hwrq.GetResponse();
            }
            catch (WebException ex)
            {
                USBaseLog.TraceFuncException("{0}", ex.Message);
                USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                return false;
            }
            catch (Exception ex)
            {
                USBaseLog.TraceFuncException("{0}", ex.Message);
                USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                return false;
            }
            if (hwrp == null)
            {
                USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}:{3}", strUrl, strText, false, "hwrp = null");
                return false;
            }
            // If HaveResponse were false, the method would still return true with an empty
            // strReponse, which callers reject.
            if (hwrq.HaveResponse == true)
            {
                Stream oResponseStream = null;
                try
                {
                    oResponseStream = hwrp.GetResponseStream();
                }
                catch (WebException ex)
                {
                    USBaseLog.TraceFuncException("{0}", ex.Message);
                    USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                    return false;
                }
                catch (Exception ex)
                {
                    USBaseLog.TraceFuncException("{0}", ex.Message);
                    USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                    return false;
                }
                if (oResponseStream == null)
                {
                    USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}:{3}", strUrl, strText, false, "hwrp.GetResponseStream() = null");
                    return false;
                }
                StreamReader myStreamR = null;
                try
                {
                    // Decodes the body as UTF-8 without looking at the charset in the reply
                    // headers; a byte order mark in the body can still change the decoding.
                    myStreamR = new StreamReader(oResponseStream, encoding);
                }
                catch (Exception ex)
                {
                    USBaseLog.TraceFuncException("{0}", ex.Message);
                    USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, false);
                    return false;
                }
                if (myStreamR == null)
                {
                    USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}:{3}", strUrl, strText, false, "MyStreamR = null");
                    return false;
                }

                strReponse = myStreamR.ReadToEnd();

                myStreamR.Close();
                oResponseStream.Close();
                // Closing the response releases the connection after the body has been fully read.
                hwrp.Close();
            }
            USBaseLog.TraceFuncExit("SendCommandGetReponse(strUrl={0}, strText={1})={2}", strUrl, strText, true);
            return true;
        }
        #endregion

        #region Check Update
        /// <summary>
        /// Runs the first exchange in five steps: gather products, build XML, post, parse, verify.
        /// Any step that fails, an empty reply, or a stop signal between steps ends with false. On
        /// true, usDataSendCheck and usDataResponseCheck are both filled for DoUpdateCheck.
        /// </summary>
        protected bool DoCheck(PerformType eType, bool bTest)
        {
            USBaseLog.TraceFuncEnter("DoCheck(eType={0}, bTest={1})", eType.ToString(), bTest);
            bool bRet = CollectProductsInfo(eType, bTest);
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, bRet, "CollectProductsInfo()=False");
                return bRet;
            }
            // Stop checks sit between steps, so a signal raised during a slow call is honored
            // before the next step starts; the running step itself is not interrupted.
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "IsReceivedExitInd()=True");
                return false;
            }
            string strCommand = CreateSendCheckData();
            if (String.IsNullOrEmpty(strCommand))
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "CreateSendCheckData()=(Empty)");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "IsReceivedExitInd()=True");
                return false;
            }
            string strReponse = "";
            // An empty reply counts as failure even when the HTTP exchange itself succeeded.
            bRet = SendCommandGetReponse("http://www.update-server.example/updateService/service.php", strCommand, out strReponse);
            if (!bRet || String.IsNullOrEmpty(strReponse))
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "SendCommandGetReponse()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "IsReceivedExitInd()=True");
                return false;
            }
            // Parsing replaces usDataResponseCheck with a new object, so nothing from an earlier
            // cycle can leak into this one.
            bRet = ParseReponseCheck(strReponse);
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "ParseReponseCheck()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "IsReceivedExitInd()=True");
                return false;
            }
            bRet = CheckReponseCheck();
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "CheckReponseCheck()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}:{3}", eType.ToString(), bTest, false, "IsReceivedExitInd()=True");
                return false;
            }

            USBaseLog.TraceFuncExit("DoCheck(eType={0}, bTest={1})={2}", eType.ToString(), bTest, true);
            return true;
        }
        /// <summary>
        /// Builds a new usDataSendCheck from the service kind for eType, the test or normal mode, a
        /// machine id, a unique id, OS details and the installed products read from the registry.
        /// Returns false when the registry read fails or finds no products, which ends the cycle
        /// before any network call.
        /// </summary>
        protected bool CollectProductsInfo(PerformType eType, bool bTest)
        {
            USBaseLog.TraceFuncEnter("CollectProductsInfo(eType={0}, bTest={1})", eType.ToString(), bTest);
            bool bRet = true;
            usDataSendCheck = new USDataSendUpdateCheck();
            // PerformType has two values and both are handled; the default branch leaves Service
            // at whatever USDataSendUpdateCheck starts with.
            switch (eType)
            {
                case PerformType.UpdateCheck:
                    usDataSendCheck.request.Service = USDataSendUpdateCheck.USRequest.SERVICE_KIND_UPDATE_DATA_CHECK;
                    break;
                case PerformType.MessageCheck:
                    usDataSendCheck.request.Service = USDataSendUpdateCheck.USRequest.SERVICE_KIND_MSG_SEND_CHECK;
                    break;
                default:
                    break;
            }
            // Test mode marks the request here and, in DoUpdateCheck, also lets entries with
            // STATUS_TEST through.
            if (bTest)
            {
                usDataSendCheck.request.Mode = "test";
            }
            else
            {
                usDataSendCheck.request.Mode = "";
            }

            // A machine id stored in the registry is reused; when none comes back, a new GUID from
            // USBaseIDCreator is used for this request.
            usDataSendCheck.machine.Id = USBaseRegistryOperator.GetMachineId();
            if (String.IsNullOrEmpty(usDataSendCheck.machine.Id))
            {
                usDataSendCheck.machine.Id = USBaseIDCreator.CreateGUID();
            }
            usDataSendCheck.unique.Id = USBaseIDCreator.CreateUserId();

            usDataSendCheck.osinfo.GetOSInfo();

            // The registry call fills products on usDataSendCheck directly. A successful read that
            // finds zero products is still turned into false, so bRet ends true only with one or
            // more products.
            bRet = USBaseRegistryOperator.GetProductsInfo(usDataSendCheck);
            if (bRet && usDataSendCheck.products.Count < 1)
            {
                bRet = false;
            }

            USBaseLog.TraceFuncExit("CollectProductsInfo(eType={0}, bTest={1})={2}", eType.ToString(), bTest, bRet);
            return bRet;
        }
        /// <summary>
        /// Serializes usDataSendCheck to XML in memory and reads it back as a string, using
        /// byte-order-mark detection to decode whatever encoding the creator wrote. Any exception
        /// yields an empty string, which DoCheck treats as failure.
        /// </summary>
        protected string CreateSendCheckData()
        {
            USBaseLog.TraceFuncEnter("CreateSendCheckData()");
            try
            {
                string strRetCommand = "";
                // The starting capacity is only a hint: 4096 bytes plus 1024 per product, so 3
                // products give 7168. The stream grows past it if needed.
                using (MemoryStream oMemory = new MemoryStream(4096 + 1024 * usDataSendCheck.products.Count))
                {
                    USXmlSendUpdateCheckCreator xmlCreator = new USXmlSendUpdateCheckCreator();
                    xmlCreator.CreateXmlText(oMemory, usDataSendCheck);

                    oMemory.Flush();
                    // Rewinds to the start so the reader sees the bytes just written; without the
                    // seek ReadToEnd would return an empty string.
                    oMemory.Seek(0, SeekOrigin.Begin);

                    StreamReader myStreamReader = new StreamReader(oMemory, true);
                    strRetCommand = myStreamReader.ReadToEnd();

                    myStreamReader = null;
                    oMemory.Close();
                }
                USBaseLog.TraceFuncExit("CreateSendCheckData()={0}", strRetCommand);
                return strRetCommand;
            }
            catch (Exception ex)
            {
                USBaseLog.TraceFuncException("{0}", ex.Message);
                USBaseLog.TraceFuncExit("CreateSendCheckData()={0}", "");
                return "";
            }

        }
        /// <summary>
        /// Writes the reply string into a memory stream and lets USXmlResponseUpdateCheckParser
        /// fill a new usDataResponseCheck. On success the entries are sorted by ascending Priority,
        /// which is the order DoUpdateCheck handles them in.
        /// </summary>
        protected bool ParseReponseCheck(string strReponse)
        {
            USBaseLog.TraceFuncEnter("ParseReponseCheck(strReponse={0})", strReponse);
            bool bRet = true;

            usDataResponseCheck = new USDataResponseUpdateCheck();

            // StreamWriter's default UTF-8 needs at most 3 bytes per char, so 8 per char always
            // leaves room. Example: a 1000-char reply reserves 8000 bytes.
            using (MemoryStream oMemory = new MemoryStream(strReponse.Length * 8))
            {
                StreamWriter myStreamW = new StreamWriter(oMemory);
                myStreamW.Write(strReponse);
                // Flush pushes the buffered characters into the stream before the seek; without it
                // the parser would read an empty or partial document.
                myStreamW.Flush();
                oMemory.Seek(0, SeekOrigin.Begin);

                USXmlResponseUpdateCheckParser xmlParser = new USXmlResponseUpdateCheckParser();
                bRet = xmlParser.Parse(oMemory, usDataResponseCheck);
                xmlParser = null;

                myStreamW = null;
                oMemory.Close();

                if (bRet)
                {
                    // Sorting happens only after a successful parse, so a failed parse leaves the
                    // entries in reply order.
                    usDataResponseCheck.serviceDatas.Sort(new USServiceDataCompareforCheck());
                }
            }

            USBaseLog.TraceFuncExit("ParseReponseCheck(strReponse={0})={1}", strReponse, bRet);
            return bRet;
        }
        /// <summary>
        /// Accepts the first reply only when its result status reports success and its service kind
        /// equals the kind that was sent, so a reply to a different request type is rejected.
        /// </summary>
        protected bool CheckReponseCheck()
        {
            USBaseLog.TraceFuncEnter("CheckReponseCheck()");
            if (!usDataResponseCheck.result.IsStatusSuccess())
            {
                USBaseLog.TraceFuncExit("CheckReponseCheck()={0} : Service = {1}, result= {2}", false, usDataResponseCheck.response.Service, usDataResponseCheck.result.Status);
                return false;
            }
            if (usDataResponseCheck.response.Service != usDataSendCheck.request.Service)
            {
                USBaseLog.TraceFuncExit("CheckReponseCheck()={0} : RequestService = {1}, ResponseService= {2}", false, usDataSendCheck.request.Service, usDataResponseCheck.response.Service);
                return false;
            }
            USBaseLog.TraceFuncExit("CheckReponseCheck()={0}", true);
            return true;
        }
        #endregion

        #region New Update
        /// <summary>
        /// Walks the sorted first-reply entries. Disabled entries are skipped, and so are test
        /// entries outside test mode. Every condition of an entry must pass before the second
        /// request runs, and its result then goes to download and install or to message display. A
        /// failed step marks the result false but moves on to the next entry; a stop signal returns
        /// false at once.
        /// </summary>
        protected bool DoUpdateCheck(PerformType eType, bool bTest, ref int nProcessedCnt)
        {
            USBaseLog.TraceFuncEnter("DoUpdateCheck(eType={0}, bTest={1})", eType.ToString(), bTest);
            bool bRet = true;
            for (int i = 0; i < usDataResponseCheck.serviceDatas.Count; i++)
            {
                USDataResponseUpdateCheck.USServiceData serviceData = usDataResponseCheck.serviceDatas[i] as USDataResponseUpdateCheck.USServiceData;
                // Example: with bTest false an entry with STATUS_TEST is skipped; with bTest true
                // it is handled like an enabled one.
                if (serviceData.Status == USDataResponseUpdateCheck.USServiceData.STATUS_DISABLE ||
                    (serviceData.Status == USDataResponseUpdateCheck.USServiceData.STATUS_TEST && (!bTest)))
                {
                    continue;
                }

                // Conditions are ANDed. The loop stops at the first failure, so for results true,
                // false, true the third is never checked. An entry with no conditions passes.
                bool bFlag = true;
                for (int j = 0; j < serviceData.conditions.Count; j++)
                {
                    if (IsReceivedExitInd())
                    {
                        USBaseLog.TraceFuncExit("DoUpdateCheck(eType={0}, bTest={1}, nProcessedCnt={2})={3}:{4}", eType.ToString(), bTest, nProcessedCnt, false, "IsReceivedExitInd()=True");
                        return false;
                    }
                    USDataResponseUpdateCheck.USServiceData.USCondition condition = serviceData.conditions[j] as USDataResponseUpdateCheck.USServiceData.USCondition;
                    // Each condition is checked against the product id of the entry it belongs to.
                    bFlag &= condition.CheckConditions(serviceData.product.Id);
                    if (!bFlag)
                    {
                        USBaseLog.TraceTip("DoUpdateCheck(eType={0}, bTest={1}, nProcessedCnt={2}): Condition {3} False", eType.ToString(), bTest, nProcessedCnt, j);
                        break;
                    }
                }
                if (!bFlag)
                {
                    continue;
                }

                // DoRequest overwrites usDataSendRequest and usDataResponseRequest, so the step
                // below sees only this entry's reply.
                bool bStepOk = DoRequest(serviceData);
                if (!bStepOk)
                {
                    bRet = false;
                    continue;
                }
                if (IsReceivedExitInd())
                {
                    USBaseLog.TraceFuncExit("DoUpdateCheck(eType={0}, bTest={1}, nProcessedCnt={2})={3}:{4}", eType.ToString(), bTest, nProcessedCnt, false, "IsReceivedExitInd()=True");
                    return false;
                }

                // MessageCheck, the only other value, goes to DoMessageTip instead.
                if (eType == PerformType.UpdateCheck)
                {
                    int nProcessedCount = 0;
                    // The count is added only when the step returns true; on a false result any
                    // entries counted inside that call are discarded.
                    bStepOk = DoDownloadAndInstall(out nProcessedCount);
                    if (!bStepOk)
                    {
                        bRet = false;
                        continue;
                    }
                    nProcessedCnt += nProcessedCount;
                }
                else
                {
                    int nProcessedCount = 0;
                    bStepOk = DoMessageTip(out nProcessedCount);
                    if (!bStepOk)
                    {
                        bRet = false;
                        continue;
                    }
                    nProcessedCnt += nProcessedCount;
                }
            }
            USBaseLog.TraceFuncExit("DoUpdateCheck(eType={0}, bTest={1}, nProcessedCnt={2})={3}", eType.ToString(), bTest, nProcessedCnt, bRet);
            return bRet;
        }

        /// <summary>
        /// Runs the second exchange for one first-reply entry, with the same steps as DoCheck:
        /// build the request, serialize, post, parse, verify. A stop check sits between each step.
        /// On true, usDataResponseRequest holds the detail entries for this entry, sorted by Level
        /// then Priority.
        /// </summary>
        protected bool DoRequest(USDataResponseUpdateCheck.USServiceData usServiceData)
        {
            USBaseLog.TraceFuncEnter("DoRequest(ServiceData={0})", usServiceData.DataId);
            bool bRet = MakeSendRequest(usServiceData);
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "MakeSendRequest()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            string strCommand = CreateSendRequestData();
            if (String.IsNullOrEmpty(strCommand))
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "CreateSendRequestData()=(Empty)");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            string strReponse = "";
            bRet = SendCommandGetReponse("http://www.update-server.example/updateService/service.php", strCommand, out strReponse);
            if (!bRet || String.IsNullOrEmpty(strReponse))
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "SendCommandGetReponse()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            bRet = ParseReponseRequest(strReponse);
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "ParseReponseRequest()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            bRet = CheckReponseRequest();
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "CheckReponseRequest()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }

            USBaseLog.TraceFuncExit("DoRequest(ServiceData={0})={1}", usServiceData.DataId, true);
            return true;
        }
        /// <summary>
        /// Picks the request kind from the first reply: an update-data check leads to an
        /// update-data request, and any other service kind to a message request. It copies the
        /// machine id and the entry's data id, product id and version, and always returns true.
        /// </summary>
        protected bool MakeSendRequest(USDataResponseUpdateCheck.USServiceData usServiceData)
        {
            USBaseLog.TraceFuncEnter("MakeSendRequest(ServiceData={0})", usServiceData.DataId);

            usDataSendRequest = new USDataSendUpdateRequest();
            if (usDataResponseCheck.response.Service == USDataResponseUpdateCheck.USResponse.SERVICE_KIND_UPDATE_DATA_CHECK)
            {
                usDataSendRequest.request.Service = USDataSendUpdateRequest.USRequest.SERVICE_KIND_UPDATE_DATA_REQUEST;
            }
            else
            {
                usDataSendRequest.request.Service = USDataSendUpdateRequest.USRequest.SERVICE_KIND_MSG_SEND_REQUEST;
            }
            // Reuses the id sent in the first request, so both requests name the same machine even
            // when that id was freshly generated.
            usDataSendRequest.machine.Id = this.usDataSendCheck.machine.Id;
            usDataSendRequest.serviceData.DataId = usServiceData.DataId;
            usDataSendRequest.serviceData.product.Id = usServiceData.product.Id;
            usDataSendRequest.serviceData.product.Version = usServiceData.product.Version;

            USBaseLog.TraceFuncExit("MakeSendRequest(ServiceData={0})={1}", usServiceData.DataId, true);
            return true;
        }

        /// <summary>
        /// Uses the same serialize-and-read-back pattern as CreateSendCheckData, with a fixed
        /// 4096-byte starting capacity; returns an empty string on any exception.
        /// </summary>
        protected string CreateSendRequestData()
        {
            USBaseLog.TraceFuncEnter("CreateSendRequestData()");
            try
            {
                string strRetCommand = "";
                using (MemoryStream oMemory = new MemoryStream(4096))
                {
                    USXmlSendUpdateRequestCreator xmlCreator = new USXmlSendUpdateRequestCreator();
                    xmlCreator.CreateXmlText(oMemory, usDataSendRequest);
                    oMemory.Flush();
                    oMemory.Seek(0, SeekOrigin.Begin);

                    StreamReader myStreamReader = new StreamReader(oMemory, true);
                    strRetCommand = myStreamReader.ReadToEnd();
                    myStreamReader = null;
                    oMemory.Close();
                }
                USBaseLog.TraceFuncExit("CreateSendRequestData()={0}", strRetCommand);
                return strRetCommand;
            }
            catch (Exception ex)
            {
                USBaseLog.TraceFuncException("{0}", ex.Message);
                USBaseLog.TraceFuncExit("CreateSendRequestData()={0}", "");
                return "";
            }
        }
        /// <summary>
        /// Fills a new usDataResponseRequest from the reply. On success it sorts the entries with
        /// USServiceDataCompare, so lower Level comes first and Priority breaks ties.
        /// </summary>
        protected bool ParseReponseRequest(string strReponse)
        {
            USBaseLog.TraceFuncEnter("ParseReponseRequest(strReponse={0})", strReponse);
            bool bRet = true;

            usDataResponseRequest = new USDataResponseUpdateRequest();

            using (MemoryStream memStream = new MemoryStream(strReponse.Length * 8))
            {
                StreamWriter streamW = new StreamWriter(memStream);
                streamW.Write(strReponse);
                streamW.Flush();
                memStream.Seek(0, SeekOrigin.Begin);

                USXmlResponseUpdateRequestParser xmlParser = new USXmlResponseUpdateRequestParser();
                bRet = xmlParser.Parse(memStream, usDataResponseRequest);
                xmlParser = null;

                streamW = null;
                memStream.Close();

                if (bRet)
                {
                    usDataResponseRequest.serviceDatas.Sort(new USServiceDataCompare());
                }
            }

            USBaseLog.TraceFuncExit("ParseReponseRequest(strReponse={0})={1}", strReponse, bRet);
            return bRet;
        }
        /// <summary>
        /// Same two tests as CheckReponseCheck, applied to the second exchange: the status must be
        /// success and the service kind must match what MakeSendRequest sent.
        /// </summary>
        protected bool CheckReponseRequest()
        {
            USBaseLog.TraceFuncEnter("CheckReponseRequest()");
            if (!usDataResponseRequest.result.IsStatusSuccess())
            {
                USBaseLog.TraceFuncExit("CheckReponseRequest()={0} : Service = {1}, result= {2}", false, usDataResponseRequest.response.Service, usDataResponseRequest.result.Status);
                return false;
            }
            if (usDataResponseRequest.response.Service != usDataSendRequest.request.Service)
            {
                USBaseLog.TraceFuncExit("CheckReponseRequest()={0} : RequestService = {1}, ResponseService= {2}", false, usDataSendRequest.request.Service, usDataResponseRequest.response.Service);
                return false;
            }
            USBaseLog.TraceFuncExit("CheckReponseRequest()={0}", true);
            return true;
        }
        #endregion

        #region Update Process
        /// <summary>
        /// Handles each non-empty detail entry in sorted order. It asks the user to download,
        /// downloads, shows the finish notice, asks to install, runs the installer, then compares
        /// the registry version before and after. A declined dialog or a failed download or install
        /// only skips to the next entry. The method returns false only on a stop signal and true
        /// otherwise.
        /// </summary>
        protected bool DoDownloadAndInstall(out int nProcessedCount)
        {
            USBaseLog.TraceFuncEnter("DoDownloadAndInstall()");
            string strPathFile = "";
            bool bRet = true;
            nProcessedCount = 0;
            // Product id of this program; an entry with the same id is installed in self-install
            // mode, which ends the cycle.
            string strMyId = USBaseRegistryOperator.GetMyProductID();

            for (int i = 0; i < usDataResponseRequest.serviceDatas.Count; i++)
            {
                if (IsReceivedExitInd())
                {
                    USBaseLog.TraceFuncExit("DoDownloadAndInstall()={0}:{1}", false, "IsReceivedExitInd()=True");
                    return false;
                }
                USDataResponseUpdateRequest.USServiceData serviceData = usDataResponseRequest.serviceDatas[i] as USDataResponseUpdateRequest.USServiceData;
                if (serviceData.IsEmpty())
                {
                    continue;
                }
                // Counted before the confirmation dialog, so declined entries still count.
                // Example: three non-empty entries that are all declined give nProcessedCount 3.
                nProcessedCount += 1;

                bool bMyInstall = false;
                if (String.Equals(strMyId, serviceData.product.Id))
                {
                    bMyInstall = true;
                }
                // A stop raised while the modal dialog was open is only checked after the dialog
                // closes.
                bool bShowDownloadConfirm = ShowDownloadConfirmTip(serviceData);
                if (IsReceivedExitInd())
                {
                    USBaseLog.TraceFuncExit("DoDownloadAndInstall()={0}:{1}", false, "IsReceivedExitInd()=True");
                    return false;
                }
                if (!bShowDownloadConfirm)
                {
                    continue;
                }
                bool bNeedTipFinish = true;

                // DoDownload replaces usDataReponseDownload and sets strPathFile to the local path
                // of the downloaded file.
                bRet = DoDownload(serviceData, out strPathFile, out bNeedTipFinish);
                if (!bRet)
                {
                    continue;
                }
                // USCommDownload.DoDownload decides through bNeedTipFinish whether the finish
                // notice is shown.
                if (bNeedTipFinish)
                {
                    ShowDownloadFinishTip(serviceData);
                }
                if (IsReceivedExitInd())
                {
                    USBaseLog.TraceFuncExit("DoDownloadAndInstall()={0}:{1}", false, "IsReceivedExitInd()=True");
                    return false;
                }

                // The install dialog gets the first entry of the download reply that DoDownload
                // just parsed.
                USDataResponseDownload.USServiceData downloadService = usDataReponseDownload.serviceDatas[0] as USDataResponseDownload.USServiceData;
                bRet = ShowInstallConfirmTip(downloadService, strPathFile);
                if (IsReceivedExitInd())
                {
                    USBaseLog.TraceFuncExit("DoDownloadAndInstall()={0}:{1}", false, "IsReceivedExitInd()=True");
                    return false;
                }
                if (!bRet)
                {
                    continue;
                }
                // The registry version is read before and after the install, and a changed value
                // is taken as success. Example: 1.0 before and 1.1 after deletes the downloaded
                // file; an unchanged value keeps it and logs a failed install.
                string strVersionOld = USBaseRegistryOperator.GetProductVersion(serviceData.product.Id);
                // For this program's own product, DoInstall sets the stop handle and returns
                // false, and the set handle ends the loop at the next stop check.
                bRet = DoInstall(strPathFile, false, bMyInstall);
                if (!bRet)
                {
                    continue;
                }
                string strVersionNew = USBaseRegistryOperator.GetProductVersion(serviceData.product.Id);
                if (!String.Equals(strVersionNew, strVersionOld))
                {
                    USBaseLog.TraceTip("File\n{0}\n is installed successfully.", strPathFile);
                    try
                    {
                        // A failed delete is only logged; the install is still treated as done.
                        System.IO.File.Delete(strPathFile);
                    }
                    catch (Exception ex)
                    {
                        USBaseLog.TraceFuncException("Delete temp file error:{0}", ex.Message);
                    }
                }
                else
                {
                    USBaseLog.TraceTip("File\n{0}\n is NOT installed successfully.", strPathFile);
                }
            }

            USBaseLog.TraceFuncExit("DoDownloadAndInstall()={0}", true);
            return true;
        }

        /// <summary>
        /// Requests a download description from the entry's own URL, then runs
        /// USCommDownload.DoDownload while an animated tray icon plays. If the request fails, no
        /// animation is started and strPathFile stays empty.
        /// </summary>
        protected bool DoDownload(USDataResponseUpdateRequest.USServiceData usServiceData, out string strPathFile, out bool bNeedTipFinish)
        {
            USBaseLog.TraceFuncEnter("DoDownload(usServiceData.ServiceData={0})", usServiceData.DataId);
            bool bRet = true;

            strPathFile = "";
            bNeedTipFinish = true;
            bRet = DoDownloadRequest(usServiceData);
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoDownload(usServiceData.ServiceData={0})={1}:{2}", usServiceData.DataId, false, "DoDownloadRequest()=False");
                return false;
            }

            USAnimateIcons downloadingIcons = new USAnimateIcons();
            // The animation receives the stop handle and the main form's notify icon.
            downloadingIcons.Start("threadDownloading", QuadeNo.Properties.Resources.IDS_DOWNLOADING, evtHandleExitInd, usFormMain.NotifyIconObj, USDataConst.AnimateDownloadIcons);

            bRet = USCommDownload.DoDownload(usDataReponseDownload, out strPathFile, out bNeedTipFinish);

            // These three shutdown calls run after USCommDownload.DoDownload returns, whether it
            // succeeded or not.
            downloadingIcons.IndExit();
            downloadingIcons.WaitExit();
            downloadingIcons.Destroy();
            USBaseLog.TraceFuncExit("DoDownload(usServiceData.ServiceData={0})={1}", usServiceData.DataId, bRet);
            return bRet;
        }

        /// <summary>
        /// Runs the third exchange with the same steps as DoRequest, but posts to the download URL
        /// carried by the entry instead of the fixed service address. On true,
        /// usDataReponseDownload is parsed and verified.
        /// </summary>
        protected bool DoDownloadRequest(USDataResponseUpdateRequest.USServiceData usServiceData)
        {
            USBaseLog.TraceFuncEnter("DoDownloadRequest(ServiceData={0})", usServiceData.DataId);
            bool bRet = MakeSendDownloadRequest(usServiceData);
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "MakeSendDownloadRequest()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            string strCommand = CreateSendDownloadRequestData();
            if (String.IsNullOrEmpty(strCommand))
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "CreateSendDownloadRequestData()=(Empty)");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            string strReponse = "";
            // The target address comes from the second reply, so each entry can point to a
            // different server.
            bRet = SendCommandGetReponse(usServiceData.download.Url, strCommand, out strReponse);
            if (!bRet || String.IsNullOrEmpty(strReponse))
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "SendCommandGetReponse()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            bRet = ParseReponseDownloadRequest(strReponse);
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "ParseReponseDownloadRequest()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            bRet = CheckReponseDownload();
            if (!bRet)
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "CheckReponseDownload()=False");
                return false;
            }
            if (IsReceivedExitInd())
            {
                USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}:{2}", usServiceData.DataId, false, "IsReceivedExitInd()=True");
                return false;
            }
            USBaseLog.TraceFuncExit("DoDownloadRequest(ServiceData={0})={1}", usServiceData.DataId, true);
            return true;
        }
        /// <summary>
        /// Always requests the download-URL service kind. It copies the machine id from the first
        /// request and the data id, product id and version from the detail entry, and always
        /// returns true.
        /// </summary>
        protected bool MakeSendDownloadRequest(USDataResponseUpdateRequest.USServiceData usServiceData)
        {
            USBaseLog.TraceFuncEnter("MakeSendDownloadRequest(ServiceData={0})", usServiceData.DataId);

            usDataSendDownload = new USDataSendDownload();
            usDataSendDownload.request.Service = USDataSendDownload.USRequest.SERVICE_KIND_DOWNLOAD_URL_GET;
            usDataSendDownload.machine.Id = this.usDataSendCheck.machine.Id;
            usDataSendDownload.serviceData.DataId = usServiceData.DataId;
            usDataSendDownload.serviceData.product.Id = usServiceData.product.Id;
            usDataSendDownload.serviceData.product.Version = usServiceData.product.Version;

            USBaseLog.TraceFuncExit("MakeSendDownloadRequest(ServiceData={0})={1}", usServiceData.DataId, true);
            return true;
        }
        /// <summary>
        /// Same serialize-and-read-back pattern as the other request builders, with a 4096-byte
        /// starting capacity; returns an empty string on any exception.
        /// </summary>
        protected string CreateSendDownloadRequestData()
        {
            USBaseLog.TraceFuncEnter("CreateSendDownloadRequestData()");
            try
            {
                string strRetCommand = "";
                using (MemoryStream oMemory = new MemoryStream(4096))
                {
                    USXmlSendDownloadCreator xmlCreator = new USXmlSendDownloadCreator();
                    xmlCreator.CreateXmlText(oMemory, usDataSendDownload);
                    oMemory.Flush();
                    oMemory.Seek(0, SeekOrigin.Begin);

                    StreamReader myStreamReader = new StreamReader(oMemory, true);
                    strRetCommand = myStreamReader.ReadToEnd();
                    myStreamReader = null;
                    oMemory.Close();
                }
                USBaseLog.TraceFuncExit("CreateSendDownloadRequestData()={0}", strRetCommand);
                return strRetCommand;
            }
            catch (Exception ex)
            {
                USBaseLog.TraceFuncException("{0}", ex.Message);
                USBaseLog.TraceFuncExit("CreateSendDownloadRequestData()={0}", "");
                return "";
            }
        }
        /// <summary>
        /// Fills a new usDataReponseDownload the same way as the other parsers. The download
        /// entries are not sorted, so the entry 0 used for the install dialog is the first one in
        /// the reply.
        /// </summary>
        protected bool ParseReponseDownloadRequest(string strReponse)
        {
            USBaseLog.TraceFuncEnter("ParseReponseDownloadRequest(strReponse={0})", strReponse);
            bool bRet = true;

            usDataReponseDownload = new USDataResponseDownload();

            using (MemoryStream memStream = new MemoryStream(strReponse.Length * 8))
            {
                StreamWriter streamW = new StreamWriter(memStream);
                streamW.Write(strReponse);
                streamW.Flush();
                memStream.Seek(0, SeekOrigin.Begin);

                USXmlResponseDownloadParser xmlParser = new USXmlResponseDownloadParser();
                bRet = xmlParser.Parse(memStream, usDataReponseDownload);
                xmlParser = null;

                streamW = null;
                memStream.Close();
            }

            USBaseLog.TraceFuncExit("ParseReponseDownloadRequest(strReponse={0})={1}", strReponse, bRet);
            return bRet;
        }
        /// <summary>
        /// Verifies the download reply the same way as the other checks: the status must be success
        /// and the service kind must equal SERVICE_KIND_DOWNLOAD_URL_GET as sent.
        /// </summary>
        protected bool CheckReponseDownload()
        {
            USBaseLog.TraceFuncEnter("CheckReponseDownload()");
            if (!usDataReponseDownload.result.IsStatusSuccess())
            {
                USBaseLog.TraceFuncExit("CheckReponseDownload()={0} : Service = {1}, result= {2}", false, usDataReponseDownload.response.Service, usDataReponseDownload.result.Status);
                return false;
            }
            if (usDataReponseDownload.response.Service != usDataSendDownload.request.Service)
            {
                USBaseLog.TraceFuncExit("CheckReponseDownload()={0} : RequestService = {1}, ResponseService= {2}", false, usDataSendDownload.request.Service, usDataReponseDownload.response.Service);
                return false;
            }
            USBaseLog.TraceFuncExit("CheckReponseDownload()={0}", true);
            return true;
        }
        /// <summary>
        /// Shows a modal confirmation for one entry. Only DialogResult.Yes counts as consent, so
        /// closing the window or pressing any other button declines.
        /// </summary>
        protected bool ShowDownloadConfirmTip(USDataResponseUpdateRequest.USServiceData data)
        {
            USBaseLog.TraceFuncEnter("ShowDownloadConfirmTip(ServiceData={0})", data.DataId);

            USFormDownloadConfirm dlgTip = new USFormDownloadConfirm();
            dlgTip.ServiceData = data;
            bool bRet = DialogResult.Yes == dlgTip.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            dlgTip.Dispose();

            USBaseLog.TraceFuncExit("ShowDownloadConfirmTip(ServiceData={0})={1}", data.DataId, bRet);
            return bRet;
        }
        protected void ShowDownloadFinishTip(USDataResponseUpdateRequest.USServiceData usServiceData)
        {
            USBaseLog.TraceFuncEnter("ShowDownloadFinishTip(ServiceData={0})", usServiceData.DataId);

            if (usFormMain != null)
            {
                // Invoke runs the form's onDownloadFinish delegate with the entry title on the
                // form's UI thread and blocks the calling thread until it returns.
                usFormMain.Invoke(usFormMain.onDownloadFinish, new Object[] { usServiceData.Title });
            }
            USBaseLog.TraceFuncExit("ShowDownloadFinishTip(ServiceData={0})", usServiceData.DataId);
        }

        /// <summary>
        /// Gives the install dialog the download entry and the local file path; only Yes leads to
        /// DoInstall, and anything else skips the entry.
        /// </summary>
        protected bool ShowInstallConfirmTip(USDataResponseDownload.USServiceData usServiceData, string strPathFile)
        {
            USBaseLog.TraceFuncEnter("ShowInstallConfirmTip(ServiceData={0}, strPathFile={1})", usServiceData.DataId, strPathFile);

            USFormInstallConfirm dlgTip = new USFormInstallConfirm();
            dlgTip.ServiceData = usServiceData;
            dlgTip.InstallFilePathName = strPathFile;
            bool bRet = DialogResult.Yes == dlgTip.ShowDialog();
            dlgTip.Dispose();

            USBaseLog.TraceFuncExit("ShowInstallConfirmTip(ServiceData={0}, strPathFile={1})={2}", usServiceData.DataId, strPathFile, bRet);
            return bRet;
        }

        /// <summary>
        /// Starts the downloaded file and, for other products, polls every 2000 ms until it exits
        /// or a stop is signaled. For this program's own product, it sets the stop handle, calls
        /// USActionManager.SetProcessExitEvent and returns false at once, leaving the installer
        /// running. bQuietMode is only written to the log.
        /// </summary>
        protected bool DoInstall(string strPathFile, bool bQuietMode, bool bIsMeInstall)
        {
            USBaseLog.TraceFuncEnter("DoInstall(strPathFile={0}, bQuietMode={1}, bIsMeInstall={2})", strPathFile, bQuietMode, bIsMeInstall);

            Process p = null;
            try
            {
                // Process.Start with a path and no shell settings uses the file's shell
                // association on .NET Framework. It can return null when no new process is
                // started, and that null takes the final else branch.
                p = Process.Start(strPathFile, "");
                Thread.Sleep(2);
            }
            catch (System.Exception ex)
            {
                USBaseLog.TraceFuncException("DoInstall(strPathFile={0}, bQuietMode={1}, bIsMeInstall={2}):{3}", strPathFile, bQuietMode, bIsMeInstall, ex.Message);
                p = null;
            }
            if (p != null)
            {
                if (bIsMeInstall)
                {
                    if (evtHandleExitInd != null)
                    {
                        evtHandleExitInd.Set();
                    }
                    USActionManager.SetProcessExitEvent();
                    USBaseLog.TraceFuncExit("DoInstall(strPathFile={0}, bQuietMode={1}, bIsMeInstall={2})={3}", strPathFile, bQuietMode, bIsMeInstall, false);
                    return false;
                }

                if (IsReceivedExitInd())
                {
                    USBaseLog.TraceFuncExit("DoInstall(strPathFile={0}, bQuietMode={1}, bIsMeInstall={2})={3}:{4}", strPathFile, bQuietMode, bIsMeInstall, false, "IsReceivedExitInd()=True");
                    return false;
                }
                // Waits in 2000 ms slices, so a stop signal is noticed within about two seconds;
                // returning false here leaves the installer running.
                while (!p.HasExited)
                {
                    if (IsReceivedExitInd())
                    {
                        USBaseLog.TraceFuncExit("DoInstall(strPathFile={0}, bQuietMode={1}, bIsMeInstall={2})={3}:{4}", strPathFile, bQuietMode, bIsMeInstall, false, "IsReceivedExitInd()=True");
                        return false;
                    }
                    p.WaitForExit(2000);
                }
                USBaseLog.TraceFuncExit("DoInstall(strPathFile={0}, bQuietMode={1}, bIsMeInstall={2})={3}", strPathFile, bQuietMode, bIsMeInstall, true);
                return true;
            }
            else
            {
                USBaseLog.TraceFuncExit("DoInstall(strPathFile={0}, bQuietMode={1}, bIsMeInstall={2})={3}:{4}", strPathFile, bQuietMode, bIsMeInstall, false, "Thread=null");
                return false;
            }
        }
        #endregion

        #region Message tip
        /// <summary>
        /// For each non-empty detail entry whose data id is not in the registry list of shown ids,
        /// shows the message dialog. A Yes answer adds the id to that list. nProcessedCount counts
        /// every dialog shown, whatever the answer, and the result is false only on a stop signal.
        /// </summary>
        protected bool DoMessageTip(out int nProcessedCount)
        {
            USBaseLog.TraceFuncEnter("DoMessageTip()");
            bool bRet = true;
            nProcessedCount = 0;
            for (int i = 0; i < usDataResponseRequest.serviceDatas.Count; i++)
            {
                if (IsReceivedExitInd())
                {
                    USBaseLog.TraceFuncExit("DoMessageTip()={0}:{1}", false, "IsReceivedExitInd()=True");
                    return false;
                }
                USDataResponseUpdateRequest.USServiceData serviceData = usDataResponseRequest.serviceDatas[i] as USDataResponseUpdateRequest.USServiceData;
                if (serviceData.IsEmpty())
                {
                    continue;
                }

                bool bIsAlreadyShown = false;
                string strId = serviceData.DataId;
                // The list is read again for each entry, so an id saved earlier in this loop is
                // found if the same id comes up again.
                string strMsgList = USBaseRegistryOperator.GetDisplayedMsgIdList();
                bIsAlreadyShown = IsMsgShown(strMsgList, strId);
                if (bIsAlreadyShown)
                {//The message tip already shown once before.
                    continue;
                }

                if (IsReceivedExitInd())
                {
                    USBaseLog.TraceFuncExit("DoMessageTip()={0}:{1}", false, "IsReceivedExitInd()=True");
                    return false;
                }
                // Only a Yes answer records the id; a message closed any other way is shown again
                // on the next cycle.
                bool bConfirmedYes = ShowMessageTip(serviceData);
                if (bConfirmedYes)
                {
                    SaveShownMsgId(strMsgList, strId);
                }
                nProcessedCount += 1;
            }
            USBaseLog.TraceFuncExit("DoMessageTip()={0}", bRet);
            return bRet;
        }

        /// <summary>
        /// Splits the stored list on Environment.NewLine and looks for an exact, case-sensitive
        /// match. Example: the list a1, newline, b2 with id b2 gives true, and id b gives false. An
        /// empty list splits into one empty element, which matches only an empty id.
        /// </summary>
        protected static bool IsMsgShown(string strMsgList, string strId)
        {
            USBaseLog.TraceFuncEnter("IsMsgShown(strMsgList={0}, strId={1})", strMsgList, strId);
            bool bRet = false;
            string[] separator = { Environment.NewLine };
            string[] words = strMsgList.Split(separator, System.StringSplitOptions.None);
            for (int i = 0; i < words.Length; i++)
            {
                if (String.Equals(words[i], strId))
                {
                    bRet = true;
                    break;
                }
            }
            USBaseLog.TraceFuncExit("IsMsgShown(strMsgList={0}, strId={1})={2}", strMsgList, strId, bRet);
            return bRet;
        }

        /// <summary>
        /// Returns true only when the message dialog ends with DialogResult.Yes; the form is
        /// disposed once the dialog closes.
        /// </summary>
        protected bool ShowMessageTip(USDataResponseUpdateRequest.USServiceData usServiceData)
        {
            USBaseLog.TraceFuncEnter("ShowMessageTip(ServiceData={0})", usServiceData.DataId);
            bool bRet = false;
            USFormMsgDispEx msgTip = new USFormMsgDispEx();

            if (msgTip != null)
            {
                msgTip.ServiceData = usServiceData;
                DialogResult result = msgTip.ShowDialog();
                if (result == DialogResult.Yes)
                {
                    bRet = true;
                }
                msgTip.Dispose();
            }

            USBaseLog.TraceFuncExit("ShowMessageTip(ServiceData={0})", usServiceData.DataId);
            return bRet;
        }

        /// <summary>
        /// Puts the new id in front of the list read before the dialog, so the newest id comes
        /// first. If that save fails, it tries to store the id alone, which replaces the whole
        /// list.
        /// </summary>
        protected static void SaveShownMsgId(string strMsgList, string strId)
        {
            USBaseLog.TraceFuncEnter("SaveShownMsgId(strMsgList={0}, strId={1})", strMsgList, strId);
            // Example: list b2 and id c3 store c3, newline, b2. An empty list stores c3 followed
            // by a newline, which later splits into c3 and one empty element.
            string strNew = strId + Environment.NewLine + strMsgList;
            bool bRet = USBaseRegistryOperator.SaveDisplayedMsgIdList(strNew);
            if (!bRet)
            {
                USBaseRegistryOperator.SaveDisplayedMsgIdList(strId);
            }

            USBaseLog.TraceFuncExit("SaveShownMsgId(strMsgList={0}, strId={1})", strMsgList, strId);
        }
        #endregion
    }
}
