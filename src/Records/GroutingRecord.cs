using System;
using System.Collections.Generic;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Grouting.Records.Dtos;

namespace Zalvotia.Ics.Grouting.Records;

// A bridge's record from a machine, with its holes; ClientName is filled from the client, not stored.
public class GroutingRecord : GroutingRecordDto, IMultiTenant
{
    public Guid? TenantId { get; set; }

    public Guid ClientId { get; set; }

    public List<GroutingDetail> Details { get; set; } = new();
}
