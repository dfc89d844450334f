/*
 * Starts a Python HTTP server on a free loopback port and points the process-wide default web
 * proxy at it, so the program's HTTP requests reach that server. Dispose restores the proxy and
 * kills the server. Check runs one worker-thread job under a one-minute limit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace QuadeNo.Tests
{
    /// Starts stubs/update_server.py on a free loopback port and sends the program's requests to it.
    public sealed class UpdateServer : IDisposable
    {
        readonly Process process;
        readonly IWebProxy proxyBefore = WebRequest.DefaultWebProxy;

        public UpdateServer()
        {
            // Port 0 lets the OS pick a free port, and the listener is stopped at once so the
            // Python script can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string strDir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test output folder until it finds a folder holding
            // stubs/update_server.py, and runs the script from there.
            while (!File.Exists(Path.Combine(strDir, "stubs", "update_server.py")))
            {
                strDir = Path.GetDirectoryName(strDir.TrimEnd('/', '\\'));
            }
            process = Process.Start(new ProcessStartInfo("python3", "stubs/update_server.py " + nPort)
            {
                WorkingDirectory = strDir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // Waits until the server accepts a connection, trying 100 times at 100 ms intervals.
            // After about 10 seconds it goes on regardless.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", nPort)) { }
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            // Every request that uses the default proxy now goes to the local server, whatever
            // host its URL names.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + nPort);
        }

        /// Runs a check as the worker thread does; false when it has not ended within a minute (a window opened).
        internal static bool Check(USCommPerform.PerformType eType, out bool bResult, out int nProcessedCnt, USFormMain formMain = null)
        {
            bool bRet = false;
            int nCount = 0;
            // If the join times out, bResult and nProcessedCnt get false and 0, or whatever the
            // thread had set so far.
            Thread thread = new Thread(() => bRet = new USCommPerform(null, formMain).DoUpdate(eType, false, out nCount)) { IsBackground = true };
            thread.Start();
            bool bEnded = thread.Join(60000);
            bResult = bRet;
            nProcessedCnt = nCount;
            return bEnded;
        }

        public void Dispose()
        {
            // The proxy captured at construction is put back before the server process is killed.
            WebRequest.DefaultWebProxy = proxyBefore;
            process.Kill();
            process.Dispose();
        }
    }
}
