using System;
using System.Globalization;
using System.IO;

namespace VelsaRo.Core.Common
{
    /// <summary>
    /// Appends lines "time level tag message" to VelsaRo.log beside the program. Safe to call
    /// from any thread; a failure to write is ignored so logging never stops the program.
    /// </summary>
    public static class Log
    {
        private static readonly string LogPath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VelsaRo.log");

        private static readonly object Sync = new object();

        public static void Info(string tag, string msg)
        {
            Write("INFO", tag, msg);
        }

        public static void Error(string tag, string msg)
        {
            Write("ERROR", tag, msg);
        }

        /// <summary>
        /// Writes a line with level METRIC, the metric name as tag and the value in invariant
        /// culture, e.g. "METRIC kpiresponse 0.25".
        /// </summary>
        public static void JsMetric(string name, double value)
        {
            Write("METRIC", name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        private static void Write(string level, string tag, string msg)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)
                          + " " + level + " " + tag + " " + msg + Environment.NewLine;
            lock (Sync)
            {
                try
                {
                    File.AppendAllText(LogPath, line);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
