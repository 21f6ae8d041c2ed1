/*
 * Forwards hole requests to IGroutingDetailAppService: read one hole, page through all holes, list
 * one record's holes, and update or add one hole.
 */
using Microsoft.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.Grouting.Records;
using Zalvotia.Ics.Grouting.Records.Dtos;

namespace Zalvotia.Ics.Grouting.Controllers;

[ApiController]
[Route("api/" + GroutingRemoteServiceConsts.ModuleName + "/details")]
public class GroutingDetailController(IGroutingDetailAppService detailAppService) : ControllerBase
{
    [HttpGet("{id:guid}")]
    public Task<GroutingDetailDto> GetAsync(Guid id) => detailAppService.GetAsync(id);

    [HttpGet]
    public Task<PagedResultDto<GroutingDetailDto>> GetListAsync([FromQuery] PagedAndSortedResultRequestDto input) =>
        detailAppService.GetListAsync(input);

    /// <summary>
    /// recordId is a simple parameter with no route slot, so it is bound from the query string.
    /// </summary>
    [HttpGet("all")]
    public Task<List<GroutingDetailDto>> GetAllListAsync(Guid recordId) => detailAppService.GetAllListAsync(recordId);

    /// <summary>
    /// Upserts a single hole, matched within its record by hole location.
    /// </summary>
    [HttpPost]
    public Task UpdateOrCreateAsync(CreateGroutingDetailDto input) => detailAppService.UpdateOrCreateAsync(input);
}
