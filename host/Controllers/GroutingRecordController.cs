/*
 * Routes record requests to IGroutingRecordAppService. Besides create, read, update and delete, it
 * offers a filtered paged list, an alarm-only list, a seven-day report, counts, re-publishing one
 * record's events, and re-checking all of a client's records against its limits. Each action
 * passes its input straight through, with no logic of its own.
 */
using Microsoft.AspNetCore.Mvc;
using Volo.Abp.Application.Dtos;
using Zalvotia.Ics.Grouting.Records;
using Zalvotia.Ics.Grouting.Records.Dtos;

namespace Zalvotia.Ics.Grouting.Controllers;

[ApiController]
[Route("api/" + GroutingRemoteServiceConsts.ModuleName + "/records")]
public class GroutingRecordController(IGroutingRecordAppService recordAppService) : ControllerBase
{
    [HttpGet("{id:guid}")]
    public Task<GroutingRecordDto> GetAsync(Guid id) => recordAppService.GetAsync(id);

    /// <summary>
    /// Time range, bridge number, alarm-only and client filters come from the query string through
    /// the extended request DTO.
    /// </summary>
    [HttpGet]
    public Task<PagedResultDto<GroutingRecordDto>> GetListAsync(
        [FromQuery] GroutingRecordPagedAndSortedResultRequestDto input) => recordAppService.GetListAsync(input);

    [HttpPost]
    public Task<GroutingRecordDto> CreateAsync(CreateUpdateGroutingRecordDto input) => recordAppService.CreateAsync(input);

    [HttpPut("{id:guid}")]
    public Task<GroutingRecordDto> UpdateAsync(Guid id, CreateUpdateGroutingRecordDto input) =>
        recordAppService.UpdateAsync(id, input);

    [HttpDelete("{id:guid}")]
    public Task DeleteAsync(Guid id) => recordAppService.DeleteAsync(id);

    [HttpGet("alert-list")]
    public Task<PagedResultDto<GroutingRecordDto>> GetAlertListAsync([FromQuery] PagedAndSortedResultRequestDto input) =>
        recordAppService.GetAlertListAsync(input);

    [HttpGet("report-list")]
    public Task<List<GroutingRecordReportDto>> GetReportListAsync() => recordAppService.GetReportListAsync();

    [HttpGet("count")]
    public Task<GroutingRecordCountDto> GetCountAsync() => recordAppService.GetCountAsync();

    /// <summary>
    /// Publishes the stored record and its holes again without changing them.
    /// </summary>
    [HttpPost("{id:guid}/retransmission")]
    public Task RetransmissionAsync(Guid id) => recordAppService.RetransmissionAsync(id);

    /// <summary>
    /// Returns a short text with how many of the client's records are now in alarm.
    /// </summary>
    [HttpPost("check-alarm-state/{clientId:guid}")]
    public Task<string> CheckAlarmStateAsync(Guid clientId) => recordAppService.CheckAlarmStateAsync(clientId);
}
