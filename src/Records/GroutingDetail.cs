/*
 * Stored hole of a record: the detail input fields plus its own Id, tenant and computed alarm
 * state.
 */
using System;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Grouting.Enums;
using Zalvotia.Ics.Grouting.Records.Dtos;

namespace Zalvotia.Ics.Grouting.Records;

public class GroutingDetail : CreateGroutingDetailDto, IMultiTenant
{
    public Guid Id { get; set; }

    public Guid? TenantId { get; set; }

    public GroutingAlarmState AlarmState { get; set; }
}
