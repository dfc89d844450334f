/*
 * Exposes four uninstall and licensing operations to COM clients under a fixed class GUID;
 * ClassInterfaceType.None means clients reach them only through USComActionInterface, and each
 * method forwards directly to the matching USActionManager static method.
 */
using System;
using System.Runtime.InteropServices;

namespace QuadeNo
{
    [Guid("4825E92D-6859-4faf-861F-E352A343489F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class USComAction : USComActionInterface
    {
        public void NotifyUpdateServiceExit()
        {
            USActionManager.NotifyUpdateServiceExit();
        }

        public bool CanUninstallUpdateService()
        {
            return USActionManager.CanUninstallUpdateService();
        }

        public bool ClearForUninstall()
        {
            return USActionManager.ClearForUninstall();
        }

        public int RegProductLicense(string strProductId, string strVersion, string strLicense)
        {
            int nRet = USActionManager.RegProductLicense(strProductId, strVersion, strLicense);
            return nRet;
        }
    }
}
