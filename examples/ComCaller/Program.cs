// Calls the method of QuadeNo's COM API (USComAction) named on the command line, as a product's
// installer does through COM, and prints what it returns. COM is not available under Mono, so here
// the class is created directly.
using System;
using QuadeNo;

static class Program
{
    static int Main(string[] args)
    {
        USComActionInterface comAction = new USComAction();
        switch (args.Length > 0 ? args[0] : "")
        {
            case "NotifyUpdateServiceExit":
                comAction.NotifyUpdateServiceExit();
                Console.WriteLine("done");
                return 0;
            case "CanUninstallUpdateService":
                Console.WriteLine(comAction.CanUninstallUpdateService());
                return 0;
            case "ClearForUninstall":
                Console.WriteLine(comAction.ClearForUninstall());
                return 0;
            case "RegProductLicense" when args.Length == 4:
                Console.WriteLine(comAction.RegProductLicense(args[1], args[2], args[3]));
                return 0;
        }
        Console.Error.WriteLine("usage: ComCaller.exe NotifyUpdateServiceExit | CanUninstallUpdateService | ClearForUninstall | RegProductLicense PRODUCTID VERSION KEY");
        return 1;
    }
}
