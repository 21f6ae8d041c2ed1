/*
 * Base class for the application services. It holds the shared GroutingDbContext and gives helpers
 * to check a permission, load one entity by key, and apply sorting and paging to a query.
 */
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

public abstract class GroutingAppService(GroutingDbContext dbContext, IPermissionChecker permissionChecker)
    : IApplicationService, ITransientDependency
{
    protected GroutingDbContext DbContext { get; } = dbContext;

    protected async Task CheckPolicyAsync(string name)
    {
        if (!await permissionChecker.IsGrantedAsync(name))
        {
            // The host middleware turns this exception into a 403 response.
            throw new AbpAuthorizationException($"The permission {name} is not granted.");
        }
    }

    protected async Task<TEntity> GetEntityAsync<TEntity>(Guid id) where TEntity : class
    {
        // A missing key becomes EntityNotFoundException, which the host maps to 404.
        return await DbContext.Set<TEntity>().FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);
    }

    protected static IQueryable<T> SortAndPage<T>(IQueryable<T> query, PagedAndSortedResultRequestDto input,
        string defaultSorting)
    {
        // Sorting is a Dynamic LINQ string such as "Name desc". With SkipCount 20 and
        // MaxResultCount 10, the query returns items 21 to 30.
        return query.OrderBy(string.IsNullOrWhiteSpace(input.Sorting) ? defaultSorting : input.Sorting)
            .PageBy(input.SkipCount, input.MaxResultCount);
    }
}
