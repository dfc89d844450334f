/*
 * Runs a form that stays hidden and serves only as the host of the tray icon, its context menu and
 * the shutdown and download-finished flows. The constructor moves the form off-screen and hides
 * it, and the load, size, location and visibility handlers keep it hidden. Menu handlers open the
 * setting and about dialogs, set USActionManager.ForceStart, or try to exit. Exit goes ahead only
 * while neither message check nor data update is running, and a flag keeps the shutdown sequence
 * to one run. OnDownloadFinish shows a balloon and waits on an event that the balloon closed and
 * clicked handlers set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace QuadeNo
{
    public partial class USFormMain : Form
    {
        #region member_variable
        public delegate void DelegateOnReceiveExitEvent();
        /// <summary>
        /// Bound in the constructor to the private OnReceiveExitEvent, so code outside the form can
        /// call it.
        /// </summary>
        public DelegateOnReceiveExitEvent   onReceiveExitEvent;

        public delegate void DelegateOnDownloadFinish(string strProductInfo);
        /// <summary>
        /// Bound in the constructor to the private OnDownloadFinish.
        /// </summary>
        public DelegateOnDownloadFinish onDownloadFinish;

        /// <summary>
        /// Becomes true once shutdown starts; OnClosing cancels closing while it is false, and
        /// OnReceiveExitEvent uses it so a second call does nothing.
        /// </summary>
        private bool bHadReceiveExitEvent = false;

        /// <summary>
        /// Copied into USActionManager.ForceStart when the form is first shown.
        /// </summary>
        private bool bCheckAtOnce = false;
        public bool CheckAtOnce
        {
            get
            {
                return  
                    bCheckAtOnce;
            }
            set
            {
                bCheckAtOnce = value;
            }
        }
        
        public NotifyIcon NotifyIconObj
        {
            get { return notifyIcon; }
        }

        /// <summary>
        /// Manual-reset event: reset before a balloon is shown, set when it is closed or clicked,
        /// and waited on by OnDownloadFinish.
        /// </summary>
        protected EventWaitHandle evtHandleBalloonClose = null;
        #endregion member_variable
        
        #region functions
        
        public USFormMain()
        {
            this.Visible = false;
            InitializeComponent();

            // Off-screen placement keeps the window from flashing into view before it is hidden.
            this.Left = -1000;
            this.Top = -1000;

            notifyIcon.Text = this.Text;
            notifyIcon.Icon = this.Icon;
            notifyIcon.Visible = false;

            onReceiveExitEvent = new DelegateOnReceiveExitEvent(OnReceiveExitEvent);
            onDownloadFinish = new DelegateOnDownloadFinish(OnDownloadFinish);

            // Created unsignaled; it stays signaled after Set until Reset is called.
            evtHandleBalloonClose = new EventWaitHandle(false, EventResetMode.ManualReset);

            timerDataUpdate.Enabled = false;
        }
        
        #endregion functions

        #region notifications
        private void OnFormSizeChanged(object sender, EventArgs e)
        {
            this.Visible = false;
            notifyIcon.Visible = true;
        }

        /// <summary>
        /// Every close attempt goes through the exit check, and closing is cancelled unless the
        /// shutdown sequence has begun, so a busy check or update keeps the form alive.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            OnMenuItem_Exit(null, EventArgs.Empty);
            e.Cancel = !bHadReceiveExitEvent;
            base.OnClosing(e);
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            notifyIcon.Visible = true;
            this.Visible = false;
        }

        private void OnMenuItem_UpdateCheck(object sender, EventArgs e)
        {
            USActionManager.ForceStart = true;
        }

        private void OnMenuItem_Setting(object sender, EventArgs e)
        {
            USFormSetting formSetting = new USFormSetting();
            formSetting.SettingMsg = USActionManager.usDataSettingMessage.Clone();
            formSetting.SettingUpdate = USActionManager.usDataSettingUpdate.Clone();

            formSetting.ShowDialog();

            if (formSetting.IsSettingApplied == true)
            {
                // Settings are replaced and saved to the registry only when the dialog applied
                // them and they differ from the current ones.
                if ((USActionManager.usDataSettingMessage != formSetting.SettingMsg) || (USActionManager.usDataSettingUpdate != formSetting.SettingUpdate))
                {
                    USActionManager.usDataSettingMessage    = formSetting.SettingMsg;
                    USActionManager.usDataSettingUpdate     = formSetting.SettingUpdate;
                    USBaseRegistryOperator.SaveSettingInfo(USActionManager.usDataSettingMessage, USActionManager.usDataSettingUpdate);
                }
            }

            formSetting.Dispose();

        }

        private void OnMenuItem_Exit(object sender, EventArgs e)
        {
            // Exit is ignored while either background process is running.
            if (USActionManager.IsMessageCheckStarted() == false && USActionManager.IsDataUpdateStarted() == false)
            {
                OnReceiveExitEvent();
            }
        }

        private void OnMenuItem_About(object sender, EventArgs e)
        {
            USFormAboutBox formAboutBox = new USFormAboutBox();

            formAboutBox.ShowDialog();
        }

        private void OnTimerDataUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order: stop the timer and forced check, signal exit, wait for it, tell other processes,
        /// then hide the icon and close.
        /// </summary>
        private void OnReceiveExitEvent()
        {
            if (bHadReceiveExitEvent == false)
            {
                bHadReceiveExitEvent = true;

                timerDataUpdate.Enabled = false;
                USActionManager.ForceStart = false;
                USActionManager.IndExit();

                USActionManager.WaitExit();
                USActionManager.SendExitFinishMessageToOtherProcesses();

                notifyIcon.Visible = false;

                Close();
                Dispose();
                Application.Exit();
            }

        }

        private void OnDownloadFinish(string strProductInfo)
        {
            // Reset first so a Set left by an earlier balloon does not end this wait at once.
            evtHandleBalloonClose.Reset();

            bool bNotifyIconVisible = notifyIcon.Visible;
            notifyIcon.Visible = true;

            // The same time is used for display and wait, e.g. nBalloonTipSeconds of 5 gives 5000
            // ms.
            notifyIcon.ShowBalloonTip(USDataConst.nBalloonTipSeconds * 1000, USDataConst.strDownloadFinishTitle, strProductInfo, ToolTipIcon.Info);

            // False means the time ran out with no close or click; hiding the icon removes the tip
            // before the previous visibility is restored.
            bool bResult = evtHandleBalloonClose.WaitOne(USDataConst.nBalloonTipSeconds * 1000, false);
            if (bResult == false)
            {
                notifyIcon.Visible = false;
            }

            notifyIcon.Visible = bNotifyIconVisible;
        }

        private void OnBalloonTipClosed(object sender, EventArgs e)
        {
            evtHandleBalloonClose.Set();
        }

        private void OnBalloonTipClicked(object sender, EventArgs e)
        {
            evtHandleBalloonClose.Set();
        }

        private void OnFormShown(object sender, EventArgs e)
        {
            this.Visible = false;
            USActionManager.StartUpdateCheckProcess();
            Thread.Sleep(5);
            // ForceStart is set only after the update check process has been started.
            USActionManager.ForceStart = CheckAtOnce;
        }

        private void USFormMain_VisibleChanged(object sender, EventArgs e)
        {
            // Any attempt to show the form is turned back at once.
            if (this.Visible == true)
            {
                this.Visible = false;
            }
        }

        private void USFormMain_LocationChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                this.Visible = false;
            }
        }
        #endregion notifications
    }
}
