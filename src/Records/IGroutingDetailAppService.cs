/*
 * Read-only detail service contract. It inherits ABP's read-only service twice, with
 * GroutingDetailDto as both item and list type, and adds listing a record's details and an
 * update-or-create operation.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Grouting.Records;

public interface IGroutingDetailAppService:
	IReadOnlyAppService<
                GroutingDetailDto,
                Guid,
                PagedAndSortedResultRequestDto
            >,IReadOnlyAppService<
                GroutingDetailDto,
                GroutingDetailDto,
                Guid,
                PagedAndSortedResultRequestDto
            >
{
	Task<List<GroutingDetailDto>> GetAllListAsync(Guid recordId);

    Task UpdateOrCreateAsync(CreateGroutingDetailDto input);
}
