using System;
using Zalvotia.Ics.Grouting.Enums;
using Volo.Abp.Application.Dtos;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Grouting.Records.Etos;

/// <summary>
/// Event payload for a record. Unlike the detail event it has no Serializable attribute.
/// </summary>
public class GroutingRecordEto :EntityDto<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    
    public string DeviceNo { get; set; }
    /// <summary>
    /// 桥梁编号
    /// </summary>
    public string BridgeNo { get; set; }
    /// <summary>
    /// 记录时间
    /// </summary>
    public DateTime RecordTime { get; set; }
    /// <summary>
    /// 服务器接收到的时间
    /// </summary>
    public DateTime ServerTime { get; set; }
    /// <summary>
    /// 施工单位
    /// </summary>
    public string ContractingUnit { get; set; }
    /// <summary>
    /// 监理单位
    /// </summary>
    public string SupervisionUnit { get; set; }
    /// <summary>
    /// 工程项目
    /// </summary>
    public string Project { get; set; }
    /// <summary>
    /// 工程名称
    /// </summary>
    public string Engineering { get; set; }

    /// <summary>
    /// Identifies the grouting machine that sent the record, beside its device number.
    /// </summary>
    public Guid ClientId { get; set; }
    public GroutingAlarmState AlarmState { get; set; }
}
