using System;
using System.Collections.Generic;

namespace Zalvotia.Ics.Grouting.Records.Dtos;

/// <summary>
/// Upload body for one record and all its holes; Details may be null or empty if the sender leaves
/// it out.
/// </summary>
[Serializable]
public class CreateUpdateGroutingRecordDto
{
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
    
    public Guid ClientId { get; set; }
    
    /// <summary>
    /// Holes listed in the same upload as the record.
    /// </summary>
    public List<CreateGroutingDetailDto> Details { get; set; }
}
