/*
 * Permission name constants in nested classes, each name built by appending to its parent, so
 * GroutingRecord.Import is "Grouting.GroutingRecord.Import". GetAll reflects over this class and
 * its nested classes and returns every public constant value.
 */
using Volo.Abp.Reflection;

namespace Zalvotia.Ics.Grouting.Permissions;

public class GroutingPermissions
{
    /// <summary>
    /// This name prefixes every permission below, so changing it renames them all.
    /// </summary>
    public const string GroupName = "Grouting"; //Identify the existing permission group

    public class GroutingRecord
    {
        public const string Default = GroupName + ".GroutingRecord";
        
        public const string ViewAlarm = Default + ".ViewAlarm";
        
        public const string Import = Default + ".Import";

        public const string Retransmission = Default + ".Retransmission";
        
        public const string CheckAlarmState = Default + ".CheckAlarmState";
    }
    
    public class GroutingClient
    {
        public const string Default = GroupName + ".GroutingClient";

        public const string Update = Default + ".Update";
        public const string Create = Default + ".Create";
        public const string Delete = Default + ".Delete";
    }
    
    public class GroutingAlarmRecord
    {
        public const string Default = GroupName + ".GroutingAlarmRecord";
    }

    public static string[] GetAll()
    {
        return ReflectionHelper.GetPublicConstantsRecursively(typeof(GroutingPermissions));
    }
}
