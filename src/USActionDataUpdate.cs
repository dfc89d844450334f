using System.Threading;
using System.Windows.Forms;

namespace QuadeNo
{
    class USActionDataUpdate
    {
        protected ThreadStart threadDelegate = null;
        protected Thread thread = null;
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
                return thread == null ? "" : thread.Name;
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

        public bool IsStarted()
        {
            bool    bResult = thread != null;
            if (thread != null)
            {
                bResult = thread.ThreadState != ThreadState.Stopped;
            }
            return bResult;
        }
        
        public void IndExit()
        {
            evtExitInd.Set();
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

        protected void ThreadProc()
        {
            USCommPerform   usComm = new USCommPerform(evtExitInd, usFormMain);
            usComm.DoUpdate(ePerformType, bTestMode, out nProcessedCnt);
            thread = null;
        }
    }
}
