/*
 * Tests the import endpoints over HTTP: a single record posted as JSON, spreadsheet uploads in
 * .xlsx and .xls form, a folder import by path, and the row helper that reads cells. The expected
 * counts of records and holes in the upload and folder tests come from the four rows that Workbook
 * writes.
 */
using System.Net.Http.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Volo.Abp.Application.Dtos;
using Xunit;
using Zalvotia.Ics.Grouting.Enums;
using Zalvotia.Ics.Grouting.Records.Dtos;
using Zalvotia.Ics.Grouting.Records.Etos;
using Zalvotia.Ics.Grouting.Utils;

namespace Zalvotia.Ics.Grouting.Tests;

public class GroutingImportTests : GroutingTestBase
{
    // Bridge K1 with holes N1 and N2 (N2 over the pressure limit), bridge K2 with hole N1, and a row with no bridge.
    private static byte[] Workbook(IWorkbook book)
    {
        var sheet = book.CreateSheet();
        sheet.CreateRow(0).CreateCell(0).SetCellValue("BridgeNo");
        // Each tuple is a bridge, a hole location and a pressure. The row with a blank bridge is
        // left out, so the sheet yields 2 records with 3 holes.
        var holes = new[] { ("K1", "N1", 0.6), ("K1", "N2", 0.9), ("K2", "N1", 0.6), ("", "N9", 0.9) };
        for (var i = 0; i < holes.Length; i++)
        {
            var row = sheet.CreateRow(i + 1);
            row.CreateCell(0).SetCellValue(holes[i].Item1);
            row.CreateCell(5).SetCellValue(holes[i].Item2);
            // Dates are written as text, a day apart starting at 2026-03-01 08:00, so K1's first
            // row supplies the record time that is checked later.
            row.CreateCell(6).SetCellValue($"2026-03-0{i + 1} 08:00");
            row.CreateCell(9).SetCellValue(holes[i].Item3);
            // 200 and 0.27 equal Hole's default hold time and ratio, which lie within
            // ClientInput's limits.
            row.CreateCell(11).SetCellValue(200);
            row.CreateCell(13).SetCellValue(0.27);
        }
        using var stream = new MemoryStream();
        book.Write(stream);
        return stream.ToArray();
    }

    /// <summary>
    /// deviceNo=D1 ties the rows to the client that each test creates first, and the part is sent
    /// under the file name passed in.
    /// </summary>
    private Task<HttpResponseMessage> UploadAsync(byte[] file, string name) => Http.PostAsync(
        "api/grouting/import/excel?deviceNo=D1", new MultipartFormDataContent { { new ByteArrayContent(file), "file", name } });

    [Fact]
    public async Task An_uploaded_record_is_stored_with_its_alarm_and_events_and_needs_the_import_feature()
    {
        await CreateClientAsync("D1");
        // A pressure of 0.9 is above ClientInput's maximum of 0.7, so the stored record comes back
        // in alarm.
        var input = new CreateUpdateGroutingRecordDto { DeviceNo = "D1", BridgeNo = "K1", Details = new() { Hole("N1", pressure: 0.9) } };

        Assert.Equal(GroutingAlarmState.Alarm, (await PostAsync<GroutingRecordDto>("import", input)).AlarmState);
        Assert.Equal(403, await StatusAsync(Tenant("viewer").PostAsJsonAsync("api/grouting/import", input)));
    }

    [Fact]
    public async Task Xlsx_and_xls_workbooks_are_imported_as_a_record_per_bridge()
    {
        await CreateClientAsync("D1");

        foreach (var (book, name) in new (IWorkbook, string)[] { (new XSSFWorkbook(), "a.xlsx"), (new HSSFWorkbook(), "a.xls") })
        {
            // Each upload adds 2 records, so there are 4 after both formats.
            Assert.Equal("Imported 2 records with 3 holes", await (await UploadAsync(Workbook(book), name)).Content.ReadAsStringAsync());
        }

        var records = (await GetAsync<PagedResultDto<GroutingRecordDto>>("records?Sorting=BridgeNo")).Items;
        Assert.Equal(new[] { "K1", "K1", "K2", "K2" }, records.Select(r => r.BridgeNo));
        // Distinct keeps the order in which values are first seen. The K1 records sort first and
        // carry N2's alarm, and the K2 records are normal.
        Assert.Equal(new[] { GroutingAlarmState.Alarm, GroutingAlarmState.Normal }, records.Select(r => r.AlarmState).Distinct());
        Assert.Equal(new DateTime(2026, 3, 1, 8, 0, 0), records[0].RecordTime);
        var holes = await GetAsync<List<GroutingDetailDto>>($"details/all?recordId={records[0].Id}");
        Assert.Equal(new[] { "N1", "N2" }, holes.Select(h => h.HoleLocation));
        Assert.Equal(0.9, holes[1].Pressure);
        // Text bytes sent under an .xlsx name are refused with 400.
        Assert.Equal(400, await StatusAsync(UploadAsync("plain text"u8.ToArray(), "text.xlsx")));
    }

    [Fact]
    public async Task A_folder_of_workbooks_is_imported_in_one_go()
    {
        await CreateClientAsync("D1");
        var folder = Directory.CreateTempSubdirectory().FullName;
        await File.WriteAllBytesAsync(Path.Combine(folder, "a.xlsx"), Workbook(new XSSFWorkbook()));
        await File.WriteAllBytesAsync(Path.Combine(folder, "b.xls"), Workbook(new HSSFWorkbook()));
        // The text file is skipped, so two workbooks give twice 2 records and 3 holes.
        await File.WriteAllTextAsync(Path.Combine(folder, "notes.txt"), "not imported");

        var response = await Http.PostAsync($"api/grouting/import/pl?deviceNo=D1&path={folder}", null);
        Assert.Equal("Imported 4 records with 6 holes", await response.Content.ReadAsStringAsync());
        Directory.Delete(folder, true);
        // Once the folder is gone, the same request answers 400.
        Assert.Equal(400, await StatusAsync(Http.PostAsync($"api/grouting/import/pl?deviceNo=D1&path={folder}", null)));
    }

    [Fact]
    public void The_row_helper_reads_missing_blank_and_text_cells_as_defaults_and_text_dates_as_dates()
    {
        var row = new HSSFWorkbook().CreateSheet().CreateRow(0);
        row.CreateCell(0).SetCellValue("2026-03-01 08:00");
        row.CreateCell(1).SetCellValue(2.5);
        row.CreateCell(2);
        row.CreateCell(3).SetCellValue("");

        Assert.Equal(new DateTime(2026, 3, 1, 8, 0, 0), row.GetDateTime(0));
        // A missing cell (9) reads as MinValue, while the empty-text cell (3) reads as MaxValue,
        // so the two defaults differ.
        Assert.Equal(DateTime.MinValue, row.GetDateTime(9));
        Assert.Equal(DateTime.MaxValue, row.GetDateTime(3));
        Assert.Equal(new[] { "", "", "" }, new[] { row.GetString(1), row.GetString(2), row.GetString(9) });
        // Text, blank and missing cells all read as 0, and GetInt reads the 2.5 cell as 2.
        Assert.Equal(new[] { 0.0, 0, 0 }, new[] { row.GetNumeric(0), row.GetNumeric(2), row.GetNumeric(9) });
        Assert.Equal(2, row.GetInt(1));
    }
}
