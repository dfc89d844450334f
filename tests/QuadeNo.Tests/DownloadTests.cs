/*
 * Runs USCommDownload against file: URLs in a scratch folder, so WebClient reads local files
 * instead of a server. Each test gets a fresh registry and a source folder under the path Reset
 * returns. Response builds a download response with one service entry for SampleProduct 2.0.0. The
 * tests check the result path, joined parts, cleanup after a failure, the already-downloaded case,
 * deletion by pattern and UTF-8 text reads.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace QuadeNo.Tests
{
    /// USCommDownload, fed with file: URLs in place of the server's.
    public class DownloadTests
    {
        /// <summary>
        /// Ends in '/', so file names are appended directly.
        /// </summary>
        readonly string strSource;

        public DownloadTests()
        {
            strSource = TestRegistry.Reset() + "source/";
            Directory.CreateDirectory(strSource);
        }

        /// <summary>
        /// nDivided becomes DividedFile; 1 means a single file.
        /// </summary>
        static USDataResponseDownload Response(string strUrl, int nDivided)
        {
            USDataResponseDownload data = new USDataResponseDownload();
            USDataResponseDownload.USServiceData serviceData = new USDataResponseDownload.USServiceData();
            serviceData.product.Id = "SampleProduct";
            serviceData.product.Version = "2.0.0";
            serviceData.download.Url = strUrl;
            serviceData.download.DividedFile = nDivided;
            data.serviceDatas.Add(serviceData);
            return data;
        }

        [Fact]
        public void SingleFileIsDownloadedOnceIntoTheProductFolder()
        {
            File.WriteAllText(strSource + "setup.exe", "whole installer");
            USDataResponseDownload data = Response(new Uri(strSource + "setup.exe").AbsoluteUri, 1);

            string strPathFile;
            bool bNeedTipFinish;
            Assert.True(USCommDownload.DoDownload(data, out strPathFile, out bNeedTipFinish));
            Assert.True(bNeedTipFinish);
            Assert.Equal(USBaseTempFolderMng.GetDownloadPath("SampleProduct", "2.0.0", false) + "setup.exe", strPathFile);
            Assert.Equal("whole installer", File.ReadAllText(strPathFile));

            File.Delete(strSource + "setup.exe");
            // With the source deleted, success can only come from the file already in the product
            // folder, which DoDownload reports by clearing bNeedTipFinish.
            Assert.True(USCommDownload.DoDownload(data, out strPathFile, out bNeedTipFinish));
            Assert.False(bNeedTipFinish);
        }

        [Fact]
        public void DividedFileIsJoinedFromItsParts()
        {
            // The test expects DoDownload to build these part names by appending
            // strDividedFileFormat, filled with 1 to 3, to the base URL.
            File.WriteAllText(strSource + "big.exe.01", "part one,");
            File.WriteAllText(strSource + "big.exe.02", "part two,");
            File.WriteAllText(strSource + "big.exe.03", "part three");

            string strPathFile;
            bool bNeedTipFinish;
            Assert.True(USCommDownload.DoDownload(Response(new Uri(strSource + "big.exe").AbsoluteUri, 3), out strPathFile, out bNeedTipFinish));
            Assert.Equal("part one,part two,part three", File.ReadAllText(strPathFile));
        }

        [Fact]
        public void FailedFetchLeavesNoFile()
        {
            // Only part 1 exists, so fetching part 2 throws partway through the download.
            File.WriteAllText(strSource + "big.exe.01", "part one,");
            USDataResponseDownload data = Response(new Uri(strSource + "big.exe").AbsoluteUri, 2);

            string strPathFile;
            bool bNeedTipFinish;
            Assert.False(USCommDownload.DoDownload(data, out strPathFile, out bNeedTipFinish));
            Assert.Equal("", strPathFile);
            string strTarget = USBaseTempFolderMng.GetDownloadPath("SampleProduct", "2.0.0", false) + "big.exe";
            // Neither the final file nor the partial .tmp may remain.
            Assert.False(File.Exists(strTarget) || File.Exists(strTarget + ".tmp"));
        }

        [Fact]
        public void DeleteAllFilesRemovesTheFilesThePatternMatches()
        {
            File.WriteAllText(strSource + "Description.html", "");
            File.WriteAllText(strSource + "InstallMethod.html", "");
            File.WriteAllText(strSource + "setup.exe", "");

            // Only the two .html files match the pattern.
            USBaseTempFolderMng.DeleteAllFiles(strSource, "*.html");

            Assert.Equal(new[] { strSource + "setup.exe" }, Directory.GetFiles(strSource));
        }

        [Fact]
        public void TextIsReadAsUtf8AndSavedWhenAskedTo()
        {
            // Written without a byte order mark, so the umlaut and ß come back intact only if the
            // text is decoded as UTF-8.
            File.WriteAllText(strSource + "page.html", "<p>Grüße</p>", new UTF8Encoding(false));

            Assert.Equal("<p>Grüße</p>", USCommDownload.GetTextData(new Uri(strSource + "page.html").AbsoluteUri, strSource + "copy.html"));
            Assert.Equal("<p>Grüße</p>", File.ReadAllText(strSource + "copy.html"));
            // A missing file yields "", and an empty save path skips the copy.
            Assert.Equal("", USCommDownload.GetTextData(new Uri(strSource + "missing.html").AbsoluteUri, ""));
        }
    }
}
