using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace QuadeNo
{
    partial class USFormMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(USFormMain));
            this.contextMenu_NotifyIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenuItem_UpdateCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Setting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_About = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.timerDataUpdate = new System.Windows.Forms.Timer(this.components);
            this.contextMenu_NotifyIcon.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu_NotifyIcon
            // 
            this.contextMenu_NotifyIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_About,
            this.toolStripMenuItem2,
            this.MenuItem_UpdateCheck,
            this.MenuItem_Setting,
            this.toolStripMenuItem1,
            this.MenuItem_Exit});
            this.contextMenu_NotifyIcon.Name = "contextMenu_NotifyIcon";
            resources.ApplyResources(this.contextMenu_NotifyIcon, "contextMenu_NotifyIcon");
            // 
            // MenuItem_UpdateCheck
            // 
            this.MenuItem_UpdateCheck.Name = "MenuItem_UpdateCheck";
            resources.ApplyResources(this.MenuItem_UpdateCheck, "MenuItem_UpdateCheck");
            this.MenuItem_UpdateCheck.Click += new System.EventHandler(this.OnMenuItem_UpdateCheck);
            // 
            // MenuItem_Setting
            // 
            this.MenuItem_Setting.Name = "MenuItem_Setting";
            resources.ApplyResources(this.MenuItem_Setting, "MenuItem_Setting");
            this.MenuItem_Setting.Click += new System.EventHandler(this.OnMenuItem_Setting);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // MenuItem_About
            // 
            this.MenuItem_About.Name = "MenuItem_About";
            resources.ApplyResources(this.MenuItem_About, "MenuItem_About");
            this.MenuItem_About.Click += new System.EventHandler(this.OnMenuItem_About);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // MenuItem_Exit
            // 
            this.MenuItem_Exit.Name = "MenuItem_Exit";
            resources.ApplyResources(this.MenuItem_Exit, "MenuItem_Exit");
            this.MenuItem_Exit.Click += new System.EventHandler(this.OnMenuItem_Exit);
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.contextMenu_NotifyIcon;
            this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.OnBalloonTipClicked);
            this.notifyIcon.BalloonTipClosed += new System.EventHandler(this.OnBalloonTipClosed);
            // 
            // timerDataUpdate
            // 
            this.timerDataUpdate.Interval = 60000;
            this.timerDataUpdate.Tick += new System.EventHandler(this.OnTimerDataUpdate);
            // 
            // USFormMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "USFormMain";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.LocationChanged += new System.EventHandler(this.USFormMain_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.OnFormSizeChanged);
            this.VisibleChanged += new System.EventHandler(this.USFormMain_VisibleChanged);
            this.contextMenu_NotifyIcon.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private ContextMenuStrip    contextMenu_NotifyIcon;
        private ToolStripMenuItem MenuItem_UpdateCheck;
        private ToolStripMenuItem MenuItem_Setting;
        private NotifyIcon      notifyIcon;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem MenuItem_Exit;
        private ToolStripMenuItem MenuItem_About;
        private ToolStripSeparator toolStripMenuItem2;
        private Timer timerDataUpdate;
    }
}
