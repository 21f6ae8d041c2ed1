/*
 * Exposes the client application service over HTTP. Each action only forwards its route, query or
 * body values to the matching IGroutingClientAppService method, so permission checks, tenant
 * filtering and error codes come from that service and the host's exception middleware.
 */
using Microsoft.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.Grouting.Clients;
using Zalvotia.Ics.Grouting.Clients.Dtos;

namespace Zalvotia.Ics.Grouting.Controllers;

[ApiController]
[Route("api/" + GroutingRemoteServiceConsts.ModuleName + "/clients")]
public class GroutingClientController(IGroutingClientAppService clientAppService) : ControllerBase
{
    /// <summary>
    /// The guid constraint keeps a non-Guid id from matching this route, so it never reaches the
    /// service.
    /// </summary>
    [HttpGet("{id:guid}")]
    public Task<GroutingClientDto> GetAsync(Guid id) => clientAppService.GetAsync(id);

    [HttpGet]
    public Task<PagedResultDto<GroutingClientDto>> GetListAsync([FromQuery] PagedAndSortedResultRequestDto input) =>
        clientAppService.GetListAsync(input);

    [HttpGet("all")]
    public Task<List<GroutingClientDto>> GetAllListAsync() => clientAppService.GetAllListAsync();

    [HttpPost]
    public Task<GroutingClientDto> CreateAsync(CreateUpdateGroutingClientDto input) => clientAppService.CreateAsync(input);

    [HttpPut("{id:guid}")]
    public Task<GroutingClientDto> UpdateAsync(Guid id, CreateUpdateGroutingClientDto input) =>
        clientAppService.UpdateAsync(id, input);

    [HttpDelete("{id:guid}")]
    public Task DeleteAsync(Guid id) => clientAppService.DeleteAsync(id);
}
