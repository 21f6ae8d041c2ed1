// Stands in for ABP's feature definitions and its feature management module: a tenant's values come
// from the Tenants setting, else the feature's default.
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

public class FeatureGroupDefinition
{
    internal Dictionary<string, string> Defaults { get; } = new();

    public void AddFeature(string name, string defaultValue, LocalizableString displayName,
        LocalizableString description, ToggleStringValueType valueType, bool isVisibleToClients,
        bool isAvailableToHost)
    {
        Defaults[name] = defaultValue;
    }
}

public class FeatureDefinitionManager : IFeatureDefinitionContext, ISingletonDependency
{
    private readonly List<FeatureGroupDefinition> _groups = new();

    public FeatureDefinitionManager(IEnumerable<IFeatureDefinitionProvider> providers)
    {
        foreach (var provider in providers)
        {
            provider.Define(this);
        }
    }

    public FeatureGroupDefinition AddGroup(string name, LocalizableString displayName)
    {
        var group = new FeatureGroupDefinition();
        _groups.Add(group);
        return group;
    }

    public string GetDefaultOrNull(string name)
    {
        return _groups.Find(g => g.Defaults.ContainsKey(name))?.Defaults[name];
    }
}

public interface IFeatureChecker
{
    Task<bool> IsEnabledAsync(string name);
}

public class FeatureChecker : IFeatureChecker, ITransientDependency
{
    private readonly FeatureDefinitionManager _definitions;
    private readonly ICurrentTenant _currentTenant;
    private readonly ConfigurationTenantStore _tenantStore;

    public FeatureChecker(FeatureDefinitionManager definitions, ICurrentTenant currentTenant,
        ConfigurationTenantStore tenantStore)
    {
        _definitions = definitions;
        _currentTenant = currentTenant;
        _tenantStore = tenantStore;
    }

    public Task<bool> IsEnabledAsync(string name)
    {
        var value = _currentTenant.IsAvailable ? _tenantStore.Find(_currentTenant.Id.ToString())?["Features:" + name] : null;
        value ??= _definitions.GetDefaultOrNull(name);
        return Task.FromResult(string.Equals(value, "true", StringComparison.OrdinalIgnoreCase));
    }
}
