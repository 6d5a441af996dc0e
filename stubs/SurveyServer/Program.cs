// Stand-in for the survey server: answers ActiveUrl, GetQuestionnaireUrl and AnswerQuestionnaireUrl
// as HttpUtil calls them, serves questionnaire.json beside it, and appends every accepted answer
// upload to accepted.txt beside it, one JSON line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace SurveyServer
{
    public class Program
    {
        public static readonly string AcceptedFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accepted.txt");

        static readonly JavaScriptSerializer json = new JavaScriptSerializer();

        /// <summary>
        /// SurveyServer.exe [srvId] [prefix]
        /// </summary>
        public static void Main(string[] args)
        {
            string srvId = args.Length > 0 ? args[0] : "nps-local";
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:18765/";
            Start(prefix, srvId);
            Console.WriteLine("Listening on " + prefix + " for srvId " + srvId);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on prefix until the returned listener is closed.
        /// </summary>
        public static HttpListener Start(string prefix, string srvId)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    byte[] reply = Encoding.UTF8.GetBytes(json.Serialize(Handle(context.Request, srvId)));
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        static Dictionary<string, object> Handle(HttpListenerRequest request, string srvId)
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            Dictionary<string, string> fields = (request.ContentType ?? "").StartsWith("multipart/form-data")
                ? MultipartFields(body, request.ContentType.Substring(request.ContentType.IndexOf("boundary=") + 9))
                : body.Split('&').Where(p => p.Contains('=')).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => WebUtility.UrlDecode(p[1]));
            string id;
            if (!fields.TryGetValue("srvId", out id) || id != srvId)
            {
                return Refuse("unknown srvId");
            }

            var questionnaire = json.Deserialize<Dictionary<string, object>>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "questionnaire.json")));
            switch (request.Url.AbsolutePath)
            {
                case "/active":
                    return new Dictionary<string, object> { { "res", "0" } };
                case "/questionnaire":
                    return new Dictionary<string, object> { { "res", "0" }, { "questionnaireInfo", questionnaire } };
                case "/answer":
                    return Answer(fields, questionnaire);
                default:
                    return Refuse("unknown path " + request.Url.AbsolutePath);
            }
        }

        static Dictionary<string, object> Answer(Dictionary<string, string> fields, Dictionary<string, object> questionnaire)
        {
            string questionnaireId, answersText, reqTimes;
            fields.TryGetValue("questionnaireId", out questionnaireId);
            if (questionnaireId != (string)questionnaire["id"] || !fields.TryGetValue("answers", out answersText))
            {
                return Refuse("unknown questionnaireId or no answers");
            }

            List<Dictionary<string, object>> answers;
            try
            {
                answers = json.Deserialize<List<Dictionary<string, object>>>(answersText);
            }
            catch (Exception ex)
            {
                return Refuse("answers are not JSON: " + ex.Message);
            }

            var questionIds = ((System.Collections.IEnumerable)questionnaire["questions"]).Cast<Dictionary<string, object>>().Select(q => q["id"]).ToList();
            if (answers == null || answers.Any(a => !a.ContainsKey("questionId") || !questionIds.Contains(a["questionId"])))
            {
                return Refuse("an answer names no question of the questionnaire");
            }

            fields.TryGetValue("reqTimes", out reqTimes);
            File.AppendAllText(AcceptedFile, json.Serialize(new Dictionary<string, object> { { "questionnaireId", questionnaireId }, { "reqTimes", reqTimes }, { "answers", answers } }) + "\n");
            return new Dictionary<string, object> { { "res", "0" } };
        }

        static Dictionary<string, string> MultipartFields(string body, string boundary)
        {
            var fields = new Dictionary<string, string>();
            foreach (string part in body.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int nameAt = part.IndexOf("name=\"");
                int valueAt = part.IndexOf("\r\n\r\n");
                if (nameAt >= 0 && valueAt > nameAt)
                {
                    string name = part.Substring(nameAt + 6, part.IndexOf('"', nameAt + 6) - nameAt - 6);
                    fields[name] = part.Substring(valueAt + 4, part.Length - valueAt - 6);
                }
            }
            return fields;
        }

        static Dictionary<string, object> Refuse(string reason)
        {
            return new Dictionary<string, object> { { "res", "1" }, { "reason", reason } };
        }
    }
}
