/*
 * Reads and upserts the holes of grouting records, and every method checks GroutingRecord.Default
 * first. Reads go straight to DbContext.Details, which is filtered to the current tenant. The
 * upsert goes through GroutingRecordManager, so the whole record's alarm state is recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization.Permissions;
using Zalvotia.Ics.Grouting.EntityFrameworkCore;
using Zalvotia.Ics.Grouting.Permissions;
using Zalvotia.Ics.Grouting.Records.Dtos;

namespace Zalvotia.Ics.Grouting.Records;

public class GroutingDetailAppService(GroutingDbContext dbContext, IPermissionChecker permissionChecker,
    GroutingRecordManager recordManager) : GroutingAppService(dbContext, permissionChecker), IGroutingDetailAppService
{
    public async Task<GroutingDetailDto> GetAsync(Guid id)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        return (await GetEntityAsync<GroutingDetail>(id)).Adapt<GroutingDetailDto>();
    }

    public async Task<PagedResultDto<GroutingDetailDto>> GetListAsync(PagedAndSortedResultRequestDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        // Defaults to BeginTime order; the total counts the holes of every record, not one
        // record's.
        var details = await SortAndPage(DbContext.Details, input, "BeginTime").ToListAsync();
        return new PagedResultDto<GroutingDetailDto>(await DbContext.Details.CountAsync(),
            details.Adapt<List<GroutingDetailDto>>());
    }

    public async Task<List<GroutingDetailDto>> GetAllListAsync(Guid recordId)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        // Returns an empty list when the record has no holes or is not visible.
        return (await DbContext.Details.Where(d => d.RecordId == recordId).OrderBy(d => d.BeginTime).ToListAsync())
            .Adapt<List<GroutingDetailDto>>();
    }

    public async Task UpdateOrCreateAsync(CreateGroutingDetailDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        // Loads the record with all its holes so the upsert can match by HoleLocation and re-check
        // every hole; an unknown RecordId gives 404.
        var record = await recordManager.GetWithDetailsAsync(input.RecordId);
        var details = await recordManager.UpdateOrAddDetailsAsync(record, new[] { input });
        // details[0] is the hole for this one input, and only its event is published here.
        await recordManager.PublishAsync(details[0]);
    }
}
