// Stands in for ABP's permissions; no sign-in: a defined permission is granted unless its state checkers refuse it.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Localization;
using Volo.Abp.SimpleStateChecking;

namespace Volo.Abp.Authorization.Permissions;

public interface IPermissionDefinitionProvider
{
    void Define(IPermissionDefinitionContext context);
}

public abstract class PermissionDefinitionProvider : IPermissionDefinitionProvider, ITransientDependency
{
    public abstract void Define(IPermissionDefinitionContext context);
}

public interface IPermissionDefinitionContext
{
    PermissionGroupDefinition AddGroup(string name, LocalizableString displayName);
}

public class PermissionDefinition(string name) : IHasSimpleStateCheckers<PermissionDefinition>
{
    private readonly List<PermissionDefinition> _children = new();

    public string Name { get; } = name;

    public List<ISimpleStateChecker<PermissionDefinition>> StateCheckers { get; } = new();

    /// <summary>
    /// The display name is dropped, whereas ABP keeps it on the definition.
    /// </summary>
    public PermissionDefinition AddChild(string name, LocalizableString displayName)
    {
        _children.Add(new PermissionDefinition(name));
        return _children[^1];
    }

    internal IEnumerable<PermissionDefinition> WithChildren()
    {
        return _children.SelectMany(c => c.WithChildren()).Prepend(this);
    }
}

public class PermissionGroupDefinition
{
    private readonly PermissionDefinition _root = new(null);

    public PermissionDefinition AddPermission(string name, LocalizableString displayName)
    {
        return _root.AddChild(name, displayName);
    }

    public List<PermissionDefinition> GetPermissionsWithChildren()
    {
        return _root.WithChildren().Skip(1).ToList();
    }
}

public interface IPermissionChecker
{
    Task<bool> IsGrantedAsync(string name);
}

public class PermissionChecker : IPermissionChecker, IPermissionDefinitionContext, ITransientDependency
{
    private readonly List<PermissionGroupDefinition> _groups = new();
    private readonly ISimpleStateCheckerManager<PermissionDefinition> _stateCheckerManager;

    public PermissionChecker(IEnumerable<IPermissionDefinitionProvider> providers,
        ISimpleStateCheckerManager<PermissionDefinition> stateCheckerManager)
    {
        _stateCheckerManager = stateCheckerManager;
        foreach (var provider in providers)
        {
            provider.Define(this);
        }
    }

    public PermissionGroupDefinition AddGroup(string name, LocalizableString displayName)
    {
        // The group name is discarded, so a repeated group name is accepted here, whereas ABP
        // throws.
        _groups.Add(new PermissionGroupDefinition());
        return _groups[^1];
    }

    /// <summary>
    /// Unlike ABP's checker, this asks no permission value providers and does not check the
    /// permission's multi-tenancy side.
    /// </summary>
    public async Task<bool> IsGrantedAsync(string name)
    {
        var permission = _groups.SelectMany(g => g.GetPermissionsWithChildren()).FirstOrDefault(p => p.Name == name);
        return permission != null && await _stateCheckerManager.IsEnabledAsync(permission);
    }
}
