// Stands in for ABP's authorization module; the host answers AbpAuthorizationException 403.
using Volo.Abp.Modularity;

namespace Volo.Abp.Authorization;

public class AbpAuthorizationModule : AbpModule
{
}

public class AbpAuthorizationException(string message) : AbpException(message);
