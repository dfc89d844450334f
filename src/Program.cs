/*
 * Refuses to start when another process is already running, then installs exception handlers,
 * reads the command-line switches, opens the log and runs the main form until it closes. The exit
 * code is Normal once the form's message loop ends, or RegularStartupNg when another instance
 * exists or the startup check fails. The early exit returns before USBaseLog.Init, so it writes no
 * log entries.
 */
using System;
using System.Windows.Forms;
using QuadeNo;
using System.Threading;
using System.Management;

namespace QuadeNo
{
    static class Program
    {
        /// <summary>
        /// Set while a message box is open, so a second error arriving meanwhile is dropped rather
        /// than stacked; volatile because the unhandled-exception handler can run off the UI
        /// thread.
        /// </summary>
        private static volatile bool isShowError = false;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        /// <param name="args">起動引数(/log：ログファイル /checkatonce：すぐにチェック)</param>
        /// <returns>処理完了は0 正常に起動できない場合、
        /// 他に起動プロセスがある場合は-2　</returns>
        [STAThread]

        static int Main(string[] args)
        {
            int nRetCode = 0;

            // すでにプロセスが動いている場合は終了
            if (USActionManager.OtherProcessExistCheck() == true)
            {
                return (int)USActionManager.ResultCode.RegularStartupNg;//　-2
            }

            // Both handlers are attached before Application.Run: ThreadException catches errors
            // from the UI message loop, and the domain's UnhandledException catches errors from
            // other threads.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Thread.GetDomain().UnhandledException += new UnhandledExceptionEventHandler(Application_UnhandledException);

            // SetCompatibleTextRenderingDefault must run before any window is created, so both
            // calls come before the form is constructed.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // 起動引数の抽出
            string strLogFile = "";
            bool bCheckAtOnce = false;
            // Switches are matched exactly and case-sensitively, and unknown arguments are
            // ignored; for example "/log app.log /checkatonce" gives strLogFile "app.log" and
            // bCheckAtOnce true.
            for (int nIndex = 0; nIndex < args.Length; nIndex++)
            {
                // ログファイルの切り替え
                switch (args[nIndex])
                {
                    case "/log":
                        strLogFile = args[nIndex + 1];
                        strLogFile = strLogFile.Trim();
                        // Skips the value just consumed so a file name is never matched as a
                        // switch.
                        nIndex++;
                        break;

                    // アップデートのチェックを行う
                    case "/checkatonce":
                        bCheckAtOnce = true;
                        break;

                    default:
                        break;
                }
            }


            // 処理完了は0 正常に起動できない場合-2
            // 起動引数 /log 指定ファイルにログ出力
            if (nRetCode == 0)
            {
                USBaseLog.Init(strLogFile);
                USBaseLog.WriteDataBase(DateTime.Now, USBaseLog.LogLevel.TraceDebugTip, "Start Program");

                // 正常に起動できるかを確認
                if (!USActionManager.NormalStartupCheck())
                {
                    nRetCode = (int)USActionManager.ResultCode.RegularStartupNg;//　-2
                }
                else
                {
                    // メインフォームを表示
                    USFormMain fm = new USFormMain();
                    fm.CheckAtOnce = bCheckAtOnce;
                    // NotifyNoUpdate is true exactly when /checkatonce was not given.
                    USActionManager.NotifyNoUpdate = !bCheckAtOnce; 
                    USActionManager.FormMain = fm;

                    // 終了イベントを監視
                    USActionManager.StartExitEventMonitor(fm);

                    Application.Run(fm);
                    // Reached only after the message loop has exited.
                    nRetCode = (int)USActionManager.ResultCode.Normal;
                }
            }
            USBaseLog.WriteDataBase(DateTime.Now, USBaseLog.LogLevel.TraceDebugTip, "End Program (Return : {0})", new object[] { nRetCode });
            USBaseLog.Close();
            return nRetCode;
        }

        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            USBaseLog.TraceFuncException("Program.Application_ThreadException:{0}", new object[] { e.Exception?.Message });

            ShowErrorMessage(e.Exception);
        }

        public static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception; in that case nothing is logged or shown.
            System.Exception ex = e.ExceptionObject as Exception;

            if (ex != null)
            {
                USBaseLog.TraceFuncException("Program.Application_ThreadException:{0}", new object[] { ex?.Message });

                ShowErrorMessage(ex);
            }
        }

        /// <summary>
        /// MessageBox.Show is modal, so the flag stays set until the user dismisses the box, and
        /// errors raised in the meantime are not displayed.
        /// </summary>
        private static void ShowErrorMessage(Exception ex)
        {
            if (isShowError == false)
            {
                if (ex != null)
                {
                    // 二重に表示しない
                    isShowError = true;
                    MessageBox.Show("エラーが発生しました。" + Environment.NewLine + ex.Message);
                    isShowError = false;
                }
            }
        }
    }
}
