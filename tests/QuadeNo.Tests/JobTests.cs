/*
 * Exercises the service's startup, logging, settings, about box, page viewer and check-request
 * code against the test registry. CheckRequest subclasses USCommPerform with null arguments to
 * reach its protected request builder. Two tests run a real check, one with every request routed
 * through a dead local proxy and one with no product registered, and both expect a processed count
 * of -2. The proxy is restored in finally because WebRequest.DefaultWebProxy is process-wide.
 */
using System.IO;
using System.Net;
using System.Xml.Linq;
using Xunit;

namespace QuadeNo.Tests
{
    /// One test a job, through the program's own code.
    public class JobTests
    {
        /// <summary>
        /// Exposes the protected steps that build the XML request; no network is involved.
        /// </summary>
        class CheckRequest : USCommPerform
        {
            public CheckRequest() : base(null, null) { }

            public string Create(PerformType eType)
            {
                // Fails the test if collecting the registered products fails.
                Assert.True(CollectProductsInfo(eType, false));
                return CreateSendCheckData();
            }
        }

        [Fact]
        public void StartCreatesMachineIdAndDefaultSettingsThenRefusesASecondStart()
        {
            TestRegistry.Reset();

            // On a cleared registry the startup check succeeds and writes the machine id and the
            // default setting values.
            Assert.True(USActionManager.NormalStartupCheck());

            Assert.NotEqual("", USBaseRegistryOperator.GetMachineId());
            foreach (string strName in new[] { "MessageMode", "MessageTime", "UpdateMode", "UpdateDate", "UpdateTime" })
            {
                Assert.NotNull(TestRegistry.Value(strName));
            }
            Assert.Equal((int)USDataSettingUpdate.USActionModeIdCheck.USACTION_MODE_IND_CHECK, USActionManager.usDataSettingUpdate.ActionMode);
            Assert.Equal(1, USActionManager.usDataSettingMessage.DispMode);
            // Once this start has succeeded, the check reports another instance, which is what a
            // second start is refused on.
            Assert.True(USActionManager.OtherProcessExistCheck());
        }

        [Fact]
        public void LogIsWrittenIntoTheFolderGivenEvenANewOne()
        {
            // The folder does not exist yet, so Init has to create it.
            string strDir = TestRegistry.Reset() + "log/";

            USBaseLog.Init(strDir);
            USBaseLog.TraceTip("Update End : {0}", "Error occurred");
            USBaseLog.Close();

            string[] files = Directory.GetFiles(strDir, "Log_*.log");
            Assert.Single(files);
            Assert.Contains("Update End : Error occurred", File.ReadAllText(files[0]));
            // Opening with FileShare.None succeeds only if Close released the log file's handle.
            new FileStream(files[0], FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
        }

        [Fact]
        public void SettingsAreStoredAndReadBack()
        {
            TestRegistry.Reset();
            USBaseRegistryOperator.InitSettingInfo();
            USDataSettingMessage msg = new USDataSettingMessage();
            USDataSettingUpdate update = new USDataSettingUpdate();
            msg.DispMode = (int)USDataSettingMessage.USMessageModeIdCheck.USMESSAGE_MODE_NO_DISP;
            msg.DispTime.Hour = 9;
            update.ActionMode = (int)USDataSettingUpdate.USActionModeIdCheck.USACTION_MODE_IND_INSTALL;
            update.CheckDay = (int)USDataSettingUpdate.USDayIdCheck.USDAY_FRIDAY;
            update.CheckTime.Hour = 14;

            Assert.True(USBaseRegistryOperator.SaveSettingInfo(msg, update));

            USDataSettingMessage msgRead = new USDataSettingMessage();
            USDataSettingUpdate updateRead = new USDataSettingUpdate();
            USBaseRegistryOperator.GetSettingInfo(msgRead, updateRead);
            Assert.True(msgRead == msg);
            Assert.True(updateRead == update);
            // Hour 14 is stored as 1400 and Friday as 5 in the registry values.
            Assert.Equal(1400, (int)TestRegistry.Value("UpdateTime"));
            Assert.Equal(5, (int)TestRegistry.Value("UpdateDate"));
        }

        [Fact]
        public void AboutBoxTakesProductVersionCopyrightAndCompanyFromTheAssembly()
        {
            // The values come from the assembly attributes of the program under test.
            using (USFormAboutBox about = new USFormAboutBox())
            {
                Assert.Equal("QuadeNo", about.AssemblyProduct);
                Assert.Equal("Zallevel", about.AssemblyCompany);
                Assert.Contains("Zallevel", about.AssemblyCopyright);
                Assert.Equal("1.0.0.0", about.AssemblyVersion);
            }
        }

        [Fact]
        public void PageTextGivenBeforeTheWindowLoadsIsShown()
        {
            using (USFormWebView2 formWeb = new USFormWebView2())
            {
                // The text is set before the form is shown. The title must still reach the window
                // caption once Show and DoEvents let the page load.
                formWeb.DocumentText = "<title>Sample Product 2.0.0</title><p>Fixes the start.</p>";
                formWeb.Show();
                System.Windows.Forms.Application.DoEvents();
                Assert.Equal("Sample Product 2.0.0", formWeb.Text);
            }
        }

        [Fact]
        public void CheckRequestNamesTheRegisteredProducts()
        {
            TestRegistry.Reset();
            USBaseRegistryOperator.InitMachineId();
            TestRegistry.AddProduct("SampleProduct", "1.0.0");

            // The request XML carries service 1 for an update check and 2 for a message check,
            // along with the machine id and a product element for the registered product.
            XElement request = XElement.Parse(new CheckRequest().Create(USCommPerform.PerformType.UpdateCheck));

            Assert.Equal("1", (string)request.Attribute("service"));
            Assert.Equal(USBaseRegistryOperator.GetMachineId(), (string)request.Element("machine").Attribute("id"));
            XElement product = request.Element("products").Element("product");
            // Compared in lower case, so the id's case in the request is left open.
            Assert.Equal("sampleproduct", ((string)product.Attribute("id")).ToLower());
            Assert.Equal("1.0.0", (string)product.Attribute("version"));
            Assert.Equal("2", (string)XElement.Parse(new CheckRequest().Create(USCommPerform.PerformType.MessageCheck)).Attribute("service"));
        }

        [Fact]
        public void CheckWithoutAReachableServerEndsInError()
        {
            TestRegistry.Reset();
            TestRegistry.AddProduct("SampleProduct", "1.0.0");
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                int nProcessedCnt;
                Assert.False(new USCommPerform(null, null).DoUpdate(USCommPerform.PerformType.UpdateCheck, false, out nProcessedCnt));
                // A failed request gives a false result and a count of -2, the same as the empty
                // product list below.
                Assert.Equal(-2, nProcessedCnt);
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }

        [Fact]
        public void CheckWithNoProductsEndsInError()
        {
            TestRegistry.Reset();
            int nProcessedCnt;
            // No product is registered, so the check has nothing to ask about.
            Assert.False(new USCommPerform(null, null).DoUpdate(USCommPerform.PerformType.MessageCheck, false, out nProcessedCnt));
            Assert.Equal(-2, nProcessedCnt);
        }
    }
}
