/*
 * Asks whether to download an update. The caller must set ServiceData before the form is shown. On
 * Load the shared labels are filled and two HTML pages are written into the product's download
 * folder. The description page, which the link opens, is downloaded from descUrl or else built
 * from a template. The install method page is always built from a template, and the install
 * confirmation later links to it.
 */
using System;
using System.IO;
using System.Text;

namespace QuadeNo
{
    /// <summary>
    /// ダウンロード確認ウインドウ (Yes:ダウンロードする)
    /// </summary>
    public class USFormDownloadConfirm : USFormConfirm
    {
        /// <summary>
        /// Must be set before the form loads, because OnFormLoad and CreatePages read it without a
        /// null check.
        /// </summary>
        private USDataResponseUpdateRequest.USServiceData usServiceData = null;

        public USDataResponseUpdateRequest.USServiceData ServiceData
        {
            get { return usServiceData; }
            set { usServiceData = value; }
        }

        public USFormDownloadConfirm()
        {
            this.Text = USDataConst.strDownloadConfirmTitle;
            this.Load += new System.EventHandler(this.OnFormLoad);
        }

        /// <summary>
        /// 説明ページとインストール方法ページをダウンロードフォルダに作成する
        /// </summary>
        private void CreatePages()
        {
            USBaseLog.TraceFuncEnter("USFormDownloadConfirm.CreatePages(ServiceData={0})", usServiceData.DataId);
            // The same folder DoDownload uses for this product and version, so the pages sit
            // beside the installer.
            string strPath = USBaseTempFolderMng.GetDownloadPath(usServiceData.product.Id, usServiceData.product.Version, true);
            if (String.IsNullOrEmpty(strPath))
            {
                USBaseLog.TraceFuncExit("USFormDownloadConfirm.CreatePages()={0}:{1}", false, "GetDownloadPath()=(Empty)");
                return;
            }
            strPagePathFile = strPath + USDataConst.strTempFileDescription;

            string strPage = "";
            if (!string.IsNullOrEmpty(usServiceData.descUrl.Url))
            {
                // GetTextData saves the downloaded page straight to strPagePathFile. On failure it
                // returns "", which sends control to the template below.
                strPage = USCommDownload.GetTextData(usServiceData.descUrl.Url, strPagePathFile);
            }
            try
            {
                // Also reached when no description URL is given.
                if (string.IsNullOrEmpty(strPage))
                {
                    USHtmlTemplateMng htmlTmp = new USHtmlTemplateMng();
                    htmlTmp.Template = Properties.Resources.IDS_DEFAULT_DESC_SHOW_TEMPLATE;
                    htmlTmp.ReplaceAllTemplatePics();
                    htmlTmp.ReplaceKeyword(USDataConst.strTemplateLevelImg, htmlTmp.GetLevelPicPathFile(usServiceData.Level));
                    htmlTmp.ReplaceKeyword(USDataConst.strTemplateLevelText, USHtmlTemplateMng.GetProductLevelText(usServiceData.Level));
                    htmlTmp.ReplaceKeyword(USDataConst.strTemplateTitle, usServiceData.Title);
                    htmlTmp.ReplaceKeyword(USDataConst.strTemplateDescription, usServiceData.description.DescriptionText);
                    File.WriteAllText(strPagePathFile, htmlTmp.Template, Encoding.UTF8);
                }

                USHtmlTemplateMng installTmp = new USHtmlTemplateMng();
                installTmp.Template = Properties.Resources.IDS_DEFAULT_INSTALL_METHOD_TEMPLATE;
                installTmp.ReplaceAllTemplatePics();
                installTmp.ReplaceKeyword(USDataConst.strTemplateInstalltitle, USDataConst.strInstallTitle);
                installTmp.ReplaceKeyword(USDataConst.strTemplateInstallMethod, usServiceData.descInstall.DescInstallText);
                // Written on every load, even when the description came from the server, because
                // the install confirmation window links to this file.
                File.WriteAllText(strPath + USDataConst.strTempFileInstallMethod, installTmp.Template, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                // A failure is only logged; the dialog still opens.
                USBaseLog.TraceFuncException("USFormDownloadConfirm.CreatePages():{0}", ex.Message);
            }
            USBaseLog.TraceFuncExit("USFormDownloadConfirm.CreatePages(ServiceData={0})", usServiceData.DataId);
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // The message is a fixed resource text. The pages are built after the labels are
            // filled.
            ShowServiceData(usServiceData.Level, usServiceData.Title, Properties.Resources.IDS_TEMPLATE_DOWNLOAD_CONFIRM, USDataConst.strDescriptionTitle);
            CreatePages();
        }
    }
}
