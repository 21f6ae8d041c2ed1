// Stands in for ABP's Volo.Abp.Application.Services.
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;

namespace Volo.Abp.Application.Services;

public interface IApplicationService : IRemoteService
{
}

public interface IReadOnlyAppService<TGetOutputDto, TGetListOutputDto, in TKey, in TGetListInput> : IApplicationService
{
    Task<TGetOutputDto> GetAsync(TKey id);

    Task<PagedResultDto<TGetListOutputDto>> GetListAsync(TGetListInput input);
}

public interface IReadOnlyAppService<TEntityDto, in TKey, in TGetListInput>
    : IReadOnlyAppService<TEntityDto, TEntityDto, TKey, TGetListInput>
{
}

public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateUpdateInput>
    : IReadOnlyAppService<TEntityDto, TKey, TGetListInput>
{
    Task<TEntityDto> CreateAsync(TCreateUpdateInput input);

    Task<TEntityDto> UpdateAsync(TKey id, TCreateUpdateInput input);

    Task DeleteAsync(TKey id);
}
