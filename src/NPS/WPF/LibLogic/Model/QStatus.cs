/*
 * Local questionnaire status, read from the status file by QuestionnarieServer; unlike the other
 * models it carries no data contract attributes.
 */
using System;

namespace NPS.WPF.LibLogic.Model
{
    public class QStatus
    {
        public QStatusType Status { get; set; }//状态监控

        public DateTime ActivedDate { get; set; }//激活日期

        public DateTime QuestionnarieDate { get; set; }//问卷调查日期

        public Boolean IsQuestionnaireReady { get; set; }//是否获取到问卷调查

        public int QuestionnaireId { get; set; }//第几个问卷调查

        /// <summary>
        /// Zero makes QuestionnarieServer request type 1, and any other value requests type 2.
        /// </summary>
        public int QuestionnaireCount { get; set; }//问卷调查次数

        public int RejcectCount { get; set; }//拒答次数

        public int ReqTimes { get; set; }//获得问卷调查的次数

        public DateTime RejectDate { get; set; }//拒答日期

        public int Days { get; set; }//延迟日期
    }
}
