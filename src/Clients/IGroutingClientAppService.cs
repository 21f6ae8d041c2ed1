/*
 * Client service contract: ABP's standard CRUD operations with paged, sorted listing, plus
 * GetAllListAsync, which returns the clients as one unpaged list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvotia.Ics.Grouting.Clients.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.Grouting.Clients;

public interface IGroutingClientAppService:
	ICrudAppService<
                GroutingClientDto,
                Guid,
                PagedAndSortedResultRequestDto,
                CreateUpdateGroutingClientDto>
{
	Task<List<GroutingClientDto>> GetAllListAsync();
}
