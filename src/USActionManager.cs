/*
 * Coordinates a running instance of the update service. Startup and uninstall checks probe named
 * system events to find other instances, a monitor thread turns an external exit signal into a
 * call on the main form, and a scheduler thread wakes about once a minute to run the data-update
 * and message checks through two USActionDataUpdate workers. All state is static and shared
 * between the UI, monitor and scheduler threads. The monitor only waits if a startup check has set
 * evtHandleExit first, and the scheduler only includes the internal stop event if the monitor
 * thread has already created it.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace QuadeNo
{
    class USActionManager
    {
        /// <summary>
        /// Process exit codes; the numeric values come from USDataConst.
        /// </summary>
        public enum ResultCode
        {
            Normal = USDataConst.nReturnVal_ExitNormal,
            RegularStartupNg = USDataConst.nReturnVal_RunAlreadyErr,
        }

        /// <summary>
        /// Handed to each worker when it starts, so each worker gets the value current at its own
        /// start.
        /// </summary>
        protected static USFormMain usFormMain = null;

        /// <summary>
        /// Filled by LoadSettings and read by IsCanStartDataUpdate and IsCanStartMessageCheck on
        /// the scheduler thread.
        /// </summary>
        public static USDataSettingUpdate   usDataSettingUpdate = new USDataSettingUpdate();
        public static USDataSettingMessage  usDataSettingMessage = new USDataSettingMessage();

        /// <summary>
        /// Holds the named exit event: overwritten by each existence probe (with null, or with the
        /// uninstall event's handle) and replaced by CreateProcessExitEvent during Init.
        /// </summary>
        protected static EventWaitHandle evtHandleExit = null;
        /// <summary>
        /// Unnamed event created by the monitor thread and set by WaitExit; the monitor and the
        /// scheduler loop both treat it as an in-process stop request.
        /// </summary>
        protected static EventWaitHandle evtHandleInternalExit = null;
        /// <summary>
        /// Keeps a reference to the named uninstall event created by UninstallCheck while this
        /// process runs, so other instances' IsUninstallProcessExist can open it.
        /// </summary>
        protected static EventWaitHandle evtHandleUninstall = null;

        /// <summary>
        /// Separate workers for data updates and message checks; the scheduler loop starts and
        /// joins each one in turn.
        /// </summary>
        protected static USActionDataUpdate usActionDataUpdate = new USActionDataUpdate();
        protected static USActionDataUpdate usActionMessageCheck = new USActionDataUpdate();

        /// <summary>
        /// Auto-reset event created by StartUpdateCheckProcess; until then ForceStart reads false
        /// and ignores writes.
        /// </summary>
        protected static EventWaitHandle evtHandleForceStart = null;

        /// <summary>
        /// When true, a forced pass that finds no data in either worker shows a message box; the
        /// scheduler sets it back to true after each forced pass, so setting it false suppresses
        /// only the next one.
        /// </summary>
        public static bool NotifyNoUpdate
        {
            get { return bNotifyNoUpdate; }
            set { bNotifyNoUpdate = value; }
        }
        protected static bool bNotifyNoUpdate = true;

        public static USFormMain FormMain
        {
            get
            {
                return usFormMain;
            }
            set
            {
                usFormMain = value;
            }
        }

        /// <summary>
        /// Reading polls the auto-reset event with a zero timeout, which also consumes the signal,
        /// so each Set yields a single true reading.
        /// </summary>
        public static bool ForceStart
        {
            get
            {
                if (evtHandleForceStart != null)
                {
                    return evtHandleForceStart.WaitOne(0, false);
                }
                else
                {
                    return false;
                }
            }

            set
            {
                if (evtHandleForceStart != null)
                {
                    if (value == true)
                    {
                        evtHandleForceStart.Set();
                    }
                    else
                    {
                        evtHandleForceStart.Reset();
                    }
                }
            }
        }

        public USActionManager()
        {

        }

        /// <summary>
        /// Returns false if another uninstall is running or products are still registered;
        /// otherwise it asks any running instance to exit, waits for it, then removes the service
        /// info and all registry keys.
        /// </summary>
        public static bool UninstallCheck()
        {
            USBaseLog.TraceFuncEnter("UninstallCheck()");

            if (IsUninstallProcessExist())
            {
                USBaseLog.TraceFuncExit("UninstallCheck()={0}:{1}", false, "IsUninstallProcessExist()=True");
                return false;
            }

            // Created before the product check, so it stays in place even when false is returned
            // because products exist, and later normal startups see an uninstall in progress.
            CreateProcessUninstallEvent();

            bool    bExist = USBaseRegistryOperator.HaveProducts();
            if (bExist == true)
            {
                USBaseLog.TraceFuncExit("UninstallCheck()={0}:{1}", false, "USBaseRegistryOperator.HaveProducts()=True");
                return false;
            }
            if (IsAnotherProcessExist() == true)
            {
                SendExitMessageToOtherProcesses();
            }
            // Runs only after any other instance has signalled its finish or the 120-second wait
            // in SendExitMessageToOtherProcesses has passed.
            USCommPerform.DoInfoRemove();
            USBaseRegistryOperator.RemoveAllKeyItems();
            USBaseLog.TraceFuncExit("UninstallCheck()={0}", true);
            return true;
        }

        /// <summary>
        /// Both probes write evtHandleExit, so afterwards it holds the uninstall event if that
        /// exists, otherwise the other instance's exit event or null.
        /// </summary>
        public static bool OtherProcessExistCheck()
        {
            USBaseLog.TraceFuncEnter("OtherProcessExistCheck()");

            if (IsUninstallProcessExist())
            {
                USBaseLog.TraceFuncExit("OtherProcessExistCheck()={0}:{1}", true, "IsUninstallProcessExist()=True");
                return true;
            }

            if (IsAnotherProcessExist() == true)
            {
                USBaseLog.TraceFuncExit("OtherProcessExistCheck()={0}:{1}", true, "IsAnotherProcessExist()=True");
                return true;
            }
            USBaseLog.TraceFuncExit("OtherProcessExistCheck()={0}", false);
            return false;
        }

        /// <summary>
        /// Init runs only when no other instance or uninstall is found; Init then creates this
        /// instance's own named exit event.
        /// </summary>
        public static bool NormalStartupCheck()
        {
            USBaseLog.TraceFuncEnter("NormalStartupCheck()");

            if (OtherProcessExistCheck())
            {
                USBaseLog.TraceFuncExit("NormalStartupCheck()={0}:{1}", false, "OtherProcessExistCheck()=True");
                return false;
            }

            Init();

            USBaseLog.TraceFuncExit("NormalStartupCheck()={0}", true);
            return true;
        }
        
        /// <summary>
        /// The form travels as the thread argument and later receives onReceiveExitEvent through
        /// Invoke.
        /// </summary>
        public static void StartExitEventMonitor(USFormMain usMainForm)
        {
            USBaseLog.TraceFuncEnter("StartExitEventMonitor()");

            ParameterizedThreadStart threadDelegate = new ParameterizedThreadStart(ThreadProc);
            Thread  thread = new Thread(threadDelegate);
            thread.Name = "ExitEventMonitor";
            thread.Start(usMainForm);
            Thread.Sleep(2); // to make sure another thread run.

            USBaseLog.TraceFuncExit("StartExitEventMonitor()");
        }
        
        protected static void ThreadProc(Object o)
        {
            USBaseLog.TraceFuncEnter("StartExitEventMonitor:ThreadProc()");

            // Created on this thread; WaitExit and the scheduler loop use it only once it is
            // non-null.
            evtHandleInternalExit = new EventWaitHandle(false, EventResetMode.ManualReset);
            USBaseLog.WriteDataBase(DateTime.Now, USBaseLog.LogLevel.TraceVar, "evtHandleExit = {0}", evtHandleExit == null ? "null" : "not null");
            // With no exit event to watch, the thread ends at once and never calls back the form.
            if (evtHandleExit != null)
            {
                // wait exit event
                WaitHandle[]   waitArray = new WaitHandle[2];
                waitArray[0] = evtHandleInternalExit;
                waitArray[1] = evtHandleExit;
                int        nEvent = 0;
                try
                {
                    // Blocks with no timeout; an exception leaves nEvent at 0, which is handled as
                    // an internal stop and skips the form callback.
                    nEvent = WaitHandle.WaitAny(waitArray);
                }
                catch (Exception)
                {

                }
                
                if (nEvent == 1)
                {
                    USBaseLog.WriteDataBase(DateTime.Now, USBaseLog.LogLevel.TraceInfo, "Receive Exit Event");
                    // If the internal stop is also set, it wins, so the form callback runs only
                    // for an exit requested from outside while no in-process shutdown is pending.
                    if (evtHandleInternalExit.WaitOne(1, false) == true) {
                        nEvent = 0;
                    }
                }

                if (nEvent == 1)
                {
                    USFormMain  usMainForm = o as USFormMain;
                    // Invoke runs the handler on the form's UI thread and blocks this thread until
                    // it returns.
                    usMainForm.Invoke(usMainForm.onReceiveExitEvent);
                }
            }

            USBaseLog.TraceFuncExit("StartExitEventMonitor:ThreadProc()");
        }

        /// <summary>
        /// Configures the data-update worker from the registry test-mode setting and the current
        /// form, then starts it; Start also resets its count to 0.
        /// </summary>
        public static void StartDataUpdate()
        {
            USBaseLog.TraceFuncEnter("StartDataUpdate()");

            usActionDataUpdate.PerformType = USCommPerform.PerformType.UpdateCheck;
            usActionDataUpdate.TestMode = USBaseRegistryOperator.GetUpdateTestModeSetting();
            usActionDataUpdate.FormMain = usFormMain;
            usActionDataUpdate.Start("DataUpdate");

            USBaseLog.TraceFuncExit("StartDataUpdate()");
        }
        
        public static void StartMessageCheck()
        {
            USBaseLog.TraceFuncEnter("StartMessageCheck()");

            usActionMessageCheck.PerformType = USCommPerform.PerformType.MessageCheck;
            usActionMessageCheck.TestMode = USBaseRegistryOperator.GetMessageTestModeSetting();
            usActionMessageCheck.FormMain = usFormMain;
            usActionMessageCheck.Start("MessageCheck");

            USBaseLog.TraceFuncExit("StartMessageCheck()");
        }

        public static bool IsDataUpdateStarted()
        {
            USBaseLog.TraceFuncEnter("IsDataUpdateStarted()");

            bool bResult = usActionDataUpdate.IsStarted();

            USBaseLog.TraceFuncExit("IsDataUpdateStarted()={0}", bResult);
            return bResult;
        }
        
        public static bool IsMessageCheckStarted()
        {
            USBaseLog.TraceFuncEnter("IsMessageCheckStarted()");

            bool bResult = usActionMessageCheck.IsStarted();

            USBaseLog.TraceFuncExit("IsMessageCheckStarted()={0}", bResult);
            return bResult;
        }
        
        /// <summary>
        /// Signals each worker's own exit event without waiting; WaitExit does the joining.
        /// </summary>
        public static void IndExit()
        {
            USBaseLog.TraceFuncEnter("IndExit()");

            usActionDataUpdate.IndExit();
            usActionMessageCheck.IndExit();

            USBaseLog.TraceFuncExit("IndExit()");
        }

        /// <summary>
        /// Setting the internal stop ends the exit monitor and stops the scheduler loop at its next
        /// check; the joins then wait for each worker, which is told to stop only by IndExit.
        /// </summary>
        public static void WaitExit()
        {
            USBaseLog.TraceFuncEnter("WaitExit()");

            if (evtHandleInternalExit != null)
            {
                evtHandleInternalExit.Set();
            }
            usActionDataUpdate.WaitExit();
            usActionMessageCheck.WaitExit();

            USBaseLog.TraceFuncExit("WaitExit()");
        }

        /// <summary>
        /// Joins both workers and, if asked, reports the combined outcome: -1 takes precedence over
        /// -2, and the no-data box appears only when both counts are 0. For example, counts of -2
        /// and 5 log an error, and 0 and -1 log a notification.
        /// </summary>
        private static void WaitNormalExit(bool bShowNoDataTip)
        {
            USBaseLog.TraceFuncEnter("WaitNormalExit()");

            usActionDataUpdate.WaitExit();
            usActionMessageCheck.WaitExit();
            
            if (bShowNoDataTip == true)
            {
                if (usActionDataUpdate.ProcessedCnt == -1 || usActionMessageCheck.ProcessedCnt == -1)
                {
                    USBaseLog.TraceTip("Check End : Received the notification");
                }
                else if (usActionDataUpdate.ProcessedCnt == -2 || usActionMessageCheck.ProcessedCnt == -2)
                {
                    USBaseLog.TraceTip("Check End : Error occurred");
                }
                else if (usActionDataUpdate.ProcessedCnt == 0 && usActionMessageCheck.ProcessedCnt == 0)
                {
                    USBaseLog.TraceTip("Check End : No update data");
                    MessageBox.Show(Properties.Resources.IDS_CHECK_NO_DATA, Properties.Resources.IDS_CHECK_DLG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    USBaseLog.TraceTip("Check End : Update data exists");
                }
            }

            USBaseLog.TraceFuncExit("WaitNormalExit()");
        }

        /// <summary>
        /// Non-blocking poll of both stop events. An exception, such as waiting on a handle already
        /// closed by SendExitFinishMessageToOtherProcesses, counts as a stop so the scheduler loop
        /// ends.
        /// </summary>
        protected static bool IsReceivedExitEvent()
        {
            try
            {
                if (evtHandleInternalExit != null)
                {
                    if (evtHandleInternalExit.WaitOne(0, false))
                    {
                        return true;
                    }
                }
                if (evtHandleExit != null)
                {
                    if (evtHandleExit.WaitOne(0, false))
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// A forced start always allows the run. Otherwise ActionMode must differ from
        /// USACTION_MODE_IND_INSTALL, the day must match and the hour and minute must equal
        /// CheckTime. Monday to Saturday compare CheckDay with the DayOfWeek numbers, while Sunday
        /// compares it with USDAY_SUNDAY. Example: CheckDay Wednesday and CheckTime 09:30 match a
        /// Wednesday at 09:30:45 but not at 09:31:00.
        /// </summary>
        public static bool IsCanStartDataUpdate(bool bForceStart, DateTime dt)
        {
            bool    bResult = false;
            if (bForceStart == true)
            {
                bResult = true;
            }
            else
            {
                if (usDataSettingUpdate.ActionMode != (int)USDataSettingUpdate.USActionModeIdCheck.USACTION_MODE_IND_INSTALL)
                {
                    if ((usDataSettingUpdate.CheckDay == (int)USDataSettingUpdate.USDayIdCheck.USDAY_EVERYDAY) ||
                        (usDataSettingUpdate.CheckDay == (int)DayOfWeek.Monday && dt.DayOfWeek == DayOfWeek.Monday) ||
                        (usDataSettingUpdate.CheckDay == (int)DayOfWeek.Tuesday && dt.DayOfWeek == DayOfWeek.Tuesday) ||
                        (usDataSettingUpdate.CheckDay == (int)DayOfWeek.Wednesday && dt.DayOfWeek == DayOfWeek.Wednesday) ||
                        (usDataSettingUpdate.CheckDay == (int)DayOfWeek.Thursday && dt.DayOfWeek == DayOfWeek.Thursday) ||
                        (usDataSettingUpdate.CheckDay == (int)DayOfWeek.Friday && dt.DayOfWeek == DayOfWeek.Friday) ||
                        (usDataSettingUpdate.CheckDay == (int)DayOfWeek.Saturday && dt.DayOfWeek == DayOfWeek.Saturday) ||
                        (usDataSettingUpdate.CheckDay == (int)USDataSettingUpdate.USDayIdCheck.USDAY_SUNDAY && dt.DayOfWeek == DayOfWeek.Sunday))
                    {
                        if (dt.Hour == usDataSettingUpdate.CheckTime.Hour && dt.Minute == usDataSettingUpdate.CheckTime.Minute)
                        {
                            bResult = true;
                        }
                    }
                }
            }
            return  bResult;
        }
        
        /// <summary>
        /// Same exact hour-and-minute match as the update check, with no day condition;
        /// DISP_MODE_NOT_DISP disables it unless forced.
        /// </summary>
        public static bool IsCanStartMessageCheck(bool bForceStart, DateTime dt)
        {
            bool    bResult = false;
            if (bForceStart == true)
            {
                bResult = true;
            }
            else
            {
                if (usDataSettingMessage.DispMode != USDataSettingMessage.DISP_MODE_NOT_DISP)
                {
                    if (dt.Hour == usDataSettingMessage.DispTime.Hour && dt.Minute == usDataSettingMessage.DispTime.Minute)
                    {
                        bResult = true;
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// The force-start event is created before the thread starts so the thread can put it in
        /// its wait set; the thread gets a null argument.
        /// </summary>
        public static void StartUpdateCheckProcess()
        {
            USBaseLog.TraceFuncEnter("StartUpdateCheckProcess()");

            evtHandleForceStart = new EventWaitHandle(false, EventResetMode.AutoReset);

            ParameterizedThreadStart threadDelegate = new ParameterizedThreadStart(ThreadProcCheck);
            Thread  thread = new Thread(threadDelegate);
            thread.Name = "UpdateCheckProcess";
            thread.Start(null);
            Thread.Sleep(2); // to make sure another thread run.

            USBaseLog.TraceFuncExit("StartUpdateCheckProcess()");
        }

        /// <summary>
        /// Each pass takes one timestamp for both checks, runs the data update and then the message
        /// check, each to completion, and then sleeps until just past the next minute or until a
        /// stop or force-start event arrives. Because the schedule needs an exact hour-and-minute
        /// match, waking once per minute gives each scheduled time one chance to fire.
        /// </summary>
        protected static void ThreadProcCheck(Object o)
        {
            USBaseLog.TraceFuncEnter("StartUpdateCheckProcess:ThreadProcCheck()");

            bool            bStarting = false;

            // exit event
            EventWaitHandle eHandle = new EventWaitHandle(false, EventResetMode.ManualReset, null);

            // The four slots are filled in order only with handles that exist; nWaitCnt counts
            // them, so indices from WaitAny are checked against nWaitCnt rather than tied to a
            // fixed position.
            WaitHandle[] waitArray = new WaitHandle[4];
            int nWaitCnt = 0;
            if (evtHandleInternalExit != null)
            {
                waitArray[nWaitCnt] = evtHandleInternalExit;
                nWaitCnt++;
            }
            if (evtHandleExit != null)
            {
                waitArray[nWaitCnt] = evtHandleExit;
                nWaitCnt++;
            }
            if (eHandle != null)
            {
                waitArray[nWaitCnt] = eHandle;
                nWaitCnt++;
            }
            if (evtHandleForceStart != null)
            {
                waitArray[nWaitCnt] = evtHandleForceStart;
                nWaitCnt++;
            }

            while (IsReceivedExitEvent() == false)
            {
                // Runs on every pass, before either check can start.
                USBaseRegistryOperator.InitMachineId();

                bool            bCheckChange = false;
                DateTime        dtNow = DateTime.Now;

                // check ForceStart
                bool            bForceStart = ForceStart;

                // check update
                bStarting = USActionManager.IsCanStartDataUpdate(bForceStart, dtNow);
                // The ForceStart read above consumed the request, so it applies to this pass only.
                if (bStarting == true)
                {
                    // A run already in progress is not restarted, but the loop still waits for it
                    // below.
                    if (IsDataUpdateStarted() == false)
                    {
                        StartDataUpdate();
                    }
                    bCheckChange = true;

                    // wait exit update process.
                    usActionDataUpdate.WaitExit();
                    // The worker has been joined by now, so ProcessedCnt holds this run's final
                    // value.
                    if (usActionDataUpdate.ProcessedCnt == -1)
                    {
                        USBaseLog.TraceTip("Update End : Received the notification");
                    }
                    else if (usActionDataUpdate.ProcessedCnt == -2)
                    {
                        USBaseLog.TraceTip("Update End : Error occurred");
                    }
                    else if (usActionDataUpdate.ProcessedCnt == 0)
                    {
                        USBaseLog.TraceTip("Update End : No update data");
                    }
                    else
                    {
                        USBaseLog.TraceTip("Update End : Update data exists");
                    }

                    // A stop that arrived during the run ends the thread before the message check.
                    if (IsReceivedExitEvent())
                    {
                        USBaseLog.TraceFuncExit("StartUpdateCheckProcess:ThreadProcCheck()");
                        return;
                    }
                }

                // check message check
                bForceStart = bForceStart || ForceStart;
                // bForceStart was combined with a fresh ForceStart read, so a force request made
                // during the data update also forces the message check.
                bStarting = USActionManager.IsCanStartMessageCheck(bForceStart, dtNow);
                if (bStarting == true)
                {
                    if (IsMessageCheckStarted() == false)
                    {
                        StartMessageCheck();
                    }
                    bCheckChange = true;

                    // wait exit update process.
                    usActionMessageCheck.WaitExit();
                    if (usActionMessageCheck.ProcessedCnt == -1)
                    {
                        USBaseLog.TraceTip("Message End : Received the notification");
                    }
                    else if (usActionMessageCheck.ProcessedCnt == -2)
                    {
                        USBaseLog.TraceTip("Message End : Error occurred");
                    }
                    else if (usActionMessageCheck.ProcessedCnt == 0)
                    {
                        USBaseLog.TraceTip("Message End : No update data");
                    }
                    else
                    {
                        USBaseLog.TraceTip("Message End : Update data exists");
                    }

                    if (IsReceivedExitEvent())
                    {
                        USBaseLog.TraceFuncExit("StartUpdateCheckProcess:ThreadProcCheck()");
                        return;
                    }
                }

                // The no-data box is shown only for forced passes in which at least one check ran;
                // a check that did not run this pass contributes its count from its last run,
                // since counts reset only when a worker starts.
                if (bForceStart && bCheckChange)
                {
                    if (NotifyNoUpdate && usActionDataUpdate.ProcessedCnt == 0 && usActionMessageCheck.ProcessedCnt == 0)
                    {
                        MessageBox.Show(Properties.Resources.IDS_CHECK_NO_DATA, Properties.Resources.IDS_CHECK_DLG_TITLE, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    NotifyNoUpdate = true;
                }

                try
                {
                    DateTime dtWait = DateTime.Now;
                    // Example: at 10:15:42.300 the timeout is 61000 - 42000 - 300 = 18700 ms, so
                    // the loop wakes by 10:16:01.000.
                    int dwRet = WaitHandle.WaitAny(waitArray, 61000 - dtWait.Second * 1000 - dtWait.Millisecond, false);    //check exit event until just after the next minute begins
                    if (dwRet >= 0 && dwRet < nWaitCnt)
                    {
                        // WaitAny consumed the auto-reset signal, so it is set again for the next
                        // pass's ForceStart read; the next pass starts at once.
                        if (waitArray[dwRet] == evtHandleForceStart)
                        {
                            evtHandleForceStart.Set();
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            
            eHandle = null;

            USBaseLog.TraceFuncExit("StartUpdateCheckProcess:ThreadProcCheck()");
        }

        /// <summary>
        /// Answers another process's exit request by setting the named finish event it waits on, if
        /// that exists, then closes this process's exit handle, which IsReceivedExitEvent
        /// afterwards treats as a stop.
        /// </summary>
        public static void SendExitFinishMessageToOtherProcesses()
        {
            USBaseLog.TraceFuncEnter("SendExitFinishMessageToOtherProcesses()");

            EventWaitHandle evtFinish = null;
            if (IsEventExist("QuadeNo_EventProgramExitFinishInd", out evtFinish) == true)
            {
                if (evtFinish != null)
                {
                    evtFinish.Set();
                    evtFinish.Close();
                }
            }
            if (evtHandleExit != null)
            {
                evtHandleExit.Close();
            }
            USBaseLog.TraceFuncExit("SendExitFinishMessageToOtherProcesses()");
        }

        /// <summary>
        /// After Init, evtHandleExit is this instance's own named event, so setting it wakes its
        /// monitor thread.
        /// </summary>
        public static void SetProcessExitEvent()
        {
            USBaseLog.TraceFuncEnter("SetProcessExitEvent()");

            if (evtHandleExit != null)
            {
                evtHandleExit.Set();
            }

            USBaseLog.TraceFuncExit("SetProcessExitEvent()");
        }

        /// <summary>
        /// The named exit event is created first so other instances see this one; registry info is
        /// set up, settings are read into the two static settings objects, and stale download
        /// folders are removed.
        /// </summary>
        protected static void Init()
        {
            USBaseLog.TraceFuncEnter("Init()");
            CreateProcessExitEvent();
            CheckSetRegInfos();
            LoadSettings();
            USBaseTempFolderMng.ClearTempDirs();
            USBaseLog.TraceFuncExit("Init()");
        }

        protected static void CheckSetRegInfos()
        {
            USBaseRegistryOperator.InitMachineId();
            USBaseRegistryOperator.InitSettingInfo();
        }

        protected static void LoadSettings()
        {
            USBaseRegistryOperator.GetSettingInfo(usDataSettingMessage, usDataSettingUpdate);
        }

        /// <summary>
        /// Probes a named event without creating it. Access denied still means the event exists, so
        /// true is returned while evtHandle stays null; any other failure returns false.
        /// </summary>
        protected static bool IsEventExist(string strName, out EventWaitHandle evtHandle)
        {
            evtHandle = null;
            bool bResult = false;
            try
            {
                evtHandle = EventWaitHandle.OpenExisting(strName);
                if (evtHandle != null)
                {
                    bResult = true;
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                bResult = false;
            }
            catch (UnauthorizedAccessException)
            {
                bResult = true;
            }
            catch (Exception)
            {
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Stores the opened handle, or null, into evtHandleExit, replacing what it held.
        /// </summary>
        protected static bool IsAnotherProcessExist()
        {
            USBaseLog.TraceFuncEnter("IsAnotherProcessExist()");

            bool bResult = IsEventExist("QuadeNo_EventProgramExitInd", out evtHandleExit);

            USBaseLog.TraceFuncExit("IsAnotherProcessExist()={0}", bResult);
            return bResult;
        }
        
        /// <summary>
        /// Also writes evtHandleExit, here with the uninstall event's handle when one is found.
        /// </summary>
        protected static bool IsUninstallProcessExist()
        {
            USBaseLog.TraceFuncEnter("IsUninstallProcessExist()");

            bool bResult = IsEventExist("QuadeNo_EventProgramUninstall", out evtHandleExit);

            USBaseLog.TraceFuncExit("IsUninstallProcessExist()={0}:evtHandleExit={1}", bResult, evtHandleExit);
            return bResult;
        }
        
        /// <summary>
        /// Opens the event if another process already created it under this name; otherwise creates
        /// it unsignalled.
        /// </summary>
        protected static void CreateProcessExitEvent()
        {
            USBaseLog.TraceFuncEnter("CreateProcessExitEvent()");

            evtHandleExit = new EventWaitHandle(false, EventResetMode.ManualReset, "QuadeNo_EventProgramExitInd");

            USBaseLog.TraceFuncExit("CreateProcessExitEvent():evtHandleExit={0}", evtHandleExit);
        }
        
        protected static void CreateProcessUninstallEvent()
        {
            USBaseLog.TraceFuncEnter("CreateProcessUninstallEvent()");

            evtHandleUninstall = new EventWaitHandle(false, EventResetMode.ManualReset, "QuadeNo_EventProgramUninstall");

            USBaseLog.TraceFuncExit("CreateProcessUninstallEvent():evtHandleUninstall={0}", evtHandleUninstall);
        }
        
        /// <summary>
        /// The finish event is created before the exit event is set, so the other process's
        /// SendExitFinishMessageToOtherProcesses can open it; this then waits up to 120 seconds for
        /// that signal before closing both handles.
        /// </summary>
        protected static void SendExitMessageToOtherProcesses()
        {
            USBaseLog.TraceFuncEnter("SendExitMessageToOtherProcesses()");
            if (evtHandleExit != null)
            {
                EventWaitHandle evtFinish = new EventWaitHandle(false, EventResetMode.ManualReset, "QuadeNo_EventProgramExitFinishInd");
                evtHandleExit.Set();
                if (evtFinish != null)
                {
                    evtFinish.WaitOne(120000, true);
                    evtFinish.Close();
                }
                else
                {
                    Thread.Sleep(1000);
                }
                evtHandleExit.Close();
            }
            USBaseLog.TraceFuncExit("SendExitMessageToOtherProcesses()");
        }
        
        /// <summary>
        /// Acts only if another instance's exit event can be opened.
        /// </summary>
        public static void NotifyUpdateServiceExit()
        {
            if (IsAnotherProcessExist() == true)
            {
                SendExitMessageToOtherProcesses();
            }
        }

        public static bool CanUninstallUpdateService()
        {
            return !USBaseRegistryOperator.HaveProducts();
        }

        public static bool ClearForUninstall()
        {
            USCommPerform.DoInfoRemove();
            USBaseRegistryOperator.RemoveAllKeyItems();
            return true;
        }

        /// <summary>
        /// Uses the update test-mode setting and returns the result enum as its integer value.
        /// </summary>
        public static int RegProductLicense(string strProductId, string strVersion, string strLicense)
        {
            USCommLicenseCheck comm = new USCommLicenseCheck();
            USCommLicenseCheck.RegLicResult result = comm.RegProductLic(USBaseRegistryOperator.GetUpdateTestModeSetting(), strProductId, strVersion, strLicense);
            comm = null;
            return Convert.ToInt32(result);
        }
    }
}
