/*
 * Provides one shared logger that appends a timestamped, level-tagged line per record call to
 * log.txt in the program folder.
 */
using System;
using System.IO;

namespace WordCount
{
    /// <summary>
    /// 日志：每条带时间和级别，追加到程序目录下的 log.txt。
    /// </summary>
    public class Log
    {
        public enum LEVEL { INFO, ERROR }

        private static readonly Log instance = new Log();
        private readonly object _lock = new object();

        public static Log getInstance()
        {
            return instance;
        }

        public void record(string msg, LEVEL level = LEVEL.INFO)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");
            // The lock serialises appends from the window thread and worker threads of this
            // process. AppendAllText creates the file if needed, and a write failure propagates to
            // the caller.
            lock (_lock)
            {
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + level + "] " + msg + Environment.NewLine);
            }
        }
    }
}
