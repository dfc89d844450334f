using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

// The tests share the registry (kept below HOME under Mono, see test.runsettings) and the static
// state of USActionManager, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuadeNo.Tests
{
    static class TestRegistry
    {
        public const string BaseKey = @"Software\Zallevel\UpdateService";

        /// Removes the program's HKCU key and points TEMP at an empty folder.
        public static string Reset()
        {
            // false: no exception when the key does not exist yet, as on a first run.
            Registry.CurrentUser.DeleteSubKeyTree(BaseKey, false);
            string strTemp = Path.Combine(Path.GetTempPath(), "quadeno-tests") + "/";
            // Deleting and recreating the folder keeps files from an earlier test, such as a
            // download, from being found.
            if (Directory.Exists(strTemp))
            {
                Directory.Delete(strTemp, true);
            }
            Directory.CreateDirectory(strTemp);
            // This changes the variable for this process only.
            Environment.SetEnvironmentVariable("TEMP", strTemp);
            return strTemp;
        }

        public static void AddProduct(string strId, string strVersion, string strInstallDir = null)
        {
            // CreateSubKey opens an existing key, so adding the same product again overwrites its
            // version.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(BaseKey + @"\Products\" + strId))
            {
                key.SetValue("ProductVersion", strVersion);
                if (strInstallDir != null)
                {
                    key.SetValue("InstallDir", strInstallDir);
                }
            }
        }

        public static object Value(string strName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(BaseKey))
            {
                // null when the program has not created its key yet.
                return key?.GetValue(strName);
            }
        }
    }
}
