// Stand-in for the sales backend and the monitoring server: console entry point.
using System;
using System.IO;
using System.Text;
using System.Threading;

namespace GmBackend
{
    public static class Program
    {
        /// <summary>args[0]: listen prefix (default http://127.0.0.1:8765/); args[1]: data file (default data.json beside the exe).</summary>
        public static void Main(string[] args)
        {
            try { Console.OutputEncoding = new UTF8Encoding(false); } catch (Exception) { }
            var prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
            var dataPath = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");

            var server = new BackendServer(prefix, dataPath);
            server.Start();
            Console.WriteLine("GmBackend: API {0}api/, мониторинг {0}monitor/, данные {1}", server.Prefix, dataPath);
            Console.WriteLine("Enter или Ctrl+C — остановить.");

            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            // Without a console input (null from ReadLine) it runs until Ctrl+C or the process is killed.
            new Thread(() => { if (Console.ReadLine() != null) done.Set(); }) { IsBackground = true }.Start();
            done.WaitOne();
            server.Stop();
        }
    }
}
