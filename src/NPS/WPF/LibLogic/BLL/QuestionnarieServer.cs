/*
 * Fetches the current questionnaire and submits answers through HttpUtil. The request comes from a
 * locally stored QStatus: its QuestionnaireId picks the questionnaire, a QuestionnaireCount of
 * zero sends type 1, and any other count sends type 2.
 */
namespace NPS.WPF.LibLogic.BLL
{
    using Data;
    using Model;
    using System;
    using System.Threading.Tasks;
    using Utility;

    public class QuestionnarieServer
    {
        #region 获取问卷调查

        public static async Task<Questionnaire> GetQuestionnaire()
        {
            var questionnaire = new Questionnaire();
            try
            {
                // If the status file can't be read, GetObject returns null and stores its message
                // in error. The next line then throws, and the catch reports that message.
                QStatus status = DataStorer<QStatus>.GetObject(Common.GetFilePathFromConfig("QstatusFile"), out error);
                int currentId = status.QuestionnaireId;
                int type = status.QuestionnaireCount == 0 ? 1 : 2;

                questionnaire = await HttpUtil.GetQuestionnaire(currentId, type);
            }
            catch (Exception ex)
            {
                // Rethrown with the stored read error, or the original message when there is none,
                // keeping the original as the inner exception.
                throw new Exception(string.IsNullOrEmpty(error) ? ex.Message : error, ex);
            }

            return questionnaire;
        }

        #endregion

        #region 回答问卷

        public static async Task<bool> AnswerQuestionnaire(Questionnaire questionnaire, string answer)
        {
            return await HttpUtil.AnswerQuestionnaire(questionnaire, answer);
        }

        #endregion

        private static string error = string.Empty;
    }
}
