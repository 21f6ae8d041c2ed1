using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.EventBus.Distributed;
using Zalvotia.Ics.Grouting.Clients;
using Zalvotia.Ics.Grouting.EntityFrameworkCore;
using Zalvotia.Ics.Grouting.Enums;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Zalvotia.Ics.Grouting.Records.Etos;

namespace Zalvotia.Ics.Grouting.Records;

/// <summary>
/// Stores records and their holes, checks them against the client's limits and publishes their events.
/// </summary>
public class GroutingRecordManager : ITransientDependency
{
    private readonly GroutingDbContext _dbContext;
    private readonly IDistributedEventBus _distributedEventBus;

    public GroutingRecordManager(GroutingDbContext dbContext, IDistributedEventBus distributedEventBus)
    {
        _dbContext = dbContext;
        _distributedEventBus = distributedEventBus;
    }

    public async Task<GroutingRecord> CreateAsync(CreateUpdateGroutingRecordDto input)
    {
        var client = input.ClientId != Guid.Empty
            ? await _dbContext.Clients.FindAsync(input.ClientId)
            : await _dbContext.Clients.FirstOrDefaultAsync(c => c.DeviceNo == input.DeviceNo);
        if (client == null)
        {
            throw new EntityNotFoundException(typeof(GroutingClient),
                input.ClientId != Guid.Empty ? input.ClientId : input.DeviceNo);
        }

        var record = input.Adapt<GroutingRecord>();
        record.ClientId = client.Id;
        record.ServerTime = DateTime.Now;
        record.Details = (input.Details ?? new List<CreateGroutingDetailDto>()).Adapt<List<GroutingDetail>>();
        foreach (var detail in record.Details)
        {
            detail.DeviceNo = record.DeviceNo;
            detail.BridgeNo = record.BridgeNo;
        }

        CheckAlarmState(client, record);
        _dbContext.Records.Add(record);
        await _dbContext.SaveChangesAsync();
        await PublishAsync(record);
        return record;
    }

    public async Task<GroutingRecord> GetWithDetailsAsync(Guid id)
    {
        return await _dbContext.Records.Include(r => r.Details).FirstOrDefaultAsync(r => r.Id == id)
               ?? throw new EntityNotFoundException(typeof(GroutingRecord), id);
    }

    /// <summary>
    /// Updates the record's hole at the input's HoleLocation, or adds one there.
    /// </summary>
    public GroutingDetail UpdateOrAddDetail(GroutingRecord record, CreateGroutingDetailDto input)
    {
        var detail = record.Details.FirstOrDefault(d => d.HoleLocation == input.HoleLocation);
        if (detail == null)
        {
            detail = new GroutingDetail
            {
                RecordId = record.Id, DeviceNo = record.DeviceNo, BridgeNo = record.BridgeNo,
                HoleLocation = input.HoleLocation
            };
            record.Details.Add(detail);
        }

        input.Adapt<UpdateGroutingDetailDto, GroutingDetail>(detail);
        return detail;
    }

    public async Task CheckAlarmStateAsync(GroutingRecord record)
    {
        var client = await _dbContext.Clients.FindAsync(record.ClientId)
                     ?? throw new EntityNotFoundException(typeof(GroutingClient), record.ClientId);
        CheckAlarmState(client, record);
    }

    /// <summary>
    /// A hole is in alarm when it is outside any of the client's limits, and a record when any of its holes is.
    /// </summary>
    public static void CheckAlarmState(GroutingClient client, GroutingRecord record)
    {
        foreach (var detail in record.Details)
        {
            var alarm = detail.WaterBinderRatio > client.MaxWaterBinderRatio ||
                        detail.WaterBinderRatio < client.MinWaterBinderRatio ||
                        detail.Pressure > client.MaxPressure || detail.Pressure < client.MinPressure ||
                        detail.LoadHoldingTime < client.MinLoadHoldingTime;
            detail.AlarmState = alarm ? GroutingAlarmState.Alarm : GroutingAlarmState.Normal;
        }

        record.AlarmState = record.Details.Any(d => d.AlarmState == GroutingAlarmState.Alarm)
            ? GroutingAlarmState.Alarm
            : GroutingAlarmState.Normal;
    }

    public async Task PublishAsync(GroutingRecord record)
    {
        await _distributedEventBus.PublishAsync(record.Adapt<GroutingRecordEto>());
        foreach (var detail in record.Details)
        {
            await PublishAsync(detail);
        }
    }

    public Task PublishAsync(GroutingDetail detail)
    {
        return _distributedEventBus.PublishAsync(detail.Adapt<GroutingDetailEto>());
    }
}
