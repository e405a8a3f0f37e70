/*
 * Gives derived worksheet handlers two ways to build an Aspose.Cells range, by name or by top-left
 * cell plus size, that turn any exception from the library into a logged warning and a false
 * return instead of letting it propagate. On false the out range is null, so callers must test the
 * result first.
 */
using System;
using System.Globalization;
using Aspose.Cells;

/// <summary>
/// A base class for worksheet parts of spreadsheets.
/// </summary>
internal abstract class CellRangeResolver
{
    private readonly GalnoRas.Viewer.Logging.ILogger logger;

    protected CellRangeResolver(GalnoRas.Viewer.Logging.ILogger logger)
    {
        this.logger = logger;
    }

    protected bool TryCreateRange(Worksheet worksheet, string name, out Range range)
    {
        try
        {
            range = worksheet.Cells.CreateRange(name);
            return true;
        }
        catch (Exception exception)
        {
            logger.Warning(string.Format(CultureInfo.InvariantCulture, "Worksheet '{0}' range '{1}' creation failed: {2}", worksheet.Name, name, exception.Message));
        }

        range = null;
        return false;
    }

    /// <summary>
    /// The four numbers appear in the log message as row-column and row count-column count, so a
    /// failure at row 2, column 3 spanning 4 rows and 5 columns logs '2-3', '4-5'.
    /// </summary>
    protected bool TryCreateRangeAt(Worksheet worksheet, int firstRow, int firstColumn, int rows, int columns, out Range range)
    {
        try
        {
            range = worksheet.Cells.CreateRange(firstRow, firstColumn, rows, columns);
            return true;
        }
        catch (Exception exception)
        {
            logger.Warning(string.Format(
                CultureInfo.InvariantCulture,
                "Worksheet '{0}' range '{1}-{2}', '{3}-{4}' creation failed: {5}",
                worksheet.Name,
                firstRow,
                firstColumn,
                rows,
                columns,
                exception.Message));
        }

        range = null;
        return false;
    }
}
