/*
 * Questionnaire content as received from the server, bound to its serialized keys through data
 * contract names, plus the QStatusType states kept in QStatus.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NPS.WPF.LibLogic.Model
{
	[DataContract]
	public class Questionnaire
	{
		[DataMember(Name = "id")]
		public string ID { get; set; }
		[DataMember(Name = "title")]
		public string Title { get; set; }
		[DataMember(Name = "pictureUrl")]
		public string PictureUrl { get; set; }
		[DataMember(Name = "startDes")]
		public string StartDes { get; set; }
		[DataMember(Name = "endDes")]
		public string EndDes { get; set; }
		[DataMember(Name = "questions")]
		public IList<Questions> Questions { get; set; }
	}

	public enum QStatusType
	{
	    /// <summary>
	    /// Listed first, so it has value zero and is the default status of a new QStatus.
	    /// </summary>
	    LoadNone,
		Actived,
        QuestionnaireDone,
        QuestionnaireInit,
        QuestionnaireReady,
	    QuestionnarieReject,
        QuestionnaireFailWithServer,
        QuestionnaireFailWithLowVersion,
        Activing
	}
}
