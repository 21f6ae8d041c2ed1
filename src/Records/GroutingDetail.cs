using System;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Grouting.Enums;

namespace Zalvotia.Ics.Grouting.Records;

public class GroutingDetail : IMultiTenant
{
    public Guid Id { get; set; }

    public Guid? TenantId { get; set; }

    public Guid RecordId { get; set; }

    public string DeviceNo { get; set; }

    public string BridgeNo { get; set; }

    public string HoleLocation { get; set; }

    public DateTime BeginTime { get; set; }

    public DateTime EndTime { get; set; }

    public int State { get; set; }

    public double Pressure { get; set; }

    public double BackPressure { get; set; }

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

    public GroutingAlarmState AlarmState { get; set; }
}
