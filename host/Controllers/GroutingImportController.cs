/*
 * Takes grouting records in three ways, all through IGroutingImportAppService: one JSON record,
 * one uploaded Excel workbook, or a folder of workbooks on the server.
 */
using Microsoft.AspNetCore.Mvc;
using Zalvotia.Ics.Grouting.Records;
using Zalvotia.Ics.Grouting.Records.Dtos;

namespace Zalvotia.Ics.Grouting.Controllers;

[ApiController]
[Route("api/" + GroutingRemoteServiceConsts.ModuleName + "/import")]
public class GroutingImportController(IGroutingImportAppService importAppService) : ControllerBase
{
    [HttpPost]
    public Task<GroutingRecordDto> CreateAsync(CreateUpdateGroutingRecordDto input) => importAppService.CreateAsync(input);

    [HttpPost("excel")]
    public async Task<string> ImportExcelAsync(string deviceNo, IFormFile file)
    {
        await using var stream = file.OpenReadStream();
        // The format comes from a case-sensitive check of the file name, so a name ending in .XLSX
        // is read as the older .xls format.
        return await importAppService.ImportExcelAsync(deviceNo, stream, file.FileName.EndsWith(".xlsx"));
    }

    [HttpPost("pl")]
    public Task<string> ImportPLAsync(string deviceNo, string path) => importAppService.ImportPLAsync(deviceNo, path);
}
