/*
 * Static helpers that resolve config-named files against the program directory, trace swallowed
 * errors, and read the request count from the status file.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using NPS.WPF.LibLogic.Data;
using NPS.WPF.LibLogic.Model;

namespace NPS.WPF.LibLogic.Utility
{
    public class Common
    {
        /// <summary>
        /// 取配置文件中该键所指文件的路径，相对路径以程序目录为准
        /// </summary>
        public static string GetFilePathFromConfig(string key)
        {
            // Path.Combine keeps an absolute configured path unchanged, and a missing key gives
            // null, which makes it throw.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[key]);
        }

        /// <summary>
        /// 报告调用方已吞掉的错误
        /// </summary>
        public static void CallBackError(string error, string message)
        {
            Trace.WriteLine(message + " " + error);
        }

        /// <summary>
        /// 取状态文件中获得问卷调查的次数
        /// </summary>
        public static int GetReqTimes()
        {
            string error;
            // GetObject gives null for an empty or missing file (see StorageTests), so reading
            // ReqTimes then throws.
            return DataStorer<QStatus>.GetObject(GetFilePathFromConfig("QstatusFile"), out error).ReqTimes;
        }
    }
}
