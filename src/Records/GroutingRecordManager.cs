/*
 * Holds the record logic the application services share. It creates a record for its client, loads
 * a record with its holes, and updates or adds holes by location. It computes alarm states from
 * the client's limits and publishes records and holes to the distributed event bus. Create and
 * update both recompute alarms before saving.
 */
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

public class GroutingRecordManager(GroutingDbContext dbContext, IDistributedEventBus distributedEventBus)
    : ITransientDependency
{
    public async Task<GroutingRecord> CreateAsync(CreateUpdateGroutingRecordDto input)
    {
        // A non-empty ClientId selects the client by Id; otherwise a client with the input's
        // DeviceNo is used.
        var client = await dbContext.Clients.FirstOrDefaultAsync(c =>
                         input.ClientId != Guid.Empty ? c.Id == input.ClientId : c.DeviceNo == input.DeviceNo)
                     ?? throw new EntityNotFoundException(typeof(GroutingClient), input.ClientId != Guid.Empty ? input.ClientId : input.DeviceNo);

        var record = input.Adapt<GroutingRecord>();
        record.ClientId = client.Id;
        // ClientName is not stored, but setting it lets the returned entity map to a DTO that
        // carries it.
        record.ClientName = client.Name;
        record.ServerTime = DateTime.Now;
        // Module setup excludes Details from record mapping, so holes are mapped here, and each
        // hole copies the record's device and bridge numbers.
        record.Details = (input.Details ?? new List<CreateGroutingDetailDto>()).Adapt<List<GroutingDetail>>();
        foreach (var detail in record.Details)
        {
            detail.DeviceNo = record.DeviceNo;
            detail.BridgeNo = record.BridgeNo;
        }

        CheckAlarmState(client, record);
        dbContext.Records.Add(record);
        // Events go out only after the save succeeds, so a failed save publishes nothing.
        await dbContext.SaveChangesAsync();
        await PublishAsync(record);
        return record;
    }

    public async Task<GroutingRecord> GetWithDetailsAsync(Guid id)
    {
        return await dbContext.Records.Include(r => r.Details).FirstOrDefaultAsync(r => r.Id == id)
               ?? throw new EntityNotFoundException(typeof(GroutingRecord), id);
    }

    // Updates the hole at each input's HoleLocation, or adds one there, then checks the record again.
    public async Task<List<GroutingDetail>> UpdateOrAddDetailsAsync(GroutingRecord record,
        IEnumerable<CreateGroutingDetailDto> inputs)
    {
        var details = new List<GroutingDetail>();
        foreach (var input in inputs)
        {
            // If two inputs share a location, the second one updates the hole the first matched or
            // added.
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
            // Mapping as UpdateGroutingDetailDto copies only the fields that type declares.
            input.Adapt<UpdateGroutingDetailDto, GroutingDetail>(detail);
            details.Add(detail);
        }

        // If the client cannot be found, this throws before the save, so this call writes none of
        // the hole changes.
        CheckAlarmState(await dbContext.Clients.FindAsync(record.ClientId)
                        ?? throw new EntityNotFoundException(typeof(GroutingClient), record.ClientId), record);
        await dbContext.SaveChangesAsync();
        return details;
    }

    // A hole is in alarm when it is outside any of the client's limits, and a record when any of its holes is.
    public static void CheckAlarmState(GroutingClient client, GroutingRecord record)
    {
        foreach (var detail in record.Details)
        {
            // Limits are inclusive: with MinPressure 0.5 and MaxPressure 0.7, a pressure of 0.7 is
            // normal and 0.8 is an alarm.
            var alarm = detail.WaterBinderRatio > client.MaxWaterBinderRatio ||
                        detail.WaterBinderRatio < client.MinWaterBinderRatio ||
                        detail.Pressure > client.MaxPressure || detail.Pressure < client.MinPressure ||
                        detail.LoadHoldingTime < client.MinLoadHoldingTime;
            detail.AlarmState = alarm ? GroutingAlarmState.Alarm : GroutingAlarmState.Normal;
        }

        // A record with no holes is Normal.
        record.AlarmState = record.Details.Any(d => d.AlarmState == GroutingAlarmState.Alarm)
            ? GroutingAlarmState.Alarm
            : GroutingAlarmState.Normal;
    }

    public async Task PublishAsync(GroutingRecord record)
    {
        // The record event goes out before those of its holes.
        await distributedEventBus.PublishAsync(record.Adapt<GroutingRecordEto>());
        foreach (var detail in record.Details)
        {
            await PublishAsync(detail);
        }
    }

    public Task PublishAsync(GroutingDetail detail)
    {
        return distributedEventBus.PublishAsync(detail.Adapt<GroutingDetailEto>());
    }
}
