/*
 * Creates a new default SpreadsheetLoadOptions on each call, so no two callers share or mutate the
 * same options object.
 */
using Aspose.Cells;
using Aspose.Cells.Drawing;
using Aspose.Cells.Drawing.Texts;

internal static class LoadOptionsFactory2
{
    public static GalnoRas.Conversion.Options.Load.SpreadsheetLoadOptions CreateSpreadsheetLoadOptions()
    {
        return new GalnoRas.Conversion.Options.Load.SpreadsheetLoadOptions();
    }
}
