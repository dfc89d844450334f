/*
 * Pop-up notice that renders one service-data item as HTML in a WebBrowser, slides it up from the
 * bottom-right of the primary screen's working area, and closes it after a delay. ServiceData must
 * be set before Load, because Load builds the page from it. Load parks the window off-screen,
 * fills an HTML template and sets it as the document. The slide starts once both Shown and
 * DocumentCompleted have fired, in either order. DialogResult becomes Yes when the button is
 * clicked and Cancel when the close timer expires.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QuadeNo;

namespace QuadeNo
{
    /// <summary>
    /// メッセージの表示ウインドウ
    /// </summary>
    public partial class USFormMsgDisp : Form
    {
        /// <summary>
        /// Null until ServiceData is set, and CreateDisplayPage dereferences it without a check.
        /// </summary>
        USDataResponseUpdateRequest.USServiceData usServiceData = null;
        /// <summary>
        /// Pixels the window has risen so far; it grows by 3 per tick and is capped at Height.
        /// </summary>
        int nMaxMoveTimes = 0;
        /// <summary>
        /// Together with bLoadCompleted, this lets whichever of Shown and DocumentCompleted comes
        /// second start timerMove.
        /// </summary>
        bool bFormShown = false;
        bool bLoadCompleted = false;

        /// <summary>
        /// メッセージの表示ウインドウ
        /// </summary>
        public USFormMsgDisp()
        {
            InitializeComponent();
            this.Text = USDataConst.strMessageDispTitle;

        }
        /// <summary>
        /// メッセージデータ項目
        /// </summary>
        public USDataResponseUpdateRequest.USServiceData ServiceData
        {
            get { return usServiceData; }
            set { usServiceData = value; }
        }
        /// <summary>
        ///  デフォルトの表示用テンプレートを獲得する
        /// </summary>
        /// <returns></returns>
        private string GetDefaultTemplate()
        {
            return Properties.Resources.IDS_DEFAULT_MSG_SHOW_TEMPLATE;
        }

        /// <summary>
        /// 指定の表示用テンプレートを獲得する
        /// </summary>
        /// <param name="strUrl"></param>
        /// <returns></returns>
        private string GetSpecifiedTemplate(string strUrl)
        {
            // LoadAndDisplayPage falls back to the built-in template when this returns null or
            // empty.
            return USCommDownload.GetTextData(strUrl, "");
        }

        /// <summary>
        /// 表示用のページを作成
        /// </summary>
        /// <param name="strPageTemplate"></param>
        /// <returns></returns>
        private string CreateDisplayPage(string strPageTemplate)
        {
            // Picture placeholders are resolved first, then the level image, level text, title and
            // description from usServiceData.
            USHtmlTemplateMng htmlTmp = new USHtmlTemplateMng();
            htmlTmp.Template = strPageTemplate;

            // $$$<<xxx>>$$$ 型の登録画像データを登録
            htmlTmp.ReplaceAllTemplatePics();

            // $$$<<levelimg>>$$$をレベルイメージファイル名に置き換える
            htmlTmp.ReplaceKeyword("$$$levelimg$$$", htmlTmp.GetLevelPicPathFile(usServiceData.Level));

            // $$$<<leveltext>>$$$をレベルテキストに置き換える
            htmlTmp.ReplaceKeyword("$$$leveltext$$$", USHtmlTemplateMng.GetMsgLevelText(usServiceData.Level));

            // $$$<<title>>$$$をタイトルに置き換える
            htmlTmp.ReplaceKeyword("$$$title$$$", usServiceData.Title);

            // $$$<<description>>$$$を説明文に置き換える
            htmlTmp.ReplaceKeyword("$$$description$$$", usServiceData.description.DescriptionText);

            return htmlTmp.Template;
        }

        /// <summary>
        /// ページを表示する
        /// </summary>
        /// <param name="strPageContent"></param>
        private void DisplayPage(string strPageContent)
        {
            // Setting DocumentText loads asynchronously; OnDocCompleted runs when loading
            // finishes.
            this.webBrowser1.DocumentText = strPageContent;
        }
        private void LoadAndDisplayPage()
        {
            // ページのテンプレートを獲得する
            string strPageTemplate = "";
            if (!string.IsNullOrEmpty(usServiceData.htmlpage.Url))
            {
                // 指定があった場合、指定のフォーマットを獲得する
                // 原因不明の不正ファイルのために、falseを返すことがあるので場合分けする
                strPageTemplate = GetSpecifiedTemplate(usServiceData.htmlpage.Url);
            }
            // Covers both an absent URL and a download that yields nothing; either way, the
            // resource template is used.
            if (string.IsNullOrEmpty(strPageTemplate))
            {
                strPageTemplate = GetDefaultTemplate();
            }
            // 表示用のページを作成する
            string strPage = CreateDisplayPage(strPageTemplate);

            // ブラウザに表示する
            DisplayPage(strPage);

        }
        //-------------------------------------------------------------------
        // Win32 event process
        private void OnTimer(object sender, EventArgs e)
        {
            timerClose.Enabled = false;
            // Cancel marks a timeout, as opposed to Yes from the button.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void USFormMsgDisp_Load(object sender, EventArgs e)
        {
            // Keeps the window out of sight while the page loads; OnTimerMove later gives it its
            // real position.
            Location = new Point(-10000, -10000);
            // Lays out the button and the browser once before any Resize event has run.
            OnResize(null, EventArgs.Empty);

            LoadAndDisplayPage();
        }
        private void OnFormShown(Object sender, EventArgs e)
        {
            bFormShown = true;
            if (bFormShown && bLoadCompleted)
            {
                timerMove.Enabled = true;
            }

            this.BringToFront();
            // Keeps the notice above other windows while it slides and waits.
            TopMost = true;
        }
        private void OnDocCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            bLoadCompleted = true;
            if (bFormShown && bLoadCompleted)
            {
                timerMove.Enabled = true;
            }

            try
            {
            // Any failure reading the title is ignored, and the title set in the constructor
            // remains.
            this.Text = webBrowser1.DocumentTitle;
            } 
            catch
            {

            }
        }

        private void OnTimerMove(object sender, EventArgs e)
        {
            // X aligns the window's right edge with the working area; Y starts at the working-area
            // bottom. For example, with a bottom of 1040 and Height 200, one tick puts the top at
            // 1037, and after 67 ticks (201 capped to 200) the top rests at 840, fully visible.
            Point ptWorkArea = new Point(Screen.PrimaryScreen.WorkingArea.Right - this.Width, Screen.PrimaryScreen.WorkingArea.Bottom);
            this.PointToScreen(ptWorkArea);
            nMaxMoveTimes += 3;
            if (nMaxMoveTimes > this.Height)
                nMaxMoveTimes = this.Height;
            Location = new Point(ptWorkArea.X, ptWorkArea.Y - nMaxMoveTimes);
            if (nMaxMoveTimes >= this.Height)
            {
                timerMove.Enabled = false;
                // Replaces the designer's 30000 ms interval, and the countdown starts only after
                // the slide has finished.
                timerClose.Interval = USDataConst.nMsgBoxTipSeconds * 1000;
                timerClose.Enabled = true;
            }
        }

        /// <summary>
        /// Centres the button horizontally, 5 px above the bottom, and fills the rest with the
        /// browser, leaving a 5 px gap. For example, a 300x250 client with a 75x23 button gives
        /// Left 112, Top 222 and a browser height of 217.
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            if (btnUnshown != null)
            {
                int bottom = this.ClientRectangle.Height;

                btnUnshown.Left = this.ClientRectangle.Left + (this.ClientRectangle.Width - btnUnshown.Width) / 2;
                btnUnshown.Top = bottom - (btnUnshown.Height + 5);

                bottom = btnUnshown.Top - this.ClientRectangle.Top - 5;
                if (webBrowser1 != null)
                {
                    webBrowser1.Top = this.ClientRectangle.Top;
                    webBrowser1.Left = this.ClientRectangle.Left;
                    webBrowser1.Width = this.ClientRectangle.Width;
                    webBrowser1.Height = bottom - webBrowser1.Top;
                }
            }
        }

        private void btnUnshown_Click(object sender, EventArgs e)
        {
            // Both timers are stopped so that no tick runs against the closing form.
            timerMove.Enabled = false;
            timerClose.Enabled = false;
            DialogResult = DialogResult.Yes;
            Close();
        }
    }
}
