using System.Net;
using System.Net.Http.Json;
using Volo.Abp.Application.Dtos;
using Xunit;
using Zalvotia.Ics.Grouting.Clients.Dtos;

namespace Zalvotia.Ics.Grouting.Tests;

public class GroutingClientTests
{
    [Fact]
    public async Task Clients_are_created_listed_updated_and_soft_deleted()
    {
        using var factory = new GroutingFactory();
        var http = factory.CreateClient();
        var first = await factory.CreateGroutingClientAsync(http, "B-01");
        await factory.CreateGroutingClientAsync(http, "A-02");

        var page = await http.GetFromJsonAsync<PagedResultDto<GroutingClientDto>>(
            "api/grouting/clients?MaxResultCount=1&Sorting=DeviceNo");
        Assert.Equal(2, page.TotalCount);
        Assert.Equal("A-02", Assert.Single(page.Items).DeviceNo);

        var update = new CreateUpdateGroutingClientDto { Name = "Renamed", DeviceNo = "B-01", MaxPressure = 0.9 };
        (await http.PutAsJsonAsync($"api/grouting/clients/{first.Id}", update)).EnsureSuccessStatusCode();
        var updated = await http.GetFromJsonAsync<GroutingClientDto>($"api/grouting/clients/{first.Id}");
        Assert.Equal("Renamed", updated.Name);
        Assert.NotNull(updated.LastModificationTime);

        (await http.DeleteAsync($"api/grouting/clients/{first.Id}")).EnsureSuccessStatusCode();
        Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync($"api/grouting/clients/{first.Id}")).StatusCode);
        var all = await http.GetFromJsonAsync<List<GroutingClientDto>>("api/grouting/clients/all");
        Assert.Equal("A-02", Assert.Single(all).DeviceNo);
    }

    [Fact]
    public async Task Permissions_follow_the_tenant_features_and_tenants_see_only_their_own_clients()
    {
        using var factory = new GroutingFactory();
        var host = factory.CreateClient();
        var viewer = factory.CreateClient("viewer");
        var disabled = factory.CreateClient("disabled");
        var full = factory.CreateClient("full");
        var client = new CreateUpdateGroutingClientDto { Name = "M", DeviceNo = "D" };

        await factory.CreateGroutingClientAsync(host, "HOST-1");
        Assert.Equal(HttpStatusCode.OK, (await viewer.GetAsync("api/grouting/clients")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await viewer.PostAsJsonAsync("api/grouting/clients", client)).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await disabled.GetAsync("api/grouting/clients")).StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, (await disabled.PostAsJsonAsync("api/grouting/clients", client)).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await factory.CreateClient("unknown").GetAsync("api/grouting/clients")).StatusCode);

        await factory.CreateGroutingClientAsync(full, "FULL-1");
        Assert.Equal("FULL-1", Assert.Single(await full.GetFromJsonAsync<List<GroutingClientDto>>("api/grouting/clients/all")).DeviceNo);
        Assert.Empty(await viewer.GetFromJsonAsync<List<GroutingClientDto>>("api/grouting/clients/all"));
        Assert.Equal("HOST-1", Assert.Single(await host.GetFromJsonAsync<List<GroutingClientDto>>("api/grouting/clients/all")).DeviceNo);
    }
}
