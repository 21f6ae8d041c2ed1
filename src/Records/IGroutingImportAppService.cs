/*
 * Import contract: create a record from DTO input, import for a device from an Excel stream or an
 * opened NPOI workbook, or import from a file path.
 */
using System.IO;
using System.Threading.Tasks;
using Zalvotia.Ics.Grouting.Records.Dtos;
using NPOI.SS.UserModel;
using Volo.Abp.Application.Services;
using Volo.Abp.Content;

namespace Zalvotia.Ics.Grouting.Records;

public interface IGroutingImportAppService : IApplicationService
{
    Task<GroutingRecordDto> CreateAsync(CreateUpdateGroutingRecordDto input);
    
    Task<string> ImportExcelAsync(string deviceNo, Stream stream, bool isXlsx);
    
    Task<string> ImportExcelAsync(string deviceNo, IWorkbook book);
    
    Task<string> ImportPLAsync(string deviceNo, string path);
}
