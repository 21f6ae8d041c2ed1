/*
 * Service with one operation: create a grouting record from input that can carry a detail list,
 * and return the record DTO.
 */
using System.Threading.Tasks;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Grouting.Records
{
    public interface IGroutingDataAppService: IApplicationService
    {
        Task<GroutingRecordDto> CreateAsync(CreateUpdateGroutingRecordDto input);
    }
}
