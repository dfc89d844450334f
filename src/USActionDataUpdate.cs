/*
 * Runs one background check on its own below-normal-priority STA thread and exposes its result.
 * Start resets the exit event and the count, and the thread builds a USCommPerform with that event
 * and the form, then writes the outcome into ProcessedCnt. IndExit asks the running check to stop
 * through the shared event, and WaitExit joins the thread.
 */
using System.Threading;
using System.Windows.Forms;

namespace QuadeNo
{
    class USActionDataUpdate
    {
        protected ThreadStart threadDelegate = null;
        protected Thread thread = null;
        /// <summary>
        /// Manual-reset, created once and reused across runs; Start resets it so an earlier IndExit
        /// does not cancel the next run.
        /// </summary>
        protected EventWaitHandle evtExitInd = null;

        protected bool bTestMode = false;
        public bool TestMode
        {
            get { return bTestMode; }
            set { bTestMode = value; }
        }

        protected USCommPerform.PerformType ePerformType = USCommPerform.PerformType.UpdateCheck;
        public USCommPerform.PerformType PerformType
        {
            get { return ePerformType; }
            set { ePerformType = value; }
        }

        /// <summary>
        /// Written by the worker thread through DoUpdate's out parameter; USActionManager reads -1,
        /// -2, 0 and positive values as notification received, error, no data and data found.
        /// </summary>
        protected int nProcessedCnt = 0;
        public int ProcessedCnt
        {
            get { return nProcessedCnt; }
        }

        protected USFormMain    usFormMain = null;
        public USFormMain FormMain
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

        public string Name
        {
            get
            {
                // The field is copied first because the worker thread sets it to null when it
                // finishes.
                Thread  threadWork = thread;
                return threadWork == null ? "" : threadWork.Name;
            }
        }

        public USActionDataUpdate()
        {
            evtExitInd = new EventWaitHandle(false, EventResetMode.ManualReset, null);
        }

        public void Start(string threadName)
        {
            evtExitInd.Reset();
            nProcessedCnt = 0;
            threadDelegate = new ThreadStart(this.ThreadProc);
            thread = new Thread(threadDelegate);
            thread.Priority = ThreadPriority.BelowNormal;
            thread.Name = threadName;
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            Thread.Sleep(2); // to make sure another thread run.
        }

        /// <summary>
        /// False when there is no thread or it has stopped; once the worker clears the field at its
        /// end, this reads false even before the thread state becomes Stopped.
        /// </summary>
        public bool IsStarted()
        {
            Thread  threadWork = thread;
            bool    bResult = threadWork != null;
            if (threadWork != null)
            {
                bResult = threadWork.ThreadState != ThreadState.Stopped;
            }
            return bResult;
        }
        
        public void IndExit()
        {
            evtExitInd.Set();
        }
        
        public void WaitExit()
        {
            Thread  threadWork = thread;
            if (threadWork != null)
            {
                if (threadWork.ThreadState != ThreadState.Stopped)
                {
                    threadWork.Join();
                }
                thread = null;
            }
        }

        protected void ThreadProc()
        {
            USCommPerform   usComm = new USCommPerform(evtExitInd, usFormMain);
            usComm.DoUpdate(ePerformType, bTestMode, out nProcessedCnt);
            // Clearing the field lets IsStarted report false and lets WaitExit skip the join once
            // the run is over.
            thread = null;
        }
    }
}
