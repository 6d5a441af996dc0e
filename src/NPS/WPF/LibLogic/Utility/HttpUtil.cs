/*
 * Talks to a remote service over HTTP POST to activate the device, fetch a questionnaire and
 * submit its answers, with endpoint URLs and a service id read from app settings. Each request
 * carries device details from DeviceHelper. Activation sends a URL-encoded form, while the
 * questionnaire calls build a multipart/form-data body by hand. Every response is JSON parsed
 * through JsonHelper, where a result code of "0" means success. Activation and questionnaire fetch
 * also pass the response Date header to UpdateServerDateToLocal, which rewrites the stored QStatus
 * file, and a fetched questionnaire is saved to the questions file.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using NPS.WPF.LibLogic.Data;
using NPS.WPF.LibLogic.Model;

namespace NPS.WPF.LibLogic.Utility
{
    public class HttpUtil
    {

        /// <summary>
        /// These static fields are read once, when the class is first used; a missing key makes
        /// AppSettings return null, so ToString throws and the type initializer fails.
        /// </summary>
        static string srvId = ConfigurationManager.AppSettings["srvId"].ToString();

        static string activeUrl = ConfigurationManager.AppSettings["ActiveUrl"].ToString();
        static string GetQuestionnaireUrl = ConfigurationManager.AppSettings["GetQuestionnaireUrl"].ToString();
        static string answerQuestionnaireUrl = ConfigurationManager.AppSettings["AnswerQuestionnaireUrl"].ToString();


        /// <summary>
        /// Has no try/catch, so network, date or JSON errors reach the caller; returns true only
        /// when the response Res is "0".
        /// </summary>
        public async static Task<bool> Active()
        {
            bool res = false;
            string result = string.Empty;

            WebRequest request = WebRequest.Create(activeUrl);
            request.ContentType = "application/x-www-form-urlencoded";
            request.Method = "POST";
            Dictionary<string, string> paraDic = new Dictionary<string, string>();
            StringBuilder paras = new StringBuilder();
            paraDic.Add("deviceType", MelnoNia.Helper.DeviceHelper.DeviceName());
            paraDic.Add("sysVersion", MelnoNia.Helper.DeviceHelper.SysVersion());
            paraDic.Add("sn", MelnoNia.Helper.DeviceHelper.Sn());
            paraDic.Add("os", MelnoNia.Helper.DeviceHelper.Os());
            paraDic.Add("srvId", srvId);
            // Values are URL encoded and joined as key=value&, and a trailing '&' is left after the
            // last pair.
            foreach (var item in paraDic)
            {
                paras.Append(string.Format("{0}={1}&", item.Key, WebUtility.UrlEncode(item.Value)));
            }

            // Values are already URL encoded, so the UTF-8 bytes are plain ASCII.
            byte[] bytes = Encoding.UTF8.GetBytes(paras.ToString());
            using (Stream stream = await request.GetRequestStreamAsync())
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            using (WebResponse WebResponseObj = await request.GetResponseAsync())
            {
                // The server date is pushed into the stored status before the body is read, so the
                // status file is updated even if the JSON later fails to parse.
                DateTime serverDate = Convert.ToDateTime(WebResponseObj.Headers["date"]);
                UpdateServerDateToLocal(serverDate);
                using (StreamReader SRreader = new StreamReader(WebResponseObj.GetResponseStream()))
                {
                    result = SRreader.ReadToEnd();
                }
            }

            ActivedResult r = JsonHelper.JsonDeserialize<ActivedResult>(result);
            if (r.Res == "0")
            {
                res = true;
            }
            else
            {
                res = false;
            }

            return res;
        }

        /// <summary>
        /// Blocking twin of Active for callers that cannot await; it sends the same fields and
        /// follows the same result and error rules.
        /// </summary>
        public static bool ActiveForSync()
        {
            bool res = false;
            string result = string.Empty;

            WebRequest request = WebRequest.Create(activeUrl);
            request.ContentType = "application/x-www-form-urlencoded";
            request.Method = "POST";
            Dictionary<string, string> paraDic = new Dictionary<string, string>();
            StringBuilder paras = new StringBuilder();
            paraDic.Add("deviceType", MelnoNia.Helper.DeviceHelper.DeviceName());
            paraDic.Add("sysVersion", MelnoNia.Helper.DeviceHelper.SysVersion());
            paraDic.Add("sn", MelnoNia.Helper.DeviceHelper.Sn());
            paraDic.Add("os", MelnoNia.Helper.DeviceHelper.Os());
            paraDic.Add("srvId", srvId);
            foreach (var item in paraDic)
            {
                paras.Append(string.Format("{0}={1}&", item.Key, WebUtility.UrlEncode(item.Value)));
            }

            byte[] bytes = Encoding.UTF8.GetBytes(paras.ToString());
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            using (WebResponse WebResponseObj = request.GetResponse())
            {
                DateTime serverDate = Convert.ToDateTime(WebResponseObj.Headers["date"]);
                UpdateServerDateToLocal(serverDate);
                using (StreamReader SRreader = new StreamReader(WebResponseObj.GetResponseStream()))
                {
                    result = SRreader.ReadToEnd();
                }
            }

            ActivedResult r = JsonHelper.JsonDeserialize<ActivedResult>(result);
            if (r.Res == "0")
            {
                res = true;
            }
            else
            {
                res = false;
            }

            return res;

        }

        /// <summary>
        /// Catches every failure, reports it through Common.CallBackError and returns null;
        /// reqtimes is sent as the reqTimes field.
        /// </summary>
        public async static Task<Questionnaire> GetQuestionnaire(int questionnaireId, int reqtimes)
        {
            Questionnaire result = null;
            string r = string.Empty;
            string errorInfo = string.Empty;
            string boundary = string.Empty;
            // Each field becomes a boundary line, a Content-Disposition naming the field, a blank
            // line, then the value and CRLF; the final boundary gets a trailing "--".
            string stringKeyHeader = "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n";
            try
            {
                // The boundary is the current tick count in hex (ticks 255 give "ff"), and it must
                // match the one set in Content-Type below.
                boundary = DateTime.Now.Ticks.ToString("x");
                StringBuilder body = new StringBuilder();
                body.AppendFormat(stringKeyHeader, boundary, "questionnaireId"
                    , "0");
                body.AppendFormat(stringKeyHeader, boundary, "deviceName"
               , MelnoNia.Helper.DeviceHelper.DeviceName());
                body.AppendFormat(stringKeyHeader, boundary, "firmware"
               , MelnoNia.Helper.DeviceHelper.Firmware());
                body.AppendFormat(stringKeyHeader, boundary, "language"
               , MelnoNia.Helper.DeviceHelper.Language());

                body.AppendFormat(stringKeyHeader, boundary, "os"
               , MelnoNia.Helper.DeviceHelper.Os());
                body.AppendFormat(stringKeyHeader, boundary, "sn"
               , MelnoNia.Helper.DeviceHelper.Sn());
                body.AppendFormat(stringKeyHeader, boundary, "srvId"
               , srvId);
                body.AppendFormat(stringKeyHeader, boundary, "reqTimes", reqtimes);
                body.Append("--" + boundary + "--\r\n");


                byte[] content = Encoding.UTF8.GetBytes(body.ToString());
                WebRequest request = WebRequest.Create(GetQuestionnaireUrl);
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                using (var stream = await request.GetRequestStreamAsync())
                {
                    stream.Write(content, 0, content.Length);
                }

                using (WebResponse wr = await request.GetResponseAsync())
                {

                    DateTime serverDate = Convert.ToDateTime(wr.Headers["date"]);
                    UpdateServerDateToLocal(serverDate);

                    using (StreamReader sr = new StreamReader(wr.GetResponseStream()))
                    {
                        r = sr.ReadToEnd();
                        ResultQuestionnaire rq = JsonHelper.JsonDeserialize<ResultQuestionnaire>(r);
                        // Codes "0" to "4" all take the questionnaire; any other code leaves
                        // result null without reporting an error.
                        switch (rq.Res)
                        {
                            case "0":
                            case "1":
                            case "2":
                            case "3":
                            case "4":
                                result = rq.Questionnaire;
                                if (result != null)
                                {
                                    // Saved only when the response holds a questionnaire;
                                    // errorInfo filled here is what the catch block reports if a
                                    // later step throws.
                                    DataStorer<Questionnaire>.SetObject(result, Common.GetFilePathFromConfig("QuestionsFile"), out errorInfo);
                                }
                                break;
                        }
                    }
                }

            }
            catch
            {
                result = null;
                Common.CallBackError(errorInfo, "获取问卷出错!");
            }



            return result;
        }
        /// <summary>
        /// Returns true only when the response Res is "0"; any exception, including a null
        /// questionnaire at questionnaire.ID, is reported and yields false.
        /// </summary>
        public async static Task<bool> AnswerQuestionnaire(Questionnaire questionnaire, string answer)
        {
            bool result = false;
            string r = string.Empty;

            string boundary = string.Empty;
            StringBuilder body = new StringBuilder();
            string stringKeyHeader = "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n";
            try
            {
                boundary = DateTime.Now.Ticks.ToString("x");
                body.AppendFormat(stringKeyHeader, boundary, "questionnaireId"
               , questionnaire.ID);
                body.AppendFormat(stringKeyHeader, boundary, "deviceName"
             , MelnoNia.Helper.DeviceHelper.DeviceName());
                body.AppendFormat(stringKeyHeader, boundary, "firmware"
             , MelnoNia.Helper.DeviceHelper.Firmware());
                body.AppendFormat(stringKeyHeader, boundary, "language"
             , MelnoNia.Helper.DeviceHelper.Language());

                body.AppendFormat(stringKeyHeader, boundary, "os"
               , MelnoNia.Helper.DeviceHelper.Os());
                body.AppendFormat(stringKeyHeader, boundary, "sn"
               , MelnoNia.Helper.DeviceHelper.Sn());
                body.AppendFormat(stringKeyHeader, boundary, "answers"
               , answer);
                body.AppendFormat(stringKeyHeader, boundary, "srvId"
               , srvId);
                // Sends one more than the stored request count; this method does not write the
                // incremented count back.
                int reqtime = Common.GetReqTimes() + 1;
                body.AppendFormat(stringKeyHeader, boundary, "reqTimes", reqtime.ToString());
                body.Append("--" + boundary + "--\r\n");

                byte[] content = Encoding.UTF8.GetBytes(body.ToString());


                WebRequest request = WebRequest.Create(answerQuestionnaireUrl);
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                using (var stream = await request.GetRequestStreamAsync())
                {
                    stream.Write(content, 0, content.Length);
                }

                // Unlike the other calls, this response's Date header is not used to update the
                // stored status.
                using (WebResponse wr = await request.GetResponseAsync())
                {
                    using (StreamReader sr = new StreamReader(wr.GetResponseStream()))
                    {
                        r = sr.ReadToEnd();
                        ResultAnswerQuestionnaire raq = JsonHelper.JsonDeserialize<ResultAnswerQuestionnaire>(r);

                        if (raq.Res == "0")
                        {
                            result = true;
                        }

                    }
                }
            }
            catch
            {
                Common.CallBackError("提交问卷出错", "");
            }


            return result;
        }

        /// <summary>
        /// Loads QStatus from the configured file, picks the activation date to keep, recomputes
        /// the day count against the server date, promotes the status, and saves it back.
        /// </summary>
        public static void UpdateServerDateToLocal(DateTime serverDate)
        {
            string error = string.Empty;
            QStatus qstatus = null;
            try
            {
                DateTime now = System.DateTime.Now;
                qstatus = DataStorer<QStatus>.GetObject(Common.GetFilePathFromConfig("QstatusFile"), out error);
                // Only the date part is compared, through formatted strings; if the stored date
                // falls on either fixed date, the server date becomes the activation date.
                if ((qstatus.ActivedDate.ToString("yyyy-MM-dd") == Convert.ToDateTime("1900-01-01").ToString("yyyy-MM-dd")) || (qstatus.ActivedDate.ToString("yyyy-MM-dd") == Convert.ToDateTime("2016-01-01").ToString("yyyy-MM-dd")))
                {
                    now = serverDate;
                }
                else
                {
                    now = qstatus.ActivedDate;
                }

                // Once the questionnaire is ready, the stored activation date is always kept,
                // overriding the choice above.
                if (qstatus.IsQuestionnaireReady)
                {
                    now = qstatus.ActivedDate;
                }
                qstatus.ActivedDate = now;
                // Days counts whole calendar days; a stored date ten days before the server date
                // gives Days = 10, and on first activation it is 0.
                TimeSpan t = serverDate.Date - now.Date;
                qstatus.Days = t.Days;
                // Only Activing moves to Actived; every other status is saved unchanged.
                if (qstatus.Status == QStatusType.Activing)
                {
                    qstatus.Status = QStatusType.Actived;
                }
                // The inner try gives a failed save its own message; the outer catch covers load
                // failures, such as a null qstatus.
                try
                {
                    DataStorer<QStatus>.SetObject(qstatus, Common.GetFilePathFromConfig("QstatusFile"), out error);
                }
                catch
                {
                    Common.CallBackError(error, "回写问卷出错!");
                }

            }
            catch
            {
                Common.CallBackError(error, "远程服务器日期同步出错!");
            }


        }



    }
}
