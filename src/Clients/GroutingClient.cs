/*
 * Stored client: the client DTO fields plus the owning tenant's id.
 */
using System;
using Volo.Abp.MultiTenancy;
using Zalvotia.Ics.Grouting.Clients.Dtos;

namespace Zalvotia.Ics.Grouting.Clients;

public class GroutingClient : GroutingClientDto, IMultiTenant
{
    public Guid? TenantId { get; set; }
}
