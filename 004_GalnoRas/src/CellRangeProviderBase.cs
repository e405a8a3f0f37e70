/*
 * Wraps range creation on an Aspose.Cells worksheet so that a bad address or bad bounds does not
 * escape as an exception. Both helpers follow the Try pattern: on success they hand back the range
 * and true. On any failure they log a warning with the worksheet name and the inputs, set the
 * range to null and return false.
 */
using GalnoRas.Viewer.Logging;
using System;

/// <summary>
/// Derived providers pass the logger in through the constructor and call the two protected helpers
/// to build their ranges.
/// </summary>
internal abstract class CellRangeProviderBase
{
    private readonly ILogger logger;

    protected CellRangeProviderBase(ILogger logger)
    {
        this.logger = logger;
    }

    protected bool TryCreateRange
    (
          Aspose.Cells.Worksheet worksheet
        , string address
        , out Aspose.Cells.Range range
    )
    {
        // Every exception type is caught, so callers must check the returned flag rather than
        // expect a throw.
        try
        {
            range = worksheet.Cells.CreateRange(address);
            return true;
        }
        catch (Exception ex)
        {
            logger.Warning(string.Format("Failed to create range for worksheet '{0}'; Address '{1}'; Error: '{2}';", 
                worksheet.Name, address, ex.Message));
            range = null;
            return false;
        }
    }

    protected bool TryCreateRangeByIndex
    (
          Aspose.Cells.Worksheet worksheet
        , int firstRow
        , int firstColumn
        , int totalRows
        , int totalColumns
        , out Aspose.Cells.Range range
    )
    {
        // Same contract as TryCreateRange, but with numeric bounds. The warning records all four
        // numbers so the rejected combination can be read from the log.
        try
        {
            range = worksheet.Cells.CreateRange(firstRow, firstColumn, totalRows, totalColumns);
            return true;
        }
        catch (Exception ex)
        {
            logger.Warning(string.Format(
                "Failed to create range for worksheet '{0}'; First Row '{1}'; First Column '{2}'; Total Rows '{3}'; Total Columns '{4}'; Error: '{5}';"
                , worksheet.Name, firstRow, firstColumn, totalRows, totalColumns, ex.Message));
            range = null;
            return false;
        }
    }

}
