// Stands in for ABP's features: a tenant's value from the Tenants setting, else the default.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Localization;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Validation.StringValues;

namespace Volo.Abp.Features;

public interface IFeatureDefinitionProvider
{
    void Define(IFeatureDefinitionContext context);
}

public abstract class FeatureDefinitionProvider : IFeatureDefinitionProvider, ITransientDependency
{
    public abstract void Define(IFeatureDefinitionContext context);
}

public interface IFeatureDefinitionContext
{
    FeatureGroupDefinition AddGroup(string name, LocalizableString displayName);
}

public class FeatureGroupDefinition(Dictionary<string, string> defaults)
{
    public void AddFeature(string name, string defaultValue, LocalizableString displayName,
        LocalizableString description, ToggleStringValueType valueType, bool isVisibleToClients,
        bool isAvailableToHost)
    {
        // Only the default is kept, whereas ABP also stores the display text, value type and
        // visibility flags given here.
        defaults[name] = defaultValue;
    }
}

public interface IFeatureChecker
{
    Task<bool> IsEnabledAsync(string name);
}

public class FeatureChecker : IFeatureChecker, IFeatureDefinitionContext, ITransientDependency
{
    private readonly Dictionary<string, string> _defaults = new();
    private readonly ICurrentTenant _currentTenant;
    private readonly ConfigurationTenantStore _tenantStore;

    public FeatureChecker(IEnumerable<IFeatureDefinitionProvider> providers, ICurrentTenant currentTenant,
        ConfigurationTenantStore tenantStore)
    {
        _currentTenant = currentTenant;
        _tenantStore = tenantStore;
        foreach (var provider in providers)
        {
            provider.Define(this);
        }
    }

    public FeatureGroupDefinition AddGroup(string name, LocalizableString displayName)
    {
        return new FeatureGroupDefinition(_defaults);
    }

    public Task<bool> IsEnabledAsync(string name)
    {
        // A name that no provider defined reads as off here, whereas ABP throws for an undefined
        // feature.
        var value = _currentTenant.IsAvailable ? _tenantStore.Find(_currentTenant.Id.ToString())?["Features:" + name] : null;
        value ??= _defaults.GetValueOrDefault(name);
        return Task.FromResult(string.Equals(value, "true", StringComparison.OrdinalIgnoreCase));
    }
}
