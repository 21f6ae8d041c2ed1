/*
 * Builds the grouting permission tree and gates each permission on a feature. Record, alarm-record
 * and client permissions and their children are added first. The loop then walks the flattened
 * tree and attaches one of two shared checkers, so gating reaches only permissions added before
 * the loop.
 */
using Zalvotia.Ics.Grouting.Features;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.Features;
using Volo.Abp.Localization;
using Volo.Abp.MultiTenancy;

namespace Zalvotia.Ics.Grouting.Permissions;

public class GroutingPermissionDefinitionProvider : PermissionDefinitionProvider
{
    public override void Define(IPermissionDefinitionContext context)
    {
        var groutingGroup = context.AddGroup(GroutingPermissions.GroupName,
            L("Permission:Grouting"));

        var recordsPermission = groutingGroup.AddPermission(GroutingPermissions.GroutingRecord.Default,
            L("Permission:GroutingRecord"));
        recordsPermission.AddChild(GroutingPermissions.GroutingRecord.ViewAlarm, L("Permission:ViewAlarm"));
        recordsPermission.AddChild(GroutingPermissions.GroutingRecord.Import, L("Permission:Import"));
        recordsPermission.AddChild(GroutingPermissions.GroutingRecord.Retransmission, L("Permission:Retransmission"));
        recordsPermission.AddChild(GroutingPermissions.GroutingRecord.CheckAlarmState, L("Permission:CheckAlarmState"));
        
        // Alarm records get a single permission with no children.
        groutingGroup.AddPermission(GroutingPermissions.GroutingAlarmRecord.Default, L("Permission:GroutingAlarmRecord"));
        
        
        var clientsPermission = groutingGroup.AddPermission(GroutingPermissions.GroutingClient.Default,
            L("Permission:GroutingClient"));

        clientsPermission.AddChild(GroutingPermissions.GroutingClient.Create, L("Permission:Create"));
        clientsPermission.AddChild(GroutingPermissions.GroutingClient.Update, L("Permission:Update"));
        clientsPermission.AddChild(GroutingPermissions.GroutingClient.Delete, L("Permission:Delete"));
        
        // One checker is created per feature and reused for every permission that needs it.
        var moduleSimpleStateChecker = new GroutingFeatureSimpleStateChecker(GroutingFeatures.EnableModule);
        var importSimpleStateChecker = new GroutingFeatureSimpleStateChecker(
            GroutingFeatures.EnableImportData);
        // GetPermissionsWithChildren yields parents and children alike, so each child receives its
        // own checker in this loop.
        foreach (var item in groutingGroup.GetPermissionsWithChildren())
        {
            // Client creation and record import require EnableImportData, and every other
            // permission, parents included, requires EnableModule. For example,
            // Grouting.GroutingClient is checked against EnableModule, while its Create child is
            // checked against EnableImportData.
            switch (item.Name)
            {
                case GroutingPermissions.GroutingClient.Create:
                case GroutingPermissions.GroutingRecord.Import:
                    item.StateCheckers.Add(importSimpleStateChecker);
                    break;
                default:
                    item.StateCheckers.Add(moduleSimpleStateChecker);
                    break;
            }
        }
    }
    
    private static LocalizableString L(string name)
    {
        return LocalizableString.Create<Localization.GroutingResource>(name);
    }
}
