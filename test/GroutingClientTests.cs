/*
 * Drives the client endpoints over HTTP through GroutingTestBase. One test takes a client through
 * create, paged listing, update and delete as the host. The other checks that tenant features gate
 * access and that each tenant lists only its own clients.
 */
using System.Net.Http.Json;
using Volo.Abp.Application.Dtos;
using Xunit;
using Zalvotia.Ics.Grouting.Clients.Dtos;

namespace Zalvotia.Ics.Grouting.Tests;

public class GroutingClientTests : GroutingTestBase
{
    [Fact]
    public async Task Clients_are_created_listed_updated_and_soft_deleted()
    {
        var first = await CreateClientAsync("B-01");
        await CreateClientAsync("A-02");

        // Sorting by DeviceNo puts A-02 first and MaxResultCount=1 keeps only that client, while
        // TotalCount still counts both.
        var page = await GetAsync<PagedResultDto<GroutingClientDto>>("clients?MaxResultCount=1&Sorting=DeviceNo");
        Assert.Equal(2, page.TotalCount);
        Assert.Equal("A-02", Assert.Single(page.Items).DeviceNo);
        await Http.PutAsJsonAsync($"api/grouting/clients/{first.Id}", new CreateUpdateGroutingClientDto { Name = "Renamed" });
        Assert.Equal("Renamed", (await GetAsync<GroutingClientDto>($"clients/{first.Id}")).Name);
        await Http.DeleteAsync($"api/grouting/clients/{first.Id}");
        // The deleted client answers 404 and drops out of clients/all, which leaves only A-02.
        Assert.Equal(404, await StatusAsync(Http.GetAsync($"api/grouting/clients/{first.Id}")));
        Assert.Equal("A-02", Assert.Single(await GetAsync<List<GroutingClientDto>>("clients/all")).DeviceNo);
    }

    [Fact]
    public async Task Permissions_follow_the_tenant_features_and_tenants_see_only_their_own_clients()
    {
        var viewer = Tenant("viewer");
        var disabled = Tenant("disabled");
        var full = Tenant("full");

        // HOST-1 is created with no tenant header and FULL-1 under the full tenant, so each list
        // below should see only its own client.
        await CreateClientAsync("HOST-1");
        await CreateClientAsync("FULL-1", full);
        Assert.Equal(403, await StatusAsync(viewer.PostAsJsonAsync("api/grouting/clients", ClientInput("D"))));
        Assert.Equal(403, await StatusAsync(disabled.GetAsync("api/grouting/clients")));
        Assert.Equal(403, await StatusAsync(disabled.PostAsJsonAsync("api/grouting/clients", ClientInput("D"))));
        // A tenant name the host cannot find answers 404 rather than 403.
        Assert.Equal(404, await StatusAsync(Tenant("unknown").GetAsync("api/grouting/clients")));
        Assert.Equal("FULL-1", Assert.Single(await GetAsync<List<GroutingClientDto>>("clients/all", full)).DeviceNo);
        Assert.Empty(await GetAsync<List<GroutingClientDto>>("clients/all", viewer));
        Assert.Equal("HOST-1", Assert.Single(await GetAsync<List<GroutingClientDto>>("clients/all")).DeviceNo);
    }
}
