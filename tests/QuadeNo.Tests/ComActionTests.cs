/*
 * Checks the COM action class directly: whether uninstall is allowed while products are
 * registered, that clearing removes the settings key, and that licence registration returns -1
 * when no server can be reached.
 */
using System.Net;
using Microsoft.Win32;
using Xunit;

namespace QuadeNo.Tests
{
    /// The COM API that product installers call.
    public class ComActionTests
    {
        [Fact]
        public void UninstallIsAllowedOnceNoProductIsLeftAndClearRemovesTheSettings()
        {
            TestRegistry.Reset();
            USBaseRegistryOperator.InitSettingInfo();
            TestRegistry.AddProduct("SampleProduct", "1.0.0");
            // Called through the interface, as installers do through COM.
            USComActionInterface comAction = new USComAction();

            // A registered product blocks uninstall. ClearForUninstall then deletes the whole base
            // key, after which uninstall is allowed.
            Assert.False(comAction.CanUninstallUpdateService());
            Assert.True(comAction.ClearForUninstall());
            Assert.Null(Registry.CurrentUser.OpenSubKey(TestRegistry.BaseKey));
            Assert.True(comAction.CanUninstallUpdateService());
        }

        [Fact]
        public void LicenceRegistrationWithoutAServerIsANetworkError()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            // Routes every request to a local proxy that does not answer, so the call fails
            // without network access. The old proxy is restored in finally because the setting is
            // process-wide.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
            try
            {
                Assert.Equal(-1, new USComAction().RegProductLicense("SampleProduct", "1.0.0", "ABCD-EFGH"));
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxy;
            }
        }
    }
}
