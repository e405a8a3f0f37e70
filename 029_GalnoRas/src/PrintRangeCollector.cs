/*
 * Builds one render job per print area. Worksheets are walked in workbook order, and hidden ones
 * are included only in all-areas mode. Each comma-separated print area that TryCreateRange accepts
 * becomes a job, numbered from 0.
 */
using GalnoRas.Viewer.Logging;
using System.Collections.Generic;

/// <summary>
/// Page collection helper for Spread sheet pages based support
/// </summary>
internal sealed class PrintRangeCollector : CellRangeResolver, IItemProvider {
    private readonly Aspose.Cells.Workbook _workbook;
    private readonly bool _allAreasPerPageMode;

    public PrintRangeCollector(ILogger logger, Aspose.Cells.Workbook workbook, bool allAreasPerPageMode) : base(logger) {
        _workbook = workbook;
        _allAreasPerPageMode = allAreasPerPageMode;
    }

    public List<SheetRenderJob> GetItems() {
        List<SheetRenderJob> temp = new List<SheetRenderJob>();
        int pgNo = 0;

        foreach (Aspose.Cells.Worksheet wks in _workbook.Worksheets) {
            if (wks.IsVisible || _allAreasPerPageMode) {
                foreach (string rId in GetPrintAreas(wks)) {
                    Aspose.Cells.Range range;
                    if (!TryCreateRange(wks, rId, out range)) {
                        continue;
                    }

                    // The number advances only for accepted ranges, so job numbers stay
                    // consecutive when an area is skipped.
                    SheetRenderJob rp = new SheetRenderJob(pgNo++, wks, range);
                    temp.Add(rp);
                }
            }
        }
        return temp;
    }

    private string[] GetPrintAreas(Aspose.Cells.Worksheet ws) {
        // A sheet with no print area contributes no jobs.
        if (string.IsNullOrEmpty(ws.PageSetup.PrintArea)) {
            return new string[] { };
        }
        // "A1:B2,D1:E5" yields two area strings; the parts are not trimmed.
        return ws.PageSetup.PrintArea.Split(new[] { ',' });
    }
}
