/*
 * Record service contract: CRUD with filtered paging, plus an alarm list, daily report rows,
 * counters, retransmitting a record by id, and an alarm check per client. IRemoteService marks it
 * as an ABP remote service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using IRemoteService = Volo.Abp.IRemoteService;

namespace Zalvotia.Ics.Grouting.Records;

public interface IGroutingRecordAppService :
    ICrudAppService<
        GroutingRecordDto, Guid,
        GroutingRecordPagedAndSortedResultRequestDto,
        CreateUpdateGroutingRecordDto
    >, IRemoteService
{
    /// <summary>
    /// The alarm list takes the plain paging input, not the filtered record request.
    /// </summary>
    Task<PagedResultDto<GroutingRecordDto>> GetAlertListAsync(
        PagedAndSortedResultRequestDto input);

    Task<List<GroutingRecordReportDto>> GetReportListAsync();


    Task RetransmissionAsync(Guid id);
    Task<GroutingRecordCountDto> GetCountAsync();
    /// <summary>
    /// 检查此压浆设备是否触发报警
    /// </summary>
    /// <param name="clientId">压浆机ID</param>
    /// <returns></returns>
    Task<string> CheckAlarmStateAsync(Guid clientId);
}
