/*
 * Looks up one setting in config.ini beside the executable, re-reading the whole file on each
 * call.
 */
using System;
using System.IO;

namespace WordCount
{
    /// <summary>
    /// 读程序目录下的 config.ini（KEY=VALUE 每行一项）。文件或键不存在时返回默认值。
    /// </summary>
    public static class IniHelper
    {
        public static string GetValue(string key, string defaultValue)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.ini");
            if (!File.Exists(path)) return defaultValue;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                // The first line whose trimmed key matches wins, and the match is case-sensitive.
                // The value is everything after the first '=', so it may itself contain '='. A
                // line that begins with '=' never matches.
                if (eq > 0 && line.Substring(0, eq).Trim() == key) return line.Substring(eq + 1).Trim();
            }
            return defaultValue;
        }
    }
}
