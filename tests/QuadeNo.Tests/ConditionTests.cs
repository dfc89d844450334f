/*
 * Evaluates update conditions against a test registry and the running OS. The constructor resets
 * the registry and registers SampleProduct at 1.2.0, with a DWord Build of 42 and a string Release
 * of 1.10. Each test sets one rule type and its fields, then compares
 * CheckConditions("SampleProduct") with the expected result. The comparison codes are used as they
 * stand; the rows pin down how each one behaves.
 */
using System.IO;
using Microsoft.Win32;
using Xunit;
using Condition = QuadeNo.USDataResponseUpdateCheck.USServiceData.USCondition;

namespace QuadeNo.Tests
{
    /// The conditions that decide whether an update or message applies to this machine.
    public class ConditionTests
    {
        /// <summary>
        /// Written with the HKCU root prefix, as conditions name their keys. The prefix is part of
        /// what is tested, since an unknown HKXX root fails.
        /// </summary>
        const string strProductKey = @"HKCU\Software\Zallevel\UpdateService\Products\SampleProduct";

        /// <summary>
        /// xUnit creates a new instance for every test, so this setup runs before each case.
        /// </summary>
        public ConditionTests()
        {
            TestRegistry.Reset();
            TestRegistry.AddProduct("SampleProduct", "1.2.0");
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(TestRegistry.BaseKey + @"\Products\SampleProduct"))
            {
                key.SetValue("Build", 42, RegistryValueKind.DWord);
                key.SetValue("Release", "1.10");
            }
        }

        /// <summary>
        /// With code 1, an existing value and the bare Products key pass, while a missing value and
        /// an unknown root fail. Code 2 fails for an existing value.
        /// </summary>
        [Theory]
        [InlineData(strProductKey + @"\ProductVersion", "1", true)]
        [InlineData(strProductKey + @"\ProductVersion", "2", false)]
        [InlineData(strProductKey + @"\Missing", "1", false)]
        [InlineData(@"HKCU\Software\Zallevel\UpdateService\Products", "1", true)]
        [InlineData(@"HKXX\Software\Zallevel", "1", false)]
        public void RegistryExists(string strKey, string strComparison, bool bExpected)
        {
            Condition condition = new Condition();
            condition.Rule = Condition.TYPE_REG_EXIST;
            condition.regExist.RegKey = strKey;
            condition.regExist.Comparison = strComparison;

            Assert.Equal(bExpected, condition.CheckConditions("SampleProduct"));
        }

        /// <summary>
        /// The 1.10.0 rows are set against the stored 1.2.0, where text order and numeric
        /// part-by-part order disagree. Release compares 1.10 with 1.9 in the same way. Build is a
        /// DWord compared with 42, and the non-numeric x fails. The rows with a Missing value show
        /// which codes pass when the value is absent.
        /// </summary>
        [Theory]
        [InlineData("ProductVersion", "1", "1.2.0", true)]
        [InlineData("ProductVersion", "2", "1.2.0", false)]
        [InlineData("ProductVersion", "6", "1.10.0", true)]
        [InlineData("ProductVersion", "3", "1.10.0", false)]
        [InlineData("Release", "4", "1.9", true)]
        [InlineData("Missing", "2", "1.2.0", true)]
        [InlineData("Missing", "1", "1.2.0", false)]
        [InlineData("Build", "10", "42", true)]
        [InlineData("Build", "13", "42", false)]
        [InlineData("Build", "12", "x", false)]
        [InlineData("Missing", "11", "42", true)]
        public void RegistryCompares(string strName, string strComparison, string strValue, bool bExpected)
        {
            Condition condition = new Condition();
            condition.Rule = Condition.TYPE_REG_COMPARE;
            condition.regCompare.RegKey = strProductKey;
            condition.regCompare.RegName = strName;
            condition.regCompare.Comparison = strComparison;
            condition.regCompare.RegValue = strValue;

            Assert.Equal(bExpected, condition.CheckConditions("SampleProduct"));
        }

        [Fact]
        public void FileExistsInTheProductsInstallFolder()
        {
            // Reset returns a scratch folder, used here as the product's install folder.
            string strInstallDir = TestRegistry.Reset();
            Condition condition = new Condition();
            condition.Rule = Condition.TYPE_FILE_EXIST;
            condition.fileExist.FilepathType = "1";
            condition.fileExist.Filepath = "app.exe";
            condition.fileExist.Comparison = "1";

            // Fails while the product is not registered, and still fails once it is registered
            // with the folder but the file is absent.
            Assert.False(condition.CheckConditions("SampleProduct"));
            TestRegistry.AddProduct("SampleProduct", "1.2.0", strInstallDir);
            Assert.False(condition.CheckConditions("SampleProduct"));
            // the program joins the install folder and the file with '\'
            File.WriteAllText(strInstallDir + "\\app.exe", "");
            Assert.True(condition.CheckConditions("SampleProduct"));
            // Code 2 inverts the result once the file exists.
            condition.fileExist.Comparison = "2";
            Assert.False(condition.CheckConditions("SampleProduct"));
        }

        /// <summary>
        /// Each row shifts the running OS's own major and minor version by the offsets, so the
        /// expectations hold on any machine. Code 9 fails even for an equal version.
        /// </summary>
        [Theory]
        [InlineData("1", 0, 0, true)]
        [InlineData("2", 0, 1, false)]
        [InlineData("3", -1, 5, true)]
        [InlineData("4", 1, -3, true)]
        [InlineData("5", 0, 0, false)]
        [InlineData("9", 0, 0, false)]
        public void OsVersionCompares(string strComparison, int nMajorOffset, int nMinorOffset, bool bExpected)
        {
            USOsinfo osinfo = new USOsinfo();
            Condition condition = new Condition();
            condition.Rule = Condition.TYPE_OS_VER_COMPARE;
            condition.osVerCompare.PlatformId = osinfo.PlatformId;
            condition.osVerCompare.Major = osinfo.Major + nMajorOffset;
            condition.osVerCompare.Minor = osinfo.Minor + nMinorOffset;
            condition.osVerCompare.Comparison = strComparison;

            Assert.Equal(bExpected, condition.CheckConditions("SampleProduct"));
        }
    }
}
