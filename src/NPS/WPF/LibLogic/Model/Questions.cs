/*
 * One question with its type, text, options and answer; DataMappingHelper turns Type "option" into
 * an option question and anything else into an NPS one.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NPS.WPF.LibLogic.Model
{
	[DataContract]
	public class Questions
	{
		[DataMember(Name = "id")]
		public string ID { get; set; }
		[DataMember(Name = "type")]
		public string Type { get; set; }
		[DataMember(Name = "subTitle")]
		public string SubTitle { get; set; }
		[DataMember(Name = "pictureUrl")]
		public string PictureUrl { get; set; }
		[DataMember(Name = "options")]
		public IList<Option> Options { get; set; }
		[DataMember(Name = "question")]
        public string Question { get; set; }

        /// <summary>
        /// This key is capitalized, unlike the other keys.
        /// </summary>
        [DataMember(Name = "Answer")]
		public string Answer { get; set; }
	}
}
