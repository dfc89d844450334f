// Stand-in for Microsoft.Web.WebView2 (not the real renderer). The real package needs the
// Windows-only WebView2Loader.dll and the Edge runtime, so where those cannot be had the program
// builds against this instead: the members QuadeNo's forms call, showing a page as plain text.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        /// <summary>
        /// Every argument is ignored and nothing can fail here; the real method uses them to locate
        /// the runtime and user data.
        /// </summary>
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null, object options = null)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }

    /// <summary>
    /// Empty here; the real arguments report IsSuccess and WebErrorStatus.
    /// </summary>
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
    }

    public class CoreWebView2
    {
        readonly WinForms.WebView2 control;

        internal CoreWebView2(WinForms.WebView2 control)
        {
            this.control = control;
        }

        public string DocumentTitle { get; internal set; } = "";

        /// Shows the page at uri: a file: URI is read from disk, anything else fetched over HTTP.
        public void Navigate(string uri)
        {
            string html;
            try
            {
                Uri target = new Uri(uri);
                if (target.IsFile)
                {
                    html = File.ReadAllText(target.LocalPath, Encoding.UTF8);
                }
                else
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = Encoding.UTF8;
                        html = client.DownloadString(target);
                    }
                }
            }
            catch (Exception ex)
            {
                html = "<title>" + uri + "</title>" + WebUtility.HtmlEncode(ex.Message);
            }
            // Runs synchronously, so NavigationCompleted fires before Navigate returns and a
            // failed load appears as page text; the real Navigate returns at once and reports the
            // result through the event.
            Show(html);
        }

        internal void Show(string html)
        {
            Match title = Regex.Match(html, @"<title[^>]*>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            DocumentTitle = title.Success ? WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : "";
            control.ShowText(PlainText(html));
            control.OnNavigationCompleted();
        }

        /// The page's text: head, scripts and tags dropped, entities decoded, a line a block.
        static string PlainText(string html)
        {
            string text = Regex.Replace(html, @"<(head|script|style)\b.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<(br|/p|/div|/h\d|/li|/tr|/title)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", "");
            text = WebUtility.HtmlDecode(text);
            text = Regex.Replace(text, @"[ \t]*\n[ \t\n]*", "\r\n\r\n");
            return text.Trim();
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control, ISupportInitialize
    {
        readonly TextBox textBox = new TextBox();

        public WebView2()
        {
            textBox.Multiline = true;
            textBox.ReadOnly = true;
            textBox.BorderStyle = BorderStyle.None;
            textBox.ScrollBars = ScrollBars.Vertical;
            Controls.Add(textBox);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            textBox.Bounds = ClientRectangle;
        }

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;

        public CoreWebView2 CoreWebView2 { get; private set; }

        public bool AllowExternalDrop { get; set; }

        public object CreationProperties { get; set; }

        /// <summary>
        /// Kept but never applied; the real control zooms the page.
        /// </summary>
        public double ZoomFactor { get; set; } = 1;

        public Color DefaultBackgroundColor
        {
            get { return textBox.BackColor; }
            set { textBox.BackColor = value; }
        }

        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2(this);
            }
            return Task.FromResult(0);
        }

        public void NavigateToString(string htmlContent)
        {
            CoreWebView2?.Show(htmlContent);
        }

        internal void ShowText(string text)
        {
            textBox.Text = text;
            textBox.Select(0, 0);
        }

        internal void OnNavigationCompleted()
        {
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
