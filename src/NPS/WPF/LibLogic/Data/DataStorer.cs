/*
 * Stores one object of type T as text in a local file through JsonHelper, reading it back with
 * GetObject and writing it with SetObject.
 */
using System;
using System.IO;
using NPS.WPF.LibLogic.Utility;

namespace NPS.WPF.LibLogic.Data
{
    public sealed class DataStorer<T> where T : class
    {
        public static T GetObject(String localFile, out String error)
        {
            T returnValue = null;
            error = string.Empty;

            // Read and deserialization failures are not thrown. They give a null result with error
            // set, while an empty file gives null with error left empty.
            try
            {
                var strContext = File.ReadAllText(localFile);

                if (strContext != string.Empty)
                {
                    returnValue = JsonHelper.JsonDeserialize<T>(strContext);
                }
            }
            catch
            {
                error = "读取文件出错！";
            }

            return returnValue;
        }

        public static void SetObject(T model, String localFile, out String error)
        {
            //需要回写到本地持久化文件
            error = string.Empty;
            // Writes only over a file that already exists; a missing file makes this return
            // silently with error empty.
            if (File.Exists(localFile))
            {
                var strContext = JsonHelper.JsonSerializer<T>(model);

                try
                {
                    File.WriteAllText(localFile, strContext);
                }
                catch
                {
                    error = "文件操作权限限制,回写本地持久化文件出错!";
                    throw new Exception(error);
                }
            }
        }
    }
}
