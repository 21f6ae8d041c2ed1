using System;
using System.Collections.Generic;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Grouting.Enums;

namespace Zalvotia.Ics.Grouting.Records;

public class GroutingRecord : IMultiTenant
{
    public Guid Id { get; set; }

    public Guid? TenantId { get; set; }

    public string DeviceNo { get; set; }

    public Guid ClientId { get; set; }

    public string BridgeNo { get; set; }

    public DateTime RecordTime { get; set; }

    public DateTime ServerTime { get; set; }

    public string ContractingUnit { get; set; }

    public string SupervisionUnit { get; set; }

    public string Project { get; set; }

    public string Engineering { get; set; }

    public GroutingAlarmState AlarmState { get; set; }

    public List<GroutingDetail> Details { get; set; } = new();
}
