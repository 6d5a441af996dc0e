/*
 * One answer under questionId and answer keys, filled by DataMappingHelper from each question
 * item.
 */
using System.Runtime.Serialization;

namespace NPS.WPF.LibLogic.Model
{
	[DataContract]
	public class Answers
	{
		[DataMember(Name = "questionId")]
		public string QuestionId { get; set; }//问题的ID
		[DataMember(Name = "answer")]
		public string Answer { get; set; }//回答内容
	}
}
