/*
 * Registers the grouting feature group with two toggle features that are off by default. Their
 * names come from GroutingFeatures and their display texts come from GroutingResource.
 */
using Zalvotia.Ics.Grouting.Localization;
using Volo.Abp.Features;
using Volo.Abp.Localization;
using Volo.Abp.Validation.StringValues;

namespace Zalvotia.Ics.Grouting.Features;

public class GroutingFeatureDefinitionProvider : FeatureDefinitionProvider
{
    public override void Define(IFeatureDefinitionContext context)
    {
        var featureGroup = context.AddGroup(GroutingFeatures.GroupName, L("Grouting"));
        // The default is the string "False" from false.ToString(). The two trailing true arguments
        // are ABP's isVisibleToClients and isAvailableToHost flags.
        featureGroup.AddFeature(GroutingFeatures.EnableModule, false.ToString(),
            L("Feature:EnableModule"), L("Feature:EnableModuleDescription"),
            new ToggleStringValueType(), true, true);
        
        featureGroup.AddFeature(GroutingFeatures.EnableImportData, false.ToString(),
            L("Feature:EnableImportData"), L("Feature:EnableImportDataDescription"),
            new ToggleStringValueType(), true, true);
    }
    
    private static LocalizableString L(string name)
    {
        return LocalizableString.Create<GroutingResource>(name);
    }
}
