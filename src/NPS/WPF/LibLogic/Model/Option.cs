/*
 * One question choice; DataMappingHelper shows its remark in brackets after the name.
 */
using System.Runtime.Serialization;

namespace NPS.WPF.LibLogic.Model
{
	[DataContract]
	public class Option
	{
		[DataMember(Name = "name")]
		public string Name { get; set; }//选项的value
		[DataMember(Name = "remark")]
		public string Remark { get; set; }//选项的备注
	}
}
