// Stands in for ABP's authorization module; the host answers AbpAuthorizationException 403.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.SimpleStateChecking;

namespace Volo.Abp.Authorization;

public class AbpAuthorizationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddTransient(typeof(ISimpleStateCheckerManager<>), typeof(SimpleStateCheckerManager<>));
    }
}

public class AbpAuthorizationException : AbpException
{
    public AbpAuthorizationException(string message) : base(message)
    {
    }
}
