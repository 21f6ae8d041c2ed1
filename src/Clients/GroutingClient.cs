using System;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Grouting.Clients;

public class GroutingClient : IMultiTenant
{
    public Guid Id { get; set; }

    public Guid? TenantId { get; set; }

    public string Name { get; set; }

    public string DeviceNo { get; set; }

    public string Remark { get; set; }

    public string SmsPhoneNumbers { get; set; }

    public double MaxWaterBinderRatio { get; set; }

    public double MinWaterBinderRatio { get; set; }

    public int MinLoadHoldingTime { get; set; }

    public double MinPressure { get; set; }

    public double MaxPressure { get; set; }

    public DateTime CreationTime { get; set; }

    public DateTime? LastModificationTime { get; set; }

    public bool IsDeleted { get; set; }

    public DateTime? DeletionTime { get; set; }
}
