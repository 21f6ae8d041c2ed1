/*
 * Empty ABP module; it adds no services or configuration itself.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.Grouting;

public class GroutingDomainSharedModule : AbpModule
{
}
