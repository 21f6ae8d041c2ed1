/*
 * Record list types: the record output DTO with client name and alarm state, the paging request
 * with optional filters, and a per-day report row.
 */
using System;
using Zalvotia.Ics.Grouting.Enums;
using Zalvotia.Ics.Grouting.Utils;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Content;

namespace Zalvotia.Ics.Grouting.Records.Dtos
{
    [Serializable]
    public class GroutingRecordDto : EntityDto<Guid>
    {
        public string DeviceNo { get; set; }

        /// <summary>
        /// ClientName exists only on this output; the create/update input carries ClientId instead.
        /// </summary>
        public string ClientName { get; set; }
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
        ///  施工单位
        /// </summary>
        public string ContractingUnit { get; set; }
        /// <summary>
        ///  监理单位
        /// </summary>
        public string SupervisionUnit { get; set; }
        /// <summary>
        ///  工程项目
        /// </summary>
        public string Project { get; set; }
        /// <summary>
        /// 工程名称
        /// </summary>
        public string Engineering { get; set; }
        
        public GroutingAlarmState AlarmState { get; set; }
    }

    /// <summary>
    /// 压浆数据分页查询
    /// </summary>
    public class GroutingRecordPagedAndSortedResultRequestDto : PagedAndSortedResultRequestDto
    {
        /// <summary>
        /// Nullable time bounds and client id let a caller leave these filters unset. OnlyAlarm
        /// defaults to false.
        /// </summary>
        public DateTime? StartTime { get; set; }
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// Declared string? so the bridge filter may be left null.
        /// </summary>
        public string? BridgeNo { get; set; }
        public bool OnlyAlarm { get; set; }

        public Guid? ClientId { get; set; }

    }
    
    /// <summary>
    /// Holds one day's totals; GetReportListAsync of the record service returns a list of these.
    /// </summary>
    [Serializable]
    public class GroutingRecordReportDto
    {
        public DateTime Day { get; set; }
        public int Count { get; set; }
        public int QualifiedCount { get; set; }
        public int UnQualifiedCount { get; set; }
    }
}
