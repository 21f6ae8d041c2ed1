using Microsoft.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.Grouting.Clients;
using Zalvotia.Ics.Grouting.Clients.Dtos;

namespace Zalvotia.Ics.Grouting.Controllers;

[ApiController]
[Route("api/" + GroutingRemoteServiceConsts.ModuleName + "/clients")]
public class GroutingClientController : ControllerBase
{
    private readonly IGroutingClientAppService _clientAppService;

    public GroutingClientController(IGroutingClientAppService clientAppService)
    {
        _clientAppService = clientAppService;
    }

    [HttpGet("{id:guid}")]
    public Task<GroutingClientDto> GetAsync(Guid id) => _clientAppService.GetAsync(id);

    [HttpGet]
    public Task<PagedResultDto<GroutingClientDto>> GetListAsync([FromQuery] PagedAndSortedResultRequestDto input) =>
        _clientAppService.GetListAsync(input);

    [HttpGet("all")]
    public Task<List<GroutingClientDto>> GetAllListAsync() => _clientAppService.GetAllListAsync();

    [HttpPost]
    public Task<GroutingClientDto> CreateAsync(CreateUpdateGroutingClientDto input) => _clientAppService.CreateAsync(input);

    [HttpPut("{id:guid}")]
    public Task<GroutingClientDto> UpdateAsync(Guid id, CreateUpdateGroutingClientDto input) =>
        _clientAppService.UpdateAsync(id, input);

    [HttpDelete("{id:guid}")]
    public Task DeleteAsync(Guid id) => _clientAppService.DeleteAsync(id);
}
