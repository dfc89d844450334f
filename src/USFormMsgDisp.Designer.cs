namespace QuadeNo
{
    partial class USFormMsgDisp
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USFormMsgDisp));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.timerClose = new System.Windows.Forms.Timer(this.components);
            this.timerMove = new System.Windows.Forms.Timer(this.components);
            this.btnUnshown = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.OnDocCompleted);
            // 
            // timerClose
            // 
            this.timerClose.Interval = 30000;
            this.timerClose.Tick += new System.EventHandler(this.OnTimer);
            // 
            // timerMove
            // 
            this.timerMove.Interval = 5;
            this.timerMove.Tick += new System.EventHandler(this.OnTimerMove);
            // 
            // btnUnshown
            // 
            resources.ApplyResources(this.btnUnshown, "btnUnshown");
            this.btnUnshown.Name = "btnUnshown";
            this.btnUnshown.UseVisualStyleBackColor = true;
            this.btnUnshown.Click += new System.EventHandler(this.btnUnshown_Click);
            // 
            // USFormMsgDisp
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnUnshown);
            this.Controls.Add(this.webBrowser1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "USFormMsgDisp";
            this.Load += new System.EventHandler(this.USFormMsgDisp_Load);
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.Resize += new System.EventHandler(this.OnResize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Timer timerClose;
        private System.Windows.Forms.Timer timerMove;
        private System.Windows.Forms.Button btnUnshown;
    }
}
