/*
 * Provides the shared confirmation dialog: a level icon and text, a title, a message, a link, and
 * Yes/No buttons whose DialogResult closes the modal dialog. Subclasses fill the labels through
 * ShowServiceData from their Load handlers and set strPagePathFile. The link opens that page in a
 * USFormWebView2 window.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QuadeNo
{
    /// <summary>
    /// 確認ウインドウ (ダウンロード確認・インストール確認の共通部分)
    /// </summary>
    public class USFormConfirm : Form
    {
        /// <summary>
        /// Path of the local page the link opens; subclasses set it when they load.
        /// </summary>
        protected string strPagePathFile = "";

        private PictureBox pictureLevel;
        private Label labelLevel;
        private Label labelTitle;
        private Label labelMessage;
        private LinkLabel linkPage;
        private Button btnYes;
        private Button btnNo;

        private IContainer components = null;

        public USFormConfirm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// レベル・タイトル・メッセージ・リンクを表示する
        /// </summary>
        protected void ShowServiceData(int nLevel, string strTitle, string strMessage, string strLinkText)
        {
            pictureLevel.Image = USHtmlTemplateMng.GetLevelIconPathFile(nLevel);
            labelLevel.Text = USHtmlTemplateMng.GetProductLevelText(nLevel);
            labelTitle.Text = strTitle;
            labelMessage.Text = strMessage;
            linkPage.Text = strLinkText;
        }

        private void OnLinkPageClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            USFormWebView2 formWeb = new USFormWebView2();
            // The local path is turned into a file URI for the viewer, so it must be absolute for
            // new Uri to accept it.
            formWeb.Url = new Uri(strPagePathFile).AbsoluteUri;
            formWeb.ShowDialog();
            // ShowDialog does not dispose the form when it closes, so it is disposed here.
            formWeb.Dispose();
        }

        #region Visual Studio Generated Codes

        /// <summary>
        /// Also releases any components the designer added to the container.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USFormConfirm));
            this.pictureLevel = new System.Windows.Forms.PictureBox();
            this.labelLevel = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelMessage = new System.Windows.Forms.Label();
            this.linkPage = new System.Windows.Forms.LinkLabel();
            this.btnYes = new System.Windows.Forms.Button();
            this.btnNo = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLevel)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureLevel
            // 
            resources.ApplyResources(this.pictureLevel, "pictureLevel");
            this.pictureLevel.Name = "pictureLevel";
            this.pictureLevel.TabStop = false;
            // 
            // labelLevel
            // 
            resources.ApplyResources(this.labelLevel, "labelLevel");
            this.labelLevel.Name = "labelLevel";
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // linkPage
            // 
            resources.ApplyResources(this.linkPage, "linkPage");
            this.linkPage.Name = "linkPage";
            this.linkPage.TabStop = true;
            this.linkPage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkPageClicked);
            // 
            // btnYes
            // 
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;
            // 
            // btnNo
            // 
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;
            // 
            // USFormConfirm
            // 
            this.AcceptButton = this.btnYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnNo;
            this.Controls.Add(this.pictureLevel);
            this.Controls.Add(this.labelLevel);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.linkPage);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "USFormConfirm";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureLevel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
