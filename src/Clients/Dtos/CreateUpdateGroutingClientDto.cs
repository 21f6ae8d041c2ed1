/*
 * Input for creating or updating a grouting client: identity fields, a free-text phone list, and
 * minimum and maximum limits on water-binder ratio and pressure, plus a minimum load-holding time.
 */
using System;

namespace Zalvotia.Ics.Grouting.Clients.Dtos;

[Serializable]
public class CreateUpdateGroutingClientDto
{
	public string Name { get; set; }

	public string DeviceNo { get; set; }

	public string Remark { get; set; }

	public string SmsPhoneNumbers { get; set; }
	
	public double MaxWaterBinderRatio { get; set; }

	public double MinWaterBinderRatio { get; set; }
	
	/// <summary>
	/// 最小稳压时间
	/// </summary>
	public int MinLoadHoldingTime { get; set; }
	/// <summary>
	/// 最小压力
	/// </summary>
	public double MinPressure { get; set; }
	
	/// <summary>
	/// 最大压力
	/// </summary>
	public double MaxPressure { get; set; }
}
