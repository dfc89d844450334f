/*
 * Asks whether to run a downloaded installer. The caller sets ServiceData and InstallFilePathName
 * before showing the form. On Load the message label shows the installer's path, and the link
 * points at the install method page that the download confirmation wrote into the same product
 * folder.
 */
using System;

namespace QuadeNo
{
    /// <summary>
    /// インストール確認ウインドウ (Yes:インストールする)
    /// </summary>
    public class USFormInstallConfirm : USFormConfirm
    {
        private USDataResponseDownload.USServiceData usServiceData = null;
        private string strInstallFilePathName = "";

        public USDataResponseDownload.USServiceData ServiceData
        {
            get { return usServiceData; }
            set { usServiceData = value; }
        }

        public string InstallFilePathName
        {
            get { return strInstallFilePathName; }
            set { strInstallFilePathName = value; }
        }

        public USFormInstallConfirm()
        {
            this.Text = USDataConst.strInstallConfirmTitle;
            this.Load += new System.EventHandler(this.OnFormLoad);
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            ShowServiceData(usServiceData.Level, usServiceData.Title, strInstallFilePathName, USDataConst.strInstallTitle);
            // Relies on USFormDownloadConfirm.CreatePages having written this file for the same
            // product and version.
            strPagePathFile = USBaseTempFolderMng.GetDownloadPath(usServiceData.product.Id, usServiceData.product.Version, false) + USDataConst.strTempFileInstallMethod;
        }
    }
}
