using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Authorization;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Zalvotia.Ics.Grouting.EntityFrameworkCore;

namespace Zalvotia.Ics.Grouting;

public abstract class GroutingAppService : IApplicationService, ITransientDependency
{
    private readonly IPermissionChecker _permissionChecker;

    protected GroutingAppService(GroutingDbContext dbContext, IPermissionChecker permissionChecker)
    {
        DbContext = dbContext;
        _permissionChecker = permissionChecker;
    }

    protected GroutingDbContext DbContext { get; }

    protected async Task CheckPolicyAsync(string name)
    {
        if (!await _permissionChecker.IsGrantedAsync(name))
        {
            throw new AbpAuthorizationException($"The permission {name} is not granted.");
        }
    }

    protected async Task<TEntity> GetEntityAsync<TEntity>(Guid id) where TEntity : class
    {
        return await DbContext.Set<TEntity>().FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);
    }

    protected static IQueryable<T> SortAndPage<T>(IQueryable<T> query, PagedAndSortedResultRequestDto input,
        string defaultSorting)
    {
        return query.OrderBy(string.IsNullOrWhiteSpace(input.Sorting) ? defaultSorting : input.Sorting)
            .PageBy(input.SkipCount, input.MaxResultCount);
    }
}
