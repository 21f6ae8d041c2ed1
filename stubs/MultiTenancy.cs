// Stands in for ABP's multi-tenancy and tenant management modules: tenants are listed in the Tenants
// setting (Id, Name, Features), and the host makes one current per request.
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

/// <summary>
/// Kept in an AsyncLocal, so that every scope of a request sees the tenant the request made current.
/// </summary>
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

public class ConfigurationTenantStore : ITransientDependency
{
    private readonly IConfiguration _configuration;

    public ConfigurationTenantStore(IConfiguration configuration)
    {
        _configuration = configuration;
    }

    public IConfigurationSection Find(string idOrName)
    {
        return _configuration.GetSection("Tenants").GetChildren().FirstOrDefault(t =>
            string.Equals(t["Id"], idOrName, StringComparison.OrdinalIgnoreCase) || t["Name"] == idOrName);
    }
}
