/*
 * Wraps DataContractJsonSerializer to turn an object of type T into a UTF-8 JSON string and back,
 * so T must be a type that serializer can handle.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace NPS.WPF.LibLogic.Utility
{
    public class JsonHelper
    {
        /// <summary>
        /// 对象转Json格式字符串
        /// </summary>
        /// <typeparam name="T">对象Type</typeparam>
        /// <param name="t">对象Object</param>
        /// <returns>Json格式字符串</returns>
        public static string JsonSerializer<T>(T t)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream();
            serializer.WriteObject(ms, t);
            // The whole written buffer is decoded as UTF-8.
            string jsonString = Encoding.UTF8.GetString(ms.ToArray(), 0, Convert.ToInt32(ms.Length));
            ms.Dispose();
            return jsonString;
        }
        /// <summary>  
        /// 从一个Json串生成对象信息  
        /// </summary>  
        /// <param name="jsonString">json字符串</param>  
        /// <returns>对应类型的对象</returns>  
        public static T JsonDeserialize<T>(string jsonString)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(jsonString));
            // Malformed JSON throws here; HttpUtil either catches that or lets it reach its
            // caller.
            T obj = (T)serializer.ReadObject(ms);
            return obj;
        }
    }
}
