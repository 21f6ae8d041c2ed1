/*
 * Boots the host in memory through WebApplicationFactory and wires the test object in as the
 * handler for both event types. Helpers build the standard client limits and holes, wrap JSON
 * calls under api/grouting, and give clients that send a tenant header.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EventBus.Distributed;
using Zalvotia.Ics.Grouting.Clients.Dtos;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Zalvotia.Ics.Grouting.Records.Etos;

namespace Zalvotia.Ics.Grouting.Tests;

// Each test starts the host on a database of its own and keeps the events that the host publishes.
public abstract class GroutingTestBase : IDistributedEventHandler<GroutingRecordEto>,
    IDistributedEventHandler<GroutingDetailEto>, IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file, which SQLite then uses as the database. Dispose
    /// deletes it.
    /// </summary>
    private readonly string _database = Path.GetTempFileName();
    private readonly WebApplicationFactory<Program> _factory;

    /// <summary>
    /// xUnit creates and disposes an instance for each test, so each test gets its own factory and
    /// database file.
    /// </summary>
    protected GroutingTestBase()
    {
        // Registering this instance for both event types lets LocalDistributedEventBus, which
        // resolves every handler of a type, deliver each published event here.
        _factory = new WebApplicationFactory<Program>().WithWebHostBuilder(builder => builder
            .UseSetting("ConnectionStrings:Default", "Data Source=" + _database)
            .ConfigureTestServices(services => services
                .AddSingleton<IDistributedEventHandler<GroutingRecordEto>>(this)
                .AddSingleton<IDistributedEventHandler<GroutingDetailEto>>(this)));
        Http = _factory.CreateClient();
    }

    protected HttpClient Http { get; }

    protected List<object> Events { get; } = new();

    protected static DateTime Today => DateTime.Today;

    public Task HandleEventAsync(GroutingRecordEto eventData) => KeepAsync(eventData);

    public Task HandleEventAsync(GroutingDetailEto eventData) => KeepAsync(eventData);

    private Task KeepAsync(object eventData)
    {
        Events.Add(eventData);
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _factory.Dispose();
        // The factory goes first so the host stops. Clearing the pooled SQLite connections then
        // lets go of the file, since an open connection could keep the delete from removing it.
        SqliteConnection.ClearAllPools();
        File.Delete(_database);
    }

    protected HttpClient Tenant(string tenant)
    {
        var http = _factory.CreateClient();
        // Every request made through this client names the tenant in the __tenant header.
        http.DefaultRequestHeaders.Add("__tenant", tenant);
        return http;
    }

    /// <summary>
    /// These are the limits the tests reason from: ratio 0.26 to 0.28, pressure 0.5 to 0.7, and a
    /// hold time of at least 180.
    /// </summary>
    protected static CreateUpdateGroutingClientDto ClientInput(string deviceNo) => new()
    {
        Name = "Machine " + deviceNo, DeviceNo = deviceNo, MinWaterBinderRatio = 0.26, MaxWaterBinderRatio = 0.28,
        MinPressure = 0.5, MaxPressure = 0.7, MinLoadHoldingTime = 180
    };

    // A hole within ClientInput's limits unless the values say otherwise.
    protected static CreateGroutingDetailDto Hole(string location, Guid recordId = default, double ratio = 0.27,
        double pressure = 0.6, double hold = 200) => new()
    {
        HoleLocation = location, RecordId = recordId, WaterBinderRatio = ratio, Pressure = pressure, LoadHoldingTime = hold
    };

    protected Task<GroutingClientDto> CreateClientAsync(string deviceNo, HttpClient http = null) =>
        PostAsync<GroutingClientDto>("clients", ClientInput(deviceNo), http);

    protected Task<GroutingRecordDto> PostRecordAsync(string deviceNo, DateTime recordTime, string bridgeNo,
        params CreateGroutingDetailDto[] holes) => PostAsync<GroutingRecordDto>("records",
        new CreateUpdateGroutingRecordDto { DeviceNo = deviceNo, RecordTime = recordTime, BridgeNo = bridgeNo, Details = holes.ToList() });

    protected async Task<T> PostAsync<T>(string route, object body, HttpClient http = null)
    {
        var response = await (http ?? Http).PostAsJsonAsync("api/grouting/" + route, body);
        // A non-success status throws here and fails the test, so tests that expect an error code
        // go through StatusAsync instead.
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<T>();
    }

    protected Task<T> GetAsync<T>(string route, HttpClient http = null) => (http ?? Http).GetFromJsonAsync<T>("api/grouting/" + route);

    /// <summary>
    /// Awaits the response and returns its numeric status without throwing on error codes.
    /// </summary>
    protected async Task<int> StatusAsync(Task<HttpResponseMessage> response) => (int)(await response).StatusCode;
}
