// Stands in for ABP's permission definitions and its identity module's permission checker. There is
// no sign-in: every defined permission is granted unless one of its state checkers refuses it.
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

public class PermissionDefinition : IHasSimpleStateCheckers<PermissionDefinition>
{
    public PermissionDefinition(string name)
    {
        Name = name;
    }

    public string Name { get; }

    public List<PermissionDefinition> Children { get; } = new();

    public List<ISimpleStateChecker<PermissionDefinition>> StateCheckers { get; } = new();

    public PermissionDefinition AddChild(string name, LocalizableString displayName)
    {
        var child = new PermissionDefinition(name);
        Children.Add(child);
        return child;
    }
}

public class PermissionGroupDefinition
{
    private readonly List<PermissionDefinition> _permissions = new();

    public PermissionDefinition AddPermission(string name, LocalizableString displayName)
    {
        var permission = new PermissionDefinition(name);
        _permissions.Add(permission);
        return permission;
    }

    public List<PermissionDefinition> GetPermissionsWithChildren()
    {
        var all = new List<PermissionDefinition>();
        var pending = new Stack<PermissionDefinition>(_permissions);
        while (pending.TryPop(out var permission))
        {
            all.Add(permission);
            permission.Children.ForEach(pending.Push);
        }
        return all;
    }
}

public class PermissionDefinitionManager : IPermissionDefinitionContext, ISingletonDependency
{
    private readonly List<PermissionGroupDefinition> _groups = new();

    public PermissionDefinitionManager(IEnumerable<IPermissionDefinitionProvider> providers)
    {
        foreach (var provider in providers)
        {
            provider.Define(this);
        }
    }

    public PermissionGroupDefinition AddGroup(string name, LocalizableString displayName)
    {
        var group = new PermissionGroupDefinition();
        _groups.Add(group);
        return group;
    }

    public PermissionDefinition GetOrNull(string name)
    {
        return _groups.SelectMany(g => g.GetPermissionsWithChildren()).FirstOrDefault(p => p.Name == name);
    }
}

public interface IPermissionChecker
{
    Task<bool> IsGrantedAsync(string name);
}

public class PermissionChecker : IPermissionChecker, ITransientDependency
{
    private readonly PermissionDefinitionManager _definitions;
    private readonly ISimpleStateCheckerManager<PermissionDefinition> _stateCheckerManager;

    public PermissionChecker(PermissionDefinitionManager definitions,
        ISimpleStateCheckerManager<PermissionDefinition> stateCheckerManager)
    {
        _definitions = definitions;
        _stateCheckerManager = stateCheckerManager;
    }

    public async Task<bool> IsGrantedAsync(string name)
    {
        var permission = _definitions.GetOrNull(name);
        return permission != null && await _stateCheckerManager.IsEnabledAsync(permission);
    }
}
