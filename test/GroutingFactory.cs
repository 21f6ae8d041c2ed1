using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EventBus.Distributed;
using Zalvotia.Ics.Grouting.Clients.Dtos;
using Zalvotia.Ics.Grouting.Records.Etos;

namespace Zalvotia.Ics.Grouting.Tests;

/// <summary>
/// The host on a database of its own, with a handler that keeps the events it publishes.
/// </summary>
public class GroutingFactory : WebApplicationFactory<Program>,
    IDistributedEventHandler<GroutingRecordEto>, IDistributedEventHandler<GroutingDetailEto>
{
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"grouting-{Guid.NewGuid():N}.db");

    public List<object> Events { get; } = new();

    public HttpClient CreateClient(string tenant)
    {
        var client = CreateClient();
        client.DefaultRequestHeaders.Add("__tenant", tenant);
        return client;
    }

    public async Task<GroutingClientDto> CreateGroutingClientAsync(HttpClient http, string deviceNo)
    {
        var response = await http.PostAsJsonAsync("api/grouting/clients", new CreateUpdateGroutingClientDto
        {
            Name = "Machine " + deviceNo, DeviceNo = deviceNo, MinWaterBinderRatio = 0.26, MaxWaterBinderRatio = 0.28,
            MinPressure = 0.5, MaxPressure = 0.7, MinLoadHoldingTime = 180
        });
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<GroutingClientDto>();
    }

    public Task HandleEventAsync(GroutingRecordEto eventData) => Keep(eventData);

    public Task HandleEventAsync(GroutingDetailEto eventData) => Keep(eventData);

    private Task Keep(object eventData)
    {
        lock (Events)
        {
            Events.Add(eventData);
        }
        return Task.CompletedTask;
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:Default", $"Data Source={_database}");
        builder.ConfigureTestServices(services =>
        {
            services.AddSingleton<IDistributedEventHandler<GroutingRecordEto>>(this);
            services.AddSingleton<IDistributedEventHandler<GroutingDetailEto>>(this);
        });
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        SqliteConnection.ClearAllPools();
        File.Delete(_database);
    }
}
