/*
 * Runs the update check, the message check and licence registration against the local HTTP server
 * that the UpdateServer fixture starts once for the class. Each test starts from an empty program
 * registry key and an empty TEMP folder. Where a check opens confirmation dialogs, a second thread
 * answers them so the worker thread can finish.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace QuadeNo.Tests
{
    /// The update check, the message check and the licence registration against the server stand-in,
    /// where no window opens.
    public class ServerJobTests : IClassFixture<UpdateServer>
    {
        public ServerJobTests()
        {
            TestRegistry.Reset();
        }

        // 1.0.0: its message was shown before, the other one is for Windows 10 only;
        // 2.0.0: its update is for the beta channel, which this machine is not in
        [Theory]
        [InlineData(USCommPerform.PerformType.MessageCheck, "1.0.0")]
        [InlineData(USCommPerform.PerformType.UpdateCheck, "2.0.0")]
        internal void CheckShowsNothingAlreadyShownOrHiddenByItsCondition(USCommPerform.PerformType eType, string strVersion)
        {
            TestRegistry.AddProduct("SampleProduct", strVersion);
            // The shown-message list is stored as one newline-separated string.
            USBaseRegistryOperator.SaveDisplayedMsgIdList("M-100" + System.Environment.NewLine + "M-200");

            bool bResult;
            int nProcessedCnt;
            // True means the check ended within the minute, so no window opened. A processed count
            // of zero shows that each offered item was filtered out.
            Assert.True(UpdateServer.Check(eType, out bResult, out nProcessedCnt));
            Assert.True(bResult);
            Assert.Equal(0, nProcessedCnt);
        }

        [Fact]
        public void DeclinedInstallEndsTheUpdateCheckWithoutError()
        {
            TestRegistry.AddProduct("SampleProduct", "1.0.0");
            // already downloaded: no "download finished" balloon
            System.IO.File.WriteAllText(USBaseTempFolderMng.GetDownloadPath("sampleproduct", "1.0.0", true) + "SampleInstaller.exe", "");
            // Answers the dialogs in the order they appear: Yes to the download confirmation, then
            // No to the install confirmation. It runs as a background thread so a stuck answer
            // cannot hold the test process open.
            Thread answers = new Thread(() =>
            {
                Answer<USFormDownloadConfirm>(DialogResult.Yes);
                Answer<USFormInstallConfirm>(DialogResult.No);
            }) { IsBackground = true };
            answers.Start();

            bool bResult;
            int nProcessedCnt;
            using (USFormMain formMain = new USFormMain())
            {
                Assert.True(UpdateServer.Check(USCommPerform.PerformType.UpdateCheck, out bResult, out nProcessedCnt, formMain));
            }
            // The count of 1 shows that the declined update still counts as processed.
            answers.Join();
            Assert.True(bResult);
            Assert.Equal(1, nProcessedCnt);
        }

        static void Answer<T>(DialogResult result) where T : Form
        {
            // Polls up to 300 times at 100 ms, about 30 seconds, and returns without answering if
            // no visible form of type T appears.
            for (int i = 0; i < 300; i++)
            {
                // ToArray takes a snapshot of the open forms, so the filtering runs over a fixed
                // array while the worker thread opens and closes windows.
                T form = Application.OpenForms.Cast<Form>().ToArray().OfType<T>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Setting DialogResult on the form's own UI thread closes the modal dialog and
                    // hands the result back to ShowDialog.
                    form.Invoke((MethodInvoker)(() => form.DialogResult = result));
                    return;
                }
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void LicenceRegistrationIsRefused()
        {
            USComAction comAction = new USComAction();
            Assert.Equal(1, comAction.RegProductLicense("SampleProduct", "1.0.0", "ABCD-EFGH"));
            Assert.Equal(1, comAction.RegProductLicense("SampleProduct", "1.0.0", ""));
        }
    }
}
