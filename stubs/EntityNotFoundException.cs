// Stands in for ABP's Volo.Abp.Domain.Entities.EntityNotFoundException: the host answers it 404.
using System;

namespace Volo.Abp.Domain.Entities;

public class EntityNotFoundException : AbpException
{
    public EntityNotFoundException(Type entityType, object id)
        : base($"There is no {entityType.Name} with id {id}")
    {
    }
}
