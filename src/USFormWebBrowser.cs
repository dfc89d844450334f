/*
 * Shows a page in an always-on-top window, either by navigating to Url or by loading HTML given
 * through DocumentText. When a document finishes loading, its title is copied into the window
 * caption.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace QuadeNo
{
    public class USFormWebBrowser : Form
    {
        private WebBrowser webBrowser1;

        /// <summary>
        /// Setting the value navigates at once. The control exists from the constructor on, so a
        /// value set after construction takes effect immediately.
        /// </summary>
        public string Url
        {
            get { return strUrl; }
            set
            {
                strUrl = value;
                if (webBrowser1 != null)
                {
                    webBrowser1.Navigate(strUrl);
                }
            }
        }

        /// <summary>
        /// write text source codes to create instant HTML file page.
        /// </summary>
        public string DocumentText
        {
            // The HTML is passed straight to the control and not stored, so it is lost if the
            // control is absent.
            set
            {
                if (webBrowser1 != null)
                {
                    webBrowser1.DocumentText = value;
                }
            }
        }

        private string strUrl = "";

        private IContainer components = null;

        /// <summary>
        /// constructor
        /// </summary>
        public USFormWebBrowser()
        {
            InitializeComponent();
            this.TopMost = true;

            this.webBrowser1.Dock = DockStyle.Fill;

            if (!string.IsNullOrEmpty(strUrl))
            {
                webBrowser1.Navigate(strUrl);
            }
        }

        /// <summary>
        /// when webbrowser document is completed, check.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Failures while reading the title are swallowed, so a finished load never raises from
            // this handler.
            try
            {
                this.Text = this.webBrowser1.DocumentTitle;
            }
            catch { }
        }

        #region Visual Studio Generated Codes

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USFormWebBrowser));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowWebBrowserDrop = false;
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // USFormWebBrowser
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "USFormWebBrowser";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
