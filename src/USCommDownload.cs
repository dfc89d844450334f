/*
 * Fetches files and text from URLs with WebClient. DoDownload takes the first service entry of a
 * download response and fetches its installer, whole or as numbered parts appended in order, into
 * a .tmp file in the product's download folder. It renames the file only once it is complete, so a
 * file already under the final name counts as a finished download. GetTextData reads a page as
 * UTF-8 and can save a copy. Both methods log any exception and return a failure result instead of
 * throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace QuadeNo
{
    class USCommDownload
    {
        #region download
        /// <summary>
        /// Returns true with strPathFile set to the installer's local path. bNeedTipFinish is false
        /// only when the file was already there, so the caller can skip its finished notice.
        /// strPathFile is "" on every failure.
        /// </summary>
        public static bool DoDownload(USDataResponseDownload data, out string strPathFile, out bool bNeedTipFinish)
        {
            USBaseLog.TraceFuncEnter("USCommDownload.DoDownload()");
            strPathFile = "";
            bNeedTipFinish = true;
            if (data.serviceDatas.Count < 1)
            {
                USBaseLog.TraceFuncExit("USCommDownload.DoDownload()={0}:{1}", false, "serviceDatas=(Empty)");
                return false;
            }
            // Only the first service entry is used; any others are ignored.
            USDataResponseDownload.USServiceData serviceData = data.serviceDatas[0] as USDataResponseDownload.USServiceData;
            string strUrl = serviceData.download.Url;
            // The file name is the text after the last '/'. A URL ending in '/' gives an empty
            // name, and the check below then fails the call.
            string strFileName = strUrl.Substring(strUrl.LastIndexOf('/') + 1);
            string strPath = USBaseTempFolderMng.GetDownloadPath(serviceData.product.Id, serviceData.product.Version, true);
            if (String.IsNullOrEmpty(strFileName) || String.IsNullOrEmpty(strPath))
            {
                USBaseLog.TraceFuncExit("USCommDownload.DoDownload(strUrl={0})={1}:{2}", strUrl, false, "GetDownloadPath()=(Empty)");
                return false;
            }
            // Folder and name are joined with no separator, so GetDownloadPath has to return a
            // path that already ends in one.
            strPathFile = strPath + strFileName;

            // a file is only renamed to its name once all its parts are there
            if (File.Exists(strPathFile))
            {
                bNeedTipFinish = false;
                USBaseLog.TraceFuncExit("USCommDownload.DoDownload(strUrl={0})={1}:{2}", strUrl, true, "already downloaded");
                return true;
            }
            // Data goes to name.tmp first, so an interrupted download never leaves a file under
            // the final name, which the existence check above would take as complete.
            string strTempFile = strPathFile + ".tmp";
            try
            {
                int nDivided = serviceData.download.DividedFile;
                using (WebClient client = new WebClient())
                using (FileStream stream = new FileStream(strTempFile, FileMode.Create, FileAccess.Write))
                {
                    // Math.Max makes a DividedFile of 0 or less act like 1, so the URL is fetched
                    // once as is. For 3, parts 1, 2 and 3 are fetched by appending
                    // strDividedFileFormat filled with each number, and they are written in that
                    // order.
                    for (int i = 1; i <= Math.Max(nDivided, 1); i++)
                    {
                        string strPartUrl = nDivided > 1 ? strUrl + String.Format(USDataConst.strDividedFileFormat, i) : strUrl;
                        // Each part is held whole in memory before it is written.
                        byte[] byteData = client.DownloadData(strPartUrl);
                        stream.Write(byteData, 0, byteData.Length);
                    }
                }
                // The using blocks have closed the stream by this point, so the renamed file holds
                // every part.
                File.Move(strTempFile, strPathFile);
            }
            catch (Exception ex)
            {
                USBaseLog.TraceFuncException("USCommDownload.DoDownload(strUrl={0}):{1}", strUrl, ex.Message);
                try
                {
                    // Removes the partial .tmp. A failure here is ignored so that the original
                    // error still decides the result.
                    File.Delete(strTempFile);
                }
                catch (Exception)
                {
                }
                strPathFile = "";
                USBaseLog.TraceFuncExit("USCommDownload.DoDownload(strUrl={0})={1}", strUrl, false);
                return false;
            }
            USBaseLog.TraceFuncExit("USCommDownload.DoDownload(strUrl={0})={1}:{2}", strUrl, true, strPathFile);
            return true;
        }

        /// <summary>
        /// Returns the text at strUrl decoded as UTF-8. When strSavePathFile is not empty, it also
        /// writes that text there as UTF-8. Any failure, including one while saving, returns "",
        /// which callers cannot tell apart from an empty page.
        /// </summary>
        public static string GetTextData(string strUrl, string strSavePathFile)
        {
            USBaseLog.TraceFuncEnter("USCommDownload.GetTextData(strUrl={0}, strSavePathFile={1})", strUrl, strSavePathFile);
            string strText = "";
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    strText = client.DownloadString(strUrl);
                }
                if (!String.IsNullOrEmpty(strSavePathFile))
                {
                    File.WriteAllText(strSavePathFile, strText, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                USBaseLog.TraceFuncException("USCommDownload.GetTextData(strUrl={0}):{1}", strUrl, ex.Message);
                strText = "";
            }
            USBaseLog.TraceFuncExit("USCommDownload.GetTextData(strUrl={0}, strSavePathFile={1})={2}", strUrl, strSavePathFile, strText.Length);
            return strText;
        }
        #endregion
    }
}
