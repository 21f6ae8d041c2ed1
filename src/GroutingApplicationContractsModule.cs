/*
 * Empty ABP module whose DependsOn attribute makes the listed modules load before it.
 */
using Zalvotia.Ics.Grouting.Localization;
using Volo.Abp.Application;
using Volo.Abp.Authorization;
using Volo.Abp.Modularity;
using Volo.Abp.Validation;

namespace Zalvotia.Ics.Grouting;

[DependsOn(typeof(GroutingDomainSharedModule),
    typeof(AbpDddApplicationContractsModule),
    typeof(AbpAuthorizationModule)
)]
public class GroutingApplicationContractsModule : AbpModule
{
 
}
