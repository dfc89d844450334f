using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace QuadeNo
{
    /// <summary>
    /// web browser class
    /// </summary>
    public class USFormWebView2 : Form
    {
        /// <summary>
        /// Created in InitializeComponent. Its CoreWebView2 stays null until InitializeAsync has
        /// finished, so every use checks it first.
        /// </summary>
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;

        private string strUrl = "";
        private string strDocumentText = "";

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Read only once, in Load, so setting it after the form has loaded navigates nowhere.
        /// </summary>
        public string Url
        {
            get { return strUrl; }
            set
            {
                strUrl = value;
            }
        }

        /// <summary>
        /// write text source codes to create instant HTML file page.
        /// </summary>
        public string DocumentText
        {
            // Before the browser core exists the text is only stored, and Load shows it if Url is
            // empty. Afterwards it is shown at once.
            set
            {
                strDocumentText = value;
                if( null != webView21 && null != webView21.CoreWebView2 )
                {
                    webView21.NavigateToString(value);
                }
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public USFormWebView2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// when webbrowser document is completed, check.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void webView21_NavigationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            if (null != webView21 && null != webView21.CoreWebView2)
            {
                try
                {
                    // The page title becomes the caption, e.g. "<title>Sample Product
                    // 2.0.0</title>" gives "Sample Product 2.0.0". A failure leaves the caption as
                    // it was.
                    this.Text = webView21.CoreWebView2.DocumentTitle;
                }
                catch { }
            }
        }

        /// <summary>
        /// This step requires the creation of the environment before initializing the WebView2 control.
        /// For example, specifying directory for user data caching speeds up the initialization speed.
        /// Normally await EnsureCoreWebView2Async() creates the default environment automatically
        /// when no pre-existing user data caching directory is specified.
        /// CoreWebView2Environment.CreateAsync() = create Coreweb2 environment
        /// </summary>
        /// <returns></returns>
        private async Task InitializeAsync()
        {
            // This is a fixed folder under the temp path, so every window shares one user data
            // folder.
            string cacheFolderPath = Path.Combine(Path.GetTempPath(), "QuadeNoCache");

            // A null browser folder uses the installed WebView2 runtime, and null options take the
            // defaults.
            var webView2Environment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, cacheFolderPath, null);
            await webView21.EnsureCoreWebView2Async(webView2Environment);
        }

        /// <summary>
        /// calling an async method from a sync method considering your UI is unresponsive while doing your work
        /// It starts when the app is loaded and execute the asynchronous method, 
        /// but also starts another task that is opening your intended url while the first task is still executing asynchronously.
        /// http://stackoverflow.com/questions/5383310/c-sharp-call-an-async-method-from-a-sync-method-then-continue-to-handle-link-c
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void USFormWebView2_Load(object sender, EventArgs e)
        {
            try
            {
                await InitializeAsync();
            }
            catch (Exception ex)
            {
                USBaseLog.TraceFuncException("USFormWebView2.InitializeAsync:{0}", ex.Message);
            }
            this.TopMost = true;

            this.webView21.Dock = DockStyle.Fill;

            // A non-empty Url wins. DocumentText is shown only when Url is empty.
            if (!string.IsNullOrEmpty(strUrl))
            {
                if (null != webView21 && null != webView21.CoreWebView2)
                {
                    webView21.CoreWebView2.Navigate(strUrl);
                }
            }
            else if (!string.IsNullOrEmpty(strDocumentText) && null != webView21.CoreWebView2)
            {
                webView21.NavigateToString(strDocumentText);
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USFormWebView2));
            this.webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).BeginInit();
            this.SuspendLayout();
            // 
            // webView21
            // 
            this.webView21.AllowExternalDrop = true;
            this.webView21.BackColor = System.Drawing.SystemColors.Window;
            this.webView21.CreationProperties = null;
            this.webView21.DefaultBackgroundColor = System.Drawing.Color.White;
            resources.ApplyResources(this.webView21, "webView21");
            this.webView21.Name = "webView21";
            this.webView21.ZoomFactor = 1D;
            this.webView21.NavigationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs>(this.webView21_NavigationCompleted);
            // 
            // USFormWebView2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webView21);
            this.Name = "USFormWebView2";
            this.Load += new System.EventHandler(this.USFormWebView2_Load);
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
