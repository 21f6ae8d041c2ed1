using System;
using System.ComponentModel.DataAnnotations;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Grouting.Records.Dtos
{
    /// <summary>
    /// Marked Serializable so the same shape can be created from input or updated in place; no
    /// DataAnnotations attributes are applied, so nothing here rejects empty strings or zero
    /// values.
    /// </summary>
    [Serializable]
    public class CreateUpdateGroutingDetailDto
    {
        /// <summary>
        /// DeviceNo, BridgeNo and HoleLocation are plain strings with no length or required
        /// constraint, so null is accepted at this level.
        /// </summary>
        public string DeviceNo { get; set; }
        /// <summary>
        /// RecordId is a non-nullable Guid, so an omitted value arrives as Guid.Empty rather than
        /// null, and callers must check for that themselves.
        /// </summary>
        public Guid RecordId { get; set; }
        public string BridgeNo { get; set; }
        /// <summary>
        /// BeginTime and EndTime below are independent values; nothing here enforces that the end
        /// follows the start.
        /// </summary>
        public string HoleLocation { get; set; }
        /// <summary>
        /// 灌浆开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// 灌浆结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 工作状态（0=最大加压，1=稳压，2=灌浆）
        /// </summary>
        public Int32 State { get; set; }
        /// <summary>
        /// 压力
        /// </summary>
        public Double Pressure { get; set; }
        /// <summary>
        /// 回浆压力
        /// </summary>
        public Double BackPressure { get; set; }
        /// <summary>
        /// 最大压力稳压时间
        /// </summary>
        public Double LoadHoldingTime { get; set; }
        /// <summary>
        /// 灌浆搅拌时间
        /// </summary>
        public Double MixTime { get; set; }
        /// <summary>
        /// 水胶比
        /// </summary>
        public Double WaterBinderRatio { get; set; }
        /// <summary>
        /// 设计配比 - 水泥
        /// </summary>
        public Double MixProportion_SN { get; set; }
        /// <summary>
        /// 设计配比 - 减水剂
        /// </summary>
        public Double MixProportion_YJJ { get; set; }
        /// <summary>
        /// 设计配比 - 水
        /// </summary>
        public Double MixProportion_S { get; set; }
        /// <summary>
        /// 灌注类型
        /// 1-新建正式孔；2-重灌补孔；3-重灌备孔
        /// </summary>
        public String GroutingType { get; set; }
        /// <summary>
        /// 设计用量
        /// </summary>
        public Double DesignTotal { get; set; }
        /// <summary>
        /// 搅拌机设计搅拌时间
        /// </summary>
        public int DesignMixTime { get; set; }
        /// <summary>
        /// 实际配比 - 水
        /// </summary>
        public Double Actual_S { get; set; }
        /// <summary>
        /// 实际配比 - 减水剂
        /// </summary>
        public Double Actual_YJJ { get; set; }
        /// <summary>
        /// 实际配比 - 水泥
        /// </summary>
        public Double Actual_SN { get; set; }
        /// <summary>
        /// 注浆量
        /// </summary>
        public Double Volume { get; set; }
        /// <summary>
        /// GroutingTime is a 64-bit integer, unlike the DateTime BeginTime and EndTime and the
        /// Double mix and hold times, so it cannot be assigned from them directly; any conversion
        /// must be done explicitly by the caller.
        /// </summary>
        public Int64 GroutingTime { get; set; }
        /// <summary>
        /// 设计孔序
        /// </summary>
        public String HoleSequence { get; set; }
        /// <summary>
        /// 设计孔深
        /// </summary>
        public int HoleLength { get; set; }
        /// <summary>
        /// 注浆孔位置
        /// </summary>
        public String GroutingHolePosition { get; set; }
        ///<summary>
        /// 排浆管位置
        /// </summary>
        public String DrainPosition { get; set; }
        /// <summary>
        /// 设计孔口最大压力
        /// </summary>
        public Double DesignPressure { get; set; }
        /// <summary>
        /// 设计孔口回浆压力
        /// </summary>
        public Double DesignBackPressure { get; set; }
        /// <summary>
        /// 外溢情况描述
        /// </summary>
        public String OverflowCondition { get; set; }
        /// <summary>
        /// 超压情况描述
        /// </summary>
        public String PassingSituation { get; set; }
        /// <summary>
        /// 漏浆情况描述
        /// </summary>
        public String SlurryDischargeSituation { get; set; }
    }
}
