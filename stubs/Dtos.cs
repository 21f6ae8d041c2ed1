// Stands in for ABP's Volo.Abp.Application.Dtos.
using System;
using System.Collections.Generic;

namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey>
{
    public TKey Id { get; set; }
}

/// <summary>
/// Unlike ABP's, it carries no creator, modifier or deleter ids.
/// </summary>
public class FullAuditedEntityDto<TKey> : EntityDto<TKey>
{
    public DateTime CreationTime { get; set; }

    public DateTime? LastModificationTime { get; set; }

    public bool IsDeleted { get; set; }

    public DateTime? DeletionTime { get; set; }
}

public class PagedAndSortedResultRequestDto
{
    public string Sorting { get; set; }

    public int SkipCount { get; set; }

    public int MaxResultCount { get; set; } = 10;
}

public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items)
{
    public long TotalCount { get; set; } = totalCount;

    public IReadOnlyList<T> Items { get; set; } = items;
}
