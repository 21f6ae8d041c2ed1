/*
 * Enables or disables a permission according to one feature name. With no current tenant the
 * permission stays enabled; otherwise the feature checker decides for the current tenant.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.Features;
using Volo.Abp.MultiTenancy;
using Volo.Abp.SimpleStateChecking;

namespace Zalvotia.Ics.Grouting.Permissions;

public class GroutingFeatureSimpleStateChecker : ISimpleStateChecker<PermissionDefinition>
{
    private readonly string _featureName;

    public GroutingFeatureSimpleStateChecker(string featureName)
    {
        // The provider shares one instance across many permissions, so the instance keeps only the
        // feature name it was given.
        _featureName = featureName;
    }
    
    public async Task<bool> IsEnabledAsync(SimpleStateCheckerContext<PermissionDefinition> context)
    {

        if (!context.ServiceProvider.GetRequiredService<ICurrentTenant>().IsAvailable)
        {
            return true;
        }

        //需要根据租户去验证功能
        return await context.ServiceProvider.GetRequiredService<IFeatureChecker>().IsEnabledAsync(_featureName);
    }
}
