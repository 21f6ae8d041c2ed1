/*
 * Feature names, each prefixed with the group name, so EnableModule is
 * "Ics.Grouting.EnableModule". GetAll collects every public constant by reflection, including
 * GroupName itself.
 */
using Volo.Abp.Reflection;

namespace Zalvotia.Ics.Grouting.Features;

public class GroutingFeatures
{
    public const string GroupName = "Ics.Grouting";
    /// <summary>
    /// 启用模块
    /// </summary>
    public const string EnableModule = GroupName + ".EnableModule";
    /// <summary>
    /// 启用导入数据功能
    /// </summary>
    public const string EnableImportData = GroupName + ".EnableImportData";
    
    public static string[] GetAll()
    {
        return ReflectionHelper.GetPublicConstantsRecursively(typeof(GroutingFeatures));
    }
}
