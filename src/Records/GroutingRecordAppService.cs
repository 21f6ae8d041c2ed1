/*
 * Serves records: permission-checked queries, create, read, update and delete, a seven-day report,
 * counts, re-publishing and a bulk alarm re-check. Reads use DbContext.Records, which holds only
 * the current tenant's rows. Writes that touch holes or alarm state go through
 * GroutingRecordManager. ToDtosAsync fills the unstored ClientName before mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization.Permissions;
using Zalvotia.Ics.Grouting.Clients;
using Zalvotia.Ics.Grouting.EntityFrameworkCore;
using Zalvotia.Ics.Grouting.Enums;
using Zalvotia.Ics.Grouting.Permissions;
using Zalvotia.Ics.Grouting.Records.Dtos;

namespace Zalvotia.Ics.Grouting.Records;

public class GroutingRecordAppService(GroutingDbContext dbContext, IPermissionChecker permissionChecker,
    GroutingRecordManager recordManager) : GroutingAppService(dbContext, permissionChecker), IGroutingRecordAppService
{
    public async Task<GroutingRecordDto> GetAsync(Guid id)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        // ToDtosAsync takes params, so the single entity becomes a one-element list and [0] is its
        // DTO.
        return (await ToDtosAsync(await GetEntityAsync<GroutingRecord>(id)))[0];
    }

    public async Task<PagedResultDto<GroutingRecordDto>> GetListAsync(GroutingRecordPagedAndSortedResultRequestDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        // Filtering to alarms needs ViewAlarm on top of the default permission.
        if (input.OnlyAlarm)
        {
            await CheckPolicyAsync(GroutingPermissions.GroutingRecord.ViewAlarm);
        }

        // Each WhereIf adds its filter only when its condition holds. Bridge numbers match as
        // substrings, and both time bounds are inclusive.
        return await GetPagedListAsync(DbContext.Records
            .WhereIf(input.StartTime.HasValue, r => r.RecordTime >= input.StartTime)
            .WhereIf(input.EndTime.HasValue, r => r.RecordTime <= input.EndTime)
            .WhereIf(!string.IsNullOrEmpty(input.BridgeNo), r => r.BridgeNo.Contains(input.BridgeNo))
            .WhereIf(input.OnlyAlarm, r => r.AlarmState == GroutingAlarmState.Alarm)
            .WhereIf(input.ClientId.HasValue, r => r.ClientId == input.ClientId), input);
    }

    public async Task<PagedResultDto<GroutingRecordDto>> GetAlertListAsync(PagedAndSortedResultRequestDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingAlarmRecord.Default);
        return await GetPagedListAsync(DbContext.Records.Where(r => r.AlarmState == GroutingAlarmState.Alarm), input);
    }

    public async Task<GroutingRecordDto> CreateAsync(CreateUpdateGroutingRecordDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        return (await recordManager.CreateAsync(input)).Adapt<GroutingRecordDto>();
    }

    public async Task<GroutingRecordDto> UpdateAsync(Guid id, CreateUpdateGroutingRecordDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        var record = await recordManager.GetWithDetailsAsync(id);
        // Mapster skips Details and ClientId here, so the record keeps its client and holes.
        // UpdateOrAddDetailsAsync then updates or adds the given holes, keeps the others,
        // recomputes alarms and saves.
        input.Adapt(record);
        await recordManager.UpdateOrAddDetailsAsync(record, input.Details ?? new List<CreateGroutingDetailDto>());
        return (await ToDtosAsync(record))[0];
    }

    public async Task DeleteAsync(Guid id)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        // Loaded with its holes, so they are tracked together with the record being removed.
        DbContext.Records.Remove(await recordManager.GetWithDetailsAsync(id));
        await DbContext.SaveChangesAsync();
    }

    public async Task<List<GroutingRecordReportDto>> GetReportListAsync()
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        // Seven days ending today: for today T, firstDay is T-6 and the loop yields one entry for
        // each day from T-6 to T, empty days included.
        var firstDay = DateTime.Today.AddDays(-6);
        var records = await DbContext.Records.Where(r => r.RecordTime >= firstDay)
            .Select(r => new { r.RecordTime, r.AlarmState }).ToListAsync();
        return Enumerable.Range(0, 7).Select(i =>
        {
            var ofDay = records.Where(r => r.RecordTime.Date == firstDay.AddDays(i)).ToList();
            var unQualified = ofDay.Count(r => r.AlarmState == GroutingAlarmState.Alarm);
            return new GroutingRecordReportDto
            {
                Day = firstDay.AddDays(i), Count = ofDay.Count, QualifiedCount = ofDay.Count - unQualified,
                UnQualifiedCount = unQualified
            };
        }).ToList();
    }

    public async Task<GroutingRecordCountDto> GetCountAsync()
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Default);
        var today = DateTime.Today;
        // First of the current month: on the 15th, AddDays(1 - 15) steps back 14 days to the 1st.
        var month = today.AddDays(1 - today.Day);
        return new GroutingRecordCountDto
        {
            Today = await DbContext.Records.CountAsync(r => r.RecordTime >= today && r.RecordTime < today.AddDays(1)),
            Month = await DbContext.Records.CountAsync(r => r.RecordTime >= month && r.RecordTime < month.AddMonths(1)),
            All = await DbContext.Records.CountAsync(),
            Alarm = await DbContext.Records.CountAsync(r => r.AlarmState == GroutingAlarmState.Alarm)
        };
    }

    public async Task RetransmissionAsync(Guid id)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Retransmission);
        await recordManager.PublishAsync(await recordManager.GetWithDetailsAsync(id));
    }

    public async Task<string> CheckAlarmStateAsync(Guid clientId)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.CheckAlarmState);
        // An unknown client gives 404 before any record is touched.
        var client = await GetEntityAsync<GroutingClient>(clientId);
        var records = await DbContext.Records.Include(r => r.Details).Where(r => r.ClientId == clientId).ToListAsync();
        // Re-evaluates every hole of the client's records against the client's current limits; the
        // save writes the changed states.
        records.ForEach(record => GroutingRecordManager.CheckAlarmState(client, record));
        await DbContext.SaveChangesAsync();
        // For example, "3 of 10 records alarm".
        return $"{records.Count(r => r.AlarmState == GroutingAlarmState.Alarm)} of {records.Count} records alarm";
    }

    private async Task<PagedResultDto<GroutingRecordDto>> GetPagedListAsync(IQueryable<GroutingRecord> query,
        PagedAndSortedResultRequestDto input)
    {
        // Newest first unless a sort is given; the total counts the filtered query before paging.
        var records = await SortAndPage(query, input, "RecordTime desc").ToArrayAsync();
        return new PagedResultDto<GroutingRecordDto>(await query.CountAsync(), await ToDtosAsync(records));
    }

    private async Task<List<GroutingRecordDto>> ToDtosAsync(params GroutingRecord[] records)
    {
        foreach (var record in records)
        {
            // One lookup per record; ClientName stays null when FindAsync finds no client.
            record.ClientName = (await DbContext.Clients.FindAsync(record.ClientId))?.Name;
        }
        return records.Adapt<List<GroutingRecordDto>>();
    }
}
