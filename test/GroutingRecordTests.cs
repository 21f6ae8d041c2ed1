/*
 * Tests the record and detail endpoints over HTTP. They cover storing a record under a device's
 * client, per-hole alarm checks, list filters, updating or adding holes, the alert list, the daily
 * report, counts, retransmission and rechecking after a client's limits change. Expected alarms
 * follow from ClientInput's limits and Hole's defaults.
 */
using System.Net.Http.Json;
using Volo.Abp.Application.Dtos;
using Xunit;
using Zalvotia.Ics.Grouting.Enums;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Zalvotia.Ics.Grouting.Records.Etos;

namespace Zalvotia.Ics.Grouting.Tests;

public class GroutingRecordTests : GroutingTestBase
{
    [Fact]
    public async Task A_record_stored_by_device_is_checked_for_alarms_and_published()
    {
        await CreateClientAsync("D1");
        // A second client makes sure the record binds to D2 by device number, as ClientName then
        // shows.
        await CreateClientAsync("D2");

        // N3's pressure of 0.9 exceeds the maximum of 0.7, so the whole record is in alarm.
        var record = await PostRecordAsync("D2", Today, "K1", Hole("N1"), Hole("N2"), Hole("N3", pressure: 0.9));

        Assert.Equal((GroutingAlarmState.Alarm, "Machine D2"), (record.AlarmState, record.ClientName));
        Assert.Equal(record.Id, Assert.Single(Events.OfType<GroutingRecordEto>()).Id);
        // Each of the 3 holes is published once, carrying the record's Id and its device number.
        Assert.Equal(3, Events.OfType<GroutingDetailEto>().Count(e => e.RecordId == record.Id && e.DeviceNo == "D2"));
        Assert.Equal(404, await StatusAsync(Http.PostAsJsonAsync("api/grouting/records", new { DeviceNo = "D9" })));
    }

    [Fact]
    public async Task A_hole_is_in_alarm_past_any_of_the_five_limits_and_not_on_them()
    {
        await CreateClientAsync("D1");

        // The on- holes sit exactly on the limits: ratio 0.26 and 0.28, pressure 0.5 and 0.7, and
        // hold time 180. Each other hole crosses one limit, by 0.01 or, for hold time, by 1.
        var record = await PostRecordAsync("D1", Today, "K1",
            Hole("on-low", ratio: 0.26, pressure: 0.5, hold: 180), Hole("on-high", ratio: 0.28, pressure: 0.7),
            Hole("ratio-high", ratio: 0.29), Hole("ratio-low", ratio: 0.25), Hole("pressure-high", pressure: 0.71),
            Hole("pressure-low", pressure: 0.49), Hole("hold-low", hold: 179));

        var holes = await GetAsync<List<GroutingDetailDto>>($"details/all?recordId={record.Id}");
        Assert.Equal(7, holes.Count);
        Assert.All(holes, h => Assert.Equal(h.HoleLocation.StartsWith("on-") ? GroutingAlarmState.Normal : GroutingAlarmState.Alarm, h.AlarmState));
    }

    [Fact]
    public async Task Records_are_listed_by_each_filter_newest_first()
    {
        await CreateClientAsync("D1");
        var d2 = await CreateClientAsync("D2");
        await PostRecordAsync("D1", new DateTime(2026, 1, 10), "K1-1", Hole("N1"));
        await PostRecordAsync("D1", new DateTime(2026, 1, 20), "K2-1", Hole("N1", pressure: 0.9));
        await PostRecordAsync("D2", new DateTime(2026, 1, 30), "K1-2", Hole("N1"));

        async Task<IEnumerable<string>> ListAsync(string query) =>
            (await GetAsync<PagedResultDto<GroutingRecordDto>>("records?" + query)).Items.Select(r => r.BridgeNo);
        // With no filter, all three come newest first by RecordTime: January 30th, 20th, then
        // 10th.
        Assert.Equal(new[] { "K1-2", "K2-1", "K1-1" }, await ListAsync(""));
        // Only the 20th falls inside a window from the 15th to the 25th.
        Assert.Equal(new[] { "K2-1" }, await ListAsync("StartTime=2026-01-15&EndTime=2026-01-25"));
        // BridgeNo=K1 matches both K1-1 and K1-2, so the filter is not an exact match.
        Assert.Equal(new[] { "K1-2", "K1-1" }, await ListAsync("BridgeNo=K1"));
        // K2-1 is the only record with a hole in alarm, a pressure of 0.9.
        Assert.Equal(new[] { "K2-1" }, await ListAsync("OnlyAlarm=true"));
        Assert.Equal(new[] { "K1-2" }, await ListAsync($"ClientId={d2.Id}"));
    }

    [Fact]
    public async Task UpdateOrCreate_updates_the_hole_at_its_location_adds_a_new_one_and_checks_the_record_again()
    {
        await CreateClientAsync("D1");
        var record = await PostRecordAsync("D1", Today, "K1", Hole("N1"), Hole("N2", pressure: 0.9));

        // N2 already exists on the record, so this post changes its pressure to 0.65 instead of
        // adding a hole.
        await Http.PostAsJsonAsync("api/grouting/details", Hole("N2", record.Id, pressure: 0.65));
        await Http.PostAsJsonAsync("api/grouting/details", Hole("N3", record.Id));

        var holes = (await GetAsync<List<GroutingDetailDto>>($"details/all?recordId={record.Id}")).OrderBy(h => h.HoleLocation).ToList();
        Assert.Equal(new[] { "N1", "N2", "N3" }, holes.Select(h => h.HoleLocation));
        // The new N3 hole takes its BridgeNo, K1, from the record.
        Assert.Equal((0.65, "K1"), (holes[1].Pressure, holes[2].BridgeNo));
        // With N2 back inside the limits, the record is checked again and turns normal.
        Assert.Equal(GroutingAlarmState.Normal, (await GetAsync<GroutingRecordDto>($"records/{record.Id}")).AlarmState);
        // The 2 events from creating the record plus one for each posted detail make 4.
        Assert.Equal(4, Events.OfType<GroutingDetailEto>().Count());
        Assert.Equal(404, await StatusAsync(Http.PostAsJsonAsync("api/grouting/details", Hole("N1", Guid.NewGuid()))));
    }

    [Fact]
    public async Task The_alert_list_the_daily_report_and_the_counts_agree_with_the_records()
    {
        await CreateClientAsync("D1");
        await PostRecordAsync("D1", Today.AddHours(1), "K1", Hole("N1"));
        await PostRecordAsync("D1", Today.AddHours(2), "K2", Hole("N1", pressure: 0.9));
        await PostRecordAsync("D1", Today.AddDays(-2), "K3", Hole("N1", pressure: 0.9));
        // K3 is two days back and K4 a year back, so only K1, K2 and K3 fall in the report's week.
        await PostRecordAsync("D1", Today.AddYears(-1), "K4", Hole("N1"));

        var alerts = await GetAsync<PagedResultDto<GroutingRecordDto>>("records/alert-list");
        Assert.Equal(new[] { "K2", "K3" }, alerts.Items.Select(r => r.BridgeNo));
        var report = await GetAsync<List<GroutingRecordReportDto>>("records/report-list");
        Assert.Equal(Enumerable.Range(-6, 7).Select(i => Today.AddDays(i)), report.Select(r => r.Day));
        // Days run oldest first: index 4 is Today-2 with K3, and index 6 is today with K1 and K2.
        // Only records in alarm count as unqualified.
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 0, 2 }, report.Select(r => r.Count));
        Assert.Equal(new[] { 0, 0, 0, 0, 1, 0, 1 }, report.Select(r => r.UnQualifiedCount));
        var counts = await GetAsync<GroutingRecordCountDto>("records/count");
        // On the 3rd, two days back is the 1st of this month, but on the 2nd it falls in last
        // month, so Month is 3 or 2.
        Assert.Equal((2, Today.Day > 2 ? 3 : 2, 4, 2), (counts.Today, counts.Month, counts.All, counts.Alarm));
    }

    [Fact]
    public async Task Retransmission_publishes_the_stored_record_and_its_holes_again()
    {
        await CreateClientAsync("D1");
        var record = await PostRecordAsync("D1", Today, "K1", Hole("N1"), Hole("N2"));
        // Clearing drops the events from creation, so only the resent ones are counted.
        Events.Clear();

        await Http.PostAsync($"api/grouting/records/{record.Id}/retransmission", null);

        Assert.Equal(record.Id, Assert.Single(Events.OfType<GroutingRecordEto>()).Id);
        Assert.Equal(2, Events.OfType<GroutingDetailEto>().Count());
        Assert.Equal(404, await StatusAsync(Http.PostAsync($"api/grouting/records/{Guid.NewGuid()}/retransmission", null)));
    }

    [Fact]
    public async Task Checking_a_machine_again_applies_its_narrowed_limits_to_its_records()
    {
        var client = await CreateClientAsync("D1");
        await PostRecordAsync("D1", Today, "K1", Hole("N1", pressure: 0.65));
        await PostRecordAsync("D1", Today, "K2", Hole("N1", pressure: 0.55));
        var narrowed = ClientInput("D1");
        narrowed.MaxPressure = 0.6;
        // Only MaxPressure changes, to 0.6. That puts K1's 0.65 above the limit and leaves K2's
        // 0.55 inside it.
        await Http.PutAsJsonAsync($"api/grouting/clients/{client.Id}", narrowed);

        // The stored records are checked again against the narrowed limit, and the reply reports
        // how many are in alarm.
        var response = await Http.PostAsync($"api/grouting/records/check-alarm-state/{client.Id}", null);

        Assert.Equal("1 of 2 records alarm", await response.Content.ReadAsStringAsync());
        Assert.Equal("K1", Assert.Single((await GetAsync<PagedResultDto<GroutingRecordDto>>("records/alert-list")).Items).BridgeNo);
    }
}
