/*
 * NPOI row extensions that turn a missing, mistyped or unreadable cell into a fallback value. Text
 * falls back to an empty string and numbers to 0. Dates fall back to DateTime.MinValue when the
 * cell is absent and to MaxValue when it cannot be read.
 */
using System;
using NPOI.SS.Formula.Functions;
using NPOI.SS.UserModel;

namespace Zalvotia.Ics.Grouting.Utils;

public static class IRowHelper
{
    public static string GetString(this IRow row, int col)
    {
        var cell = row.GetCell(col);
        // Only a String-typed cell is read, so numeric or formula cells also give an empty string.
        if (cell != null && cell.CellType == CellType.String)
        {
            try
            {
                return cell.StringCellValue;
            }
            catch
            {
                return "";
            }
        }

        return "";
    }

    public static double GetNumeric(this IRow row, int col)
    {
        var cell = row.GetCell(col);
        if (cell == null)
        {
            return 0;
        }

        if (cell.CellType != CellType.Numeric)
        {
            return 0;
        }

        try
        {
            return cell.NumericCellValue;
        }
        catch
        {
            return 0;
        }
    }

    public static int GetInt(this IRow row, int col)
    {
        // Convert.ToInt32 rounds to the nearest integer with ties to even, so 2.5 gives 2 and 3.5
        // gives 4.
        return Convert.ToInt32(row.GetNumeric(col));
    }

    public static DateTime GetDateTime(this IRow row, int col)
    {
        var cell = row.GetCell(col);
        if (cell == null)
        {
            return DateTime.MinValue;
        }

        if (cell.CellType == CellType.String)
        {
            // A text cell is parsed with the current culture; empty or unreadable text is a failed read.
            return DateTime.TryParse(row.GetString(col), out var value) ? value : DateTime.MaxValue;
        }

        // Any cell type other than text goes through the date getter, and a throw there yields
        // MaxValue.
        try
        {
            return cell.DateCellValue;
        }
        catch
        {
            return DateTime.MaxValue;
        }
    }
}
