/*
 * Reply to an activation request, read from the keys res and reason.
 */
using System.Runtime.Serialization;

namespace NPS.WPF.LibLogic.Model
{
	[DataContract]
	public class ActivedResult
	{

		[DataMember(Name = "res")]
		public string Res { get; set; }//请求激活结果
		[DataMember(Name = "reason")]
		public string Reason { get; set; }//请求激活失败原因
	}

}
