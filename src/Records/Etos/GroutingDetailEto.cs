/*
 * Event object for a grouting detail. It carries the detail's full field set plus the tenant id
 * through IMultiTenant.
 */
using System;
using Zalvotia.Ics.Grouting.Enums;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Grouting.Records.Etos;

[Serializable]
public class GroutingDetailEto :EntityDto<Guid>, IMultiTenant
{
    /// <summary>
    /// Under ABP's multi-tenancy convention, a null TenantId means the host side.
    /// </summary>
    public Guid? TenantId { get; set; }
    
    public string DeviceNo { get; set; }
    
    /// <summary>
    /// RecordId links the detail to its parent record, whose own event object is GroutingRecordEto.
    /// </summary>
    public Guid RecordId { get; set; }
    
    public string BridgeNo { get; set; }

    public string HoleLocation { get; set; }

    public DateTime BeginTime { get; set; }

    public DateTime EndTime { get; set; }

    public int State { get; set; }

    public double Pressure { get; set; }

    public double BackPressure { get; set; }

    /// <summary>
    /// LoadHoldingTime is the same double as in the update input, not the int of the read DTO.
    /// </summary>
    public double LoadHoldingTime { get; set; }
    
    public double MixTime { get; set; }

    public double WaterBinderRatio { get; set; }

    public double MixProportion_SN { get; set; }

    public double MixProportion_YJJ { get; set; }

    public double MixProportion_S { get; set; }

    public string GroutingType { get; set; }

    public double DesignTotal { get; set; }

    public int DesignMixTime { get; set; }

    public double Actual_S { get; set; }

    public double Actual_YJJ { get; set; }

    public double Actual_SN { get; set; }

    public double Volume { get; set; }

    public long GroutingTime { get; set; }

    public string HoleSequence { get; set; }

    public int HoleLength { get; set; }

    public string GroutingHolePosition { get; set; }

    public string DrainPosition { get; set; }

    public double DesignPressure { get; set; }

    public double DesignBackPressure { get; set; }

    public string OverflowCondition { get; set; }

    public string PassingSituation { get; set; }

    public string SlurryDischargeSituation { get; set; }
    
    /// <summary>
    /// Unlike the update input, the event carries the AlarmState enum.
    /// </summary>
    public GroutingAlarmState AlarmState { get; set; }
}
