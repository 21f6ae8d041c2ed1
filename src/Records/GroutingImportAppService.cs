/*
 * Imports grouting records from one JSON input, or from Excel workbooks read with NPOI. The
 * workbooks are either uploaded or taken from a server folder. Rows are grouped into record inputs
 * by bridge number, and each record is created through GroutingRecordManager, which finds the
 * client, checks alarms, saves and publishes. The Excel paths return a one-line count of records
 * and holes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Mapster;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Volo.Abp;
using Volo.Abp.Authorization.Permissions;
using Volo.Abp.DependencyInjection;
using Zalvotia.Ics.Grouting.EntityFrameworkCore;
using Zalvotia.Ics.Grouting.Permissions;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Zalvotia.Ics.Grouting.Utils;

namespace Zalvotia.Ics.Grouting.Records;

[ExposeServices(typeof(IGroutingImportAppService), typeof(IGroutingDataAppService))]
public class GroutingImportAppService(GroutingDbContext dbContext, IPermissionChecker permissionChecker,
    GroutingRecordManager recordManager)
    : GroutingAppService(dbContext, permissionChecker), IGroutingImportAppService, IGroutingDataAppService
{
    public async Task<GroutingRecordDto> CreateAsync(CreateUpdateGroutingRecordDto input)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Import);
        return (await recordManager.CreateAsync(input)).Adapt<GroutingRecordDto>();
    }

    public Task<string> ImportExcelAsync(string deviceNo, Stream stream, bool isXlsx)
    {
        // An unreadable stream ends as a UserFriendlyException from OpenWorkbook.
        return ImportExcelAsync(deviceNo, OpenWorkbook(stream, isXlsx));
    }

    public async Task<string> ImportExcelAsync(string deviceNo, IWorkbook book)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Import);
        return Summary(await ImportAsync(deviceNo, book));
    }

    public async Task<string> ImportPLAsync(string deviceNo, string path)
    {
        await CheckPolicyAsync(GroutingPermissions.GroutingRecord.Import);
        // The path is a folder on the server's own file system; a missing folder gives 400.
        if (!Directory.Exists(path))
        {
            throw new UserFriendlyException($"There is no folder {path}.");
        }

        var records = new List<CreateUpdateGroutingRecordDto>();
        // Only the top folder is scanned, and the extension check is case-sensitive.
        foreach (var file in Directory.GetFiles(path).Where(f => f.EndsWith(".xls") || f.EndsWith(".xlsx")))
        {
            await using var stream = File.OpenRead(file);
            // Each file is grouped separately, so one bridge number in two files makes two
            // records.
            records.AddRange(await ImportAsync(deviceNo, OpenWorkbook(stream, file.EndsWith(".xlsx"))));
        }
        return Summary(records);
    }

    private static IWorkbook OpenWorkbook(Stream stream, bool isXlsx)
    {
        try
        {
            // XSSFWorkbook reads .xlsx and HSSFWorkbook reads .xls; any parse failure is rethrown
            // as a UserFriendlyException.
            return isXlsx ? new XSSFWorkbook(stream) : new HSSFWorkbook(stream);
        }
        catch (Exception exception)
        {
            throw new UserFriendlyException("The file is not an Excel workbook.", innerException: exception);
        }
    }

    // Skips the header row; the rows of one BridgeNo make one record, timed by the BeginTime of its first hole.
    private async Task<List<CreateUpdateGroutingRecordDto>> ImportAsync(string deviceNo, IWorkbook book)
    {
        var sheet = book.GetSheetAt(0);
        var records = new List<CreateUpdateGroutingRecordDto>();
        // Row 0 is the header. LastRowNum is zero-based and inclusive, so a sheet with rows 0 to 5
        // reads rows 1 to 5.
        for (var i = 1; i <= sheet.LastRowNum; i++)
        {
            var row = sheet.GetRow(i);
            // Missing rows and rows whose column 0 reads empty are skipped.
            if (row == null || row.GetString(0) == "")
            {
                continue;
            }

            // HoleLocation, then the fields of UpdateGroutingDetailDto in the order it declares them.
            var detail = new CreateGroutingDetailDto { HoleLocation = row.GetString(5) };
            // Columns 0 to 4 hold record fields and column 5 the hole location, so three detail
            // properties would come from columns 6, 7 and 8.
            var column = 6;
            foreach (var property in typeof(UpdateGroutingDetailDto).GetProperties())
            {
                var type = property.PropertyType;
                // Strings, dates and ints have their own readers; any other type is read as a
                // number and converted with Convert.ChangeType.
                property.SetValue(detail, type == typeof(string) ? row.GetString(column)
                    : type == typeof(DateTime) ? row.GetDateTime(column)
                    : type == typeof(int) ? row.GetInt(column)
                    : Convert.ChangeType(row.GetNumeric(column), type));
                column++;
            }

            // Rows need not be sorted: a linear search finds this bridge's record wherever it was
            // first seen.
            var record = records.Find(r => r.BridgeNo == row.GetString(0));
            if (record == null)
            {
                // The record takes columns 1 to 4 and its RecordTime from the bridge's first row;
                // later rows only add holes.
                record = new CreateUpdateGroutingRecordDto
                {
                    DeviceNo = deviceNo, BridgeNo = row.GetString(0), ContractingUnit = row.GetString(1),
                    SupervisionUnit = row.GetString(2), Project = row.GetString(3), Engineering = row.GetString(4),
                    RecordTime = detail.BeginTime, Details = new List<CreateGroutingDetailDto>()
                };
                records.Add(record);
            }
            record.Details.Add(detail);
        }

        foreach (var record in records)
        {
            // Records are created one by one after parsing, each with its own save. A failure such
            // as an unknown device number stops the import, and the records before it stay saved.
            await recordManager.CreateAsync(record);
        }
        return records;
    }

    private static string Summary(List<CreateUpdateGroutingRecordDto> records)
    {
        // For example, 2 records with 3 and 4 holes give "Imported 2 records with 7 holes".
        return $"Imported {records.Count} records with {records.Sum(r => r.Details.Count)} holes";
    }
}
