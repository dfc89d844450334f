/*
 * Animates a tray icon on a worker thread by stepping through an icon array, optionally appending
 * text to its tooltip, and restores the original icon and tooltip when stopped. The thread ends
 * when IndExit sets the internal event or when the caller's event passed to Start is signalled.
 * WaitExit joins the thread and Destroy joins it and closes the internal event, so a stop has to
 * be signalled first or the join blocks while the animation runs.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace QuadeNo
{
    class USAnimateIcons
    {
        protected Thread    thread              = null;
        protected EventWaitHandle evtInternalExitInd    = null;
        /// <summary>
        /// Optional; when null the thread waits on two handles instead of three.
        /// </summary>
        protected EventWaitHandle evtOutExitInd         = null;
        protected NotifyIcon    iconNotifyObj           = null;
        protected Icon[]        iconAnimateArray        = null;
        protected string        strIconText         = "";

        public USAnimateIcons()
        {
            evtOutExitInd = null;
            evtInternalExitInd = new EventWaitHandle(false, EventResetMode.ManualReset);
        }

        public void Start(string threadName, string strIconTipText, EventWaitHandle evt, NotifyIcon notifyIcon, Icon[] iconArray)
        {
            strIconText = strIconTipText;
            iconNotifyObj = notifyIcon;
            iconAnimateArray = iconArray;
            evtOutExitInd = evt;
            evtInternalExitInd.Reset();
            ThreadStart threadStart = new ThreadStart(this.ThreadProc);
            thread = new Thread(threadStart);
            thread.Name = threadName;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Thread.Sleep(2); // to make sure another thread run.
        }
        
        public void IndExit()
        {
            if (evtInternalExitInd != null)
            {
                evtInternalExitInd.Set();
            }
        }
        
        public void WaitExit()
        {
            if (thread != null)
            {
                if (thread.ThreadState != ThreadState.Stopped)
                {
                    thread.Join();
                }
                thread = null;
            }
        }
        
        public void Destroy()
        {
            WaitExit();
            evtInternalExitInd?.Close();
            evtInternalExitInd = null;
        }
        
        protected void ThreadProc()
        {
            // Wait slots: 0 is the internal exit, 1 this local event, 2 the caller's exit event
            // when one was given.
            EventWaitHandle eHandle = new EventWaitHandle(false, EventResetMode.ManualReset);
            int nWaitCnt = 3;
            if (evtOutExitInd == null) {
                nWaitCnt = 2;
            }
            WaitHandle[] waitArray = new WaitHandle[nWaitCnt];
            waitArray[0] = evtInternalExitInd;
            waitArray[1] = eHandle;
            if (nWaitCnt > 2) {
                waitArray[2] = evtOutExitInd;
            }
            int    dwRet = 0;
            bool    bExit = false;
            int    nIndex = 0;
            // The original icon and tooltip are saved here and put back when the loop ends.
            Icon    iconBackup = iconNotifyObj.Icon;
            string    strTip = iconNotifyObj.Text;

            //set icon tip
            if (string.IsNullOrEmpty(strIconText) == false) {
                iconNotifyObj.Text = strTip + " - " + strIconText;
            }
            //timer cycle
            while (bExit == false)
            {
                try
                {
                    // The timeout spreads one second across the frames: with 4 icons each lasts
                    // 1000 / 4 = 250 ms, so a full cycle takes about a second. An exception ends
                    // the animation.
                    dwRet = WaitHandle.WaitAny(waitArray, (1000 / iconAnimateArray.Length) ,false);
                }
                catch (System.Exception)
                {
                    bExit = true;
                    break;
                }
                // Only a timeout advances the frame, wrapping to index 0 after the last icon.
                if (dwRet == WaitHandle.WaitTimeout)
                {
                    iconNotifyObj.Icon = iconAnimateArray[nIndex];
                    nIndex++;
                    if (nIndex >= iconAnimateArray.Length) {
                        nIndex = 0;
                    }
                }
                else if (dwRet == 0) //only Exit command
                {
                    bExit = true;
                }
                else if (dwRet == 2)
                {
                    //others Exit command
                    bExit = true;
                }
            }
            //set icon tip
            if (string.IsNullOrEmpty(strIconText) == false) {
                // Restored only when it was changed above.
                iconNotifyObj.Text = strTip;
            }
            //resume icon
            iconNotifyObj.Icon = iconBackup;
            eHandle.Close();
        }
    }
}
