// Stands in for ABP's multi-tenancy and tenant management: tenants come from the Tenants setting.
using System;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Configuration;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy;

public interface IMultiTenant
{
    Guid? TenantId { get; }
}

public interface ICurrentTenant
{
    Guid? Id { get; }

    bool IsAvailable { get; }
}

// An AsyncLocal, so that every scope of a request sees the tenant that the request made current.
public class CurrentTenant : ICurrentTenant, ISingletonDependency
{
    private readonly AsyncLocal<Guid?> _id = new();

    public Guid? Id
    {
        get => _id.Value;
        set => _id.Value = value;
    }

    public bool IsAvailable => Id.HasValue;
}

public class ConfigurationTenantStore(IConfiguration configuration) : ITransientDependency
{
    public IConfigurationSection Find(string idOrName)
    {
        return configuration.GetSection("Tenants").GetChildren().FirstOrDefault(t =>
            string.Equals(t["Id"], idOrName, StringComparison.OrdinalIgnoreCase) || t["Name"] == idOrName);
    }
}
