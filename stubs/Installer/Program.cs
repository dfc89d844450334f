// Stand-in for a product's installer (not a real one). Run with no arguments, as QuadeNo runs a
// downloaded installer, it sets its product's ProductVersion in the registry to its own version, as a
// real installer would. Run as `SampleInstaller.exe PRODUCTID VERSION [INSTALLDIR]` it registers that
// product at that version instead.
using System;
using System.Reflection;
using Microsoft.Win32;

static class Program
{
    static int Main(string[] args)
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        string strProductId = args.Length >= 2 ? args[0] : assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
        string strVersion = args.Length >= 2 ? args[1] : assembly.GetName().Version.ToString(3);

        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Zallevel\UpdateService\Products\" + strProductId))
        {
            key.SetValue("ProductVersion", strVersion);
            if (args.Length >= 3)
            {
                key.SetValue("InstallDir", args[2]);
            }
        }
        Console.WriteLine("{0} {1} installed", strProductId, strVersion);
        return 0;
    }
}
