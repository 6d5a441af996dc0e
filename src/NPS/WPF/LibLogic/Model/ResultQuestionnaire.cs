/*
 * Reply to a questionnaire request, holding a result value and the questionnaire itself under
 * questionnaireInfo.
 */
using System.Runtime.Serialization;

namespace NPS.WPF.LibLogic.Model
{
	[DataContract]
	public class ResultQuestionnaire
	{
		[DataMember(Name = "res")]
        public string Res { get; set; }//请求结果
        [DataMember(Name = "questionnaireInfo")]
		public Questionnaire Questionnaire { get; set; }
	
	}
}
