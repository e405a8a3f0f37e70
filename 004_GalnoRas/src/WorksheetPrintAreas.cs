/*
 * Turns the print areas of each sheet in a workbook into numbered render parts, skipping hidden
 * sheets unless asked to include them.
 */
using System;
using System.Collections.Generic;
using Aspose.Cells;
using GalnoRas.Viewer.Logging;

internal sealed class WorksheetPrintAreas : CellRangeProviderBase, IPartsProvider
{
    public WorksheetPrintAreas(ILogger logger, Workbook workbook, bool includeHiddenSheets) : base(logger)
    {
        this.workbook = workbook;
        this.includeHiddenSheets = includeHiddenSheets;
    }

    public List<SheetImageRenderer2> GetParts()
    {
        // num runs across all sheets and advances only when a range is created, so part numbers
        // stay consecutive from 0 even when an area is rejected.
        int num = 0;
        List<SheetImageRenderer2> list = new List<SheetImageRenderer2>();
        foreach (Worksheet worksheet in this.workbook.Worksheets)
        {
            if (worksheet.IsVisible || this.includeHiddenSheets)
            {
                string[] array = this.GetPrintAreas(worksheet);
                foreach (string text in array)
                {
                    Range range;
                    if (this.TryCreateRange(worksheet, text, out range))
                    {
                        SheetImageRenderer2 item = new SheetImageRenderer2(num++, worksheet, range);
                        list.Add(item);
                    }
                }
            }
        }
        return list;
    }

    private string[] GetPrintAreas(Worksheet worksheet)
    {
        // Sheets without a print area contribute no parts.
        if (string.IsNullOrEmpty(worksheet.PageSetup.PrintArea))
        {
            return new string[0];
        }
        // A print area such as "A1:B2,D1:E5" splits into two entries, and TryCreateRange tries
        // each one separately.
        return worksheet.PageSetup.PrintArea.Split(new char[]
        {
            ','
        });
    }

    private readonly Workbook workbook;

    private readonly bool includeHiddenSheets;
}
