/*
 * Output form of a grouting client. It has the same fields as the create/update input, plus the
 * Guid id and the creation, modification and deletion audit fields inherited from
 * FullAuditedEntityDto.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Grouting.Clients.Dtos;

[Serializable]
public class GroutingClientDto : FullAuditedEntityDto<Guid>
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
