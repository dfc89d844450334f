/*
 * Writes timestamped trace lines through System.Diagnostics.Trace into a per-run file, gated by
 * the static flag bLogout. Init must succeed with a usable directory before anything is written:
 * it replaces the Trace listeners with one file listener and sets the flag. Close clears the flag
 * again. The Trace* helpers add a tag and a level and all funnel into WriteDataBase.
 * TraceFuncEnter and TraceFuncExit pair up to move the shared Trace indent.
 */
using System;
using System.Diagnostics;

namespace QuadeNo
{
    /// A log management class,it writes trace info to the specified file.
    /// you call the Init() method with a path to initialize the object
    /// Then call WriteDataBase(t, USBaseLog::LogLevel::Lowest, strFormat, ...), etc for log output
    class USBaseLog
    {
        /// <summary>
        /// Apart from the negative check in WriteDataBase, the level filters nothing; only its name
        /// is written into the line.
        /// </summary>
        public enum LogLevel
        {
            Lowest = 0,

            TraceDebugTip = 0x01,		//调试信息，输出个标记性的信息，以便看出自己是否经过某个函数段。
            TraceVar = 0x02,			//输出变量，输出变量的值。
            traceFun = 0x03,			//函数返回及参数变量值。
            TraceInfo = 0x04,			//输出一般的提示信息

            TraceCatchLow = 0x05,		//不应该发生异常但还没有相应处理措施，但不影响程序运行。

            TraceError = 0x06,			//输出错误信息，发生了错误但没有影响到程序的继续运转。

            TraceCatchHigh = 0x07,		//捕捉高层异常。

            Highest = 0x08,
        }

        private static bool bLogout = false;		//true means 向文件记录输出。

        public static void WriteDataBase(DateTime t, LogLevel logLevel, string strFormat, params object[] args)
        {
            if (logLevel < 0)
            {
                return;
            }

            if (bLogout)
            {
                // A line looks like "<time> TraceInfo Info: <message>". strFormat and args go
                // through composite formatting, so placeholders take the {0} form.
                Trace.TraceInformation(t.ToString() + " " + logLevel.ToString() + " " + strFormat, args);
            }
        }

        public static void TraceFuncEnter(string strFormat, params object[] args)
        {
            // Indenting before the write, while TraceFuncExit unindents after its write, puts an
            // Entering line and its Exiting line at the same depth. Nested calls appear one level
            // deeper.
            Indent();
            WriteDataBase(DateTime.Now, LogLevel.TraceDebugTip, "Entering " + strFormat, args);
        }

        public static void TraceFuncExit(string strFormat, params object[] args)
        {
            WriteDataBase(DateTime.Now, LogLevel.TraceDebugTip, "Exiting " + strFormat, args);
            Unindent();
        }

        public static void TraceFuncException(string strFormat, params object[] args)
        {
            WriteDataBase(DateTime.Now, LogLevel.TraceCatchLow, "Exception occurs: " + strFormat, args);
        }

        public static void TraceTip(string strFormat, params object[] args )
        {
            WriteDataBase(DateTime.Now, LogLevel.TraceInfo, "Info: " + strFormat, args);
        }

        public static void TraceError(string strFormat, params object[] args)
        {
            WriteDataBase(DateTime.Now, LogLevel.TraceError, "Error: " + strFormat, args);
        }

        public static void Init(string strPath)
        {
            // Cleared first so that every early return below leaves logging switched off.
            bLogout = false;
            if (string.IsNullOrEmpty(strPath))
            {
                return;
            }

            System.IO.DirectoryInfo dirInfo;
            try
            {
                dirInfo = new System.IO.DirectoryInfo(strPath);
            }
            catch (Exception)
            {
                return;
            }

            if (!dirInfo.Exists)
            {
                try
                {
                    dirInfo.Create();
                    // Refresh reloads the cached Exists state that the check below relies on.
                    dirInfo.Refresh();
                }
                catch (Exception)
                {
                    return;
                }
            }

            if (!dirInfo.Exists)
            {
                return;
            }

            if (strPath.Length > 0)
            {
                if (!strPath.EndsWith("\\") && !strPath.EndsWith("/"))
                {
                    strPath += "\\";
                }
            }
            // The file name carries the start time to the second, so each Init call made a second
            // or more apart opens a new file.
            strPath += "Log_" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".log";


            // Closing and clearing removes every listener on the process-wide Trace, including
            // ones added elsewhere, so only this file receives output.
            Trace.Close();
            Trace.Listeners.Clear();
            Trace.Listeners.Add(new TextWriterTraceListener(strPath));
            Trace.AutoFlush = true;
            bLogout = true;
        }

        public static void Close()
        {
            bLogout = false;
            Trace.Close();
        }

        protected static void Indent()
        {
            Trace.Indent();
        }

        protected static void Unindent()
        {
            Trace.Unindent();
        }

    }
}
