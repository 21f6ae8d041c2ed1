/*
 * Creates, reads, updates and soft-deletes clients for the current tenant. Each method first
 * checks a client permission and then works on DbContext.Clients. That set's query filter hides
 * clients of other tenants and deleted ones. Results are mapped to DTOs with Mapster.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization.Permissions;
using Zalvotia.Ics.Grouting.Clients.Dtos;
using Zalvotia.Ics.Grouting.EntityFrameworkCore;
using Zalvotia.Ics.Grouting.Permissions;

namespace Zalvotia.Ics.Grouting.Clients;

public class GroutingClientAppService(GroutingDbContext dbContext, IPermissionChecker permissionChecker)
    : GroutingAppService(dbContext, permissionChecker), IGroutingClientAppService
{
    public async Task<GroutingClientDto> GetAsync(Guid id)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingClient.Default);
        return (await GetEntityAsync<GroutingClient>(id)).Adapt<GroutingClientDto>();
    }

    public async Task<PagedResultDto<GroutingClientDto>> GetListAsync(PagedAndSortedResultRequestDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingClient.Default);
        // Sorts by Name unless the caller gives a sort string; the total is a separate count of
        // all visible clients, not only this page.
        var clients = await SortAndPage(DbContext.Clients, input, "Name").ToListAsync();
        return new PagedResultDto<GroutingClientDto>(await DbContext.Clients.CountAsync(),
            clients.Adapt<List<GroutingClientDto>>());
    }

    public async Task<List<GroutingClientDto>> GetAllListAsync()
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingClient.Default);
        return (await DbContext.Clients.ToListAsync()).Adapt<List<GroutingClientDto>>();
    }

    public async Task<GroutingClientDto> CreateAsync(CreateUpdateGroutingClientDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingClient.Create);
        // Whatever TenantId the mapped entity holds, GroutingDbContext.SaveChangesAsync overwrites
        // it with the current tenant on insert.
        var client = input.Adapt<GroutingClient>();
        client.CreationTime = DateTime.Now;
        DbContext.Clients.Add(client);
        await DbContext.SaveChangesAsync();
        return client.Adapt<GroutingClientDto>();
    }

    public async Task<GroutingClientDto> UpdateAsync(Guid id, CreateUpdateGroutingClientDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingClient.Update);
        var client = await GetEntityAsync<GroutingClient>(id);
        // Mapping into the tracked entity lets SaveChangesAsync write the changed columns.
        input.Adapt(client);
        client.LastModificationTime = DateTime.Now;
        await DbContext.SaveChangesAsync();
        return client.Adapt<GroutingClientDto>();
    }

    public async Task DeleteAsync(Guid id)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingClient.Delete);
        var client = await GetEntityAsync<GroutingClient>(id);
        // Soft delete: the row stays in the table, but the client query filter leaves it out of
        // later queries on Clients.
        client.IsDeleted = true;
        client.DeletionTime = DateTime.Now;
        await DbContext.SaveChangesAsync();
    }
}
