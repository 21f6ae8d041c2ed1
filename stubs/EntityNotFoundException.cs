// Stands in for ABP's Volo.Abp.Domain.Entities.EntityNotFoundException: the host answers it 404.
using System;

namespace Volo.Abp.Domain.Entities;

public class EntityNotFoundException(Type entityType, object id)
    : AbpException($"There is no {entityType.Name} with id {id}");
