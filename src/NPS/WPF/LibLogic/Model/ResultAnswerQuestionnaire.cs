/*
 * Reply to an answer submission, carrying a result value under res and a failure reason under
 * reason.
 */
using System.Runtime.Serialization;

namespace NPS.WPF.LibLogic.Model
{
	[DataContract]
	public class ResultAnswerQuestionnaire
	{
		[DataMember(Name = "res")]
        public string Res { get; set; }//请求结果
        [DataMember(Name = "reason")]
        public string Reason { get; set; }//请求失败原因
	}
	
}
