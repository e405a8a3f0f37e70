/*
 * Collects Aspose.Cells worksheets, whole or limited to a Range, as SheetRenderJob entries
 * numbered 0, 1, 2 in the order they are added. GetItems returns the live list, so later additions
 * show up in it.
 */
#nullable disable
using System.Collections.Generic;
using Aspose.Cells;

internal sealed class WorksheetCollector
{
    private readonly List<SheetRenderJob> items;
    private int nextIndex;

    public WorksheetCollector()
    {
        items = new List<SheetRenderJob>();
    }

    public List<SheetRenderJob> GetItems()
    {
        return items;
    }

    public void AddRange(Worksheet worksheet, Range range)
    {
        items.Add(new SheetRenderJob(nextIndex++, worksheet, range));
    }

    public void AddSheet(Worksheet worksheet)
    {
        items.Add(new SheetRenderJob(nextIndex++, worksheet));
    }
}
