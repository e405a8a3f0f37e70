/*
 * Workbook lifecycle events numbered 0 to 4, passed to WorkbookEventHandler.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum WorkBookEvents
    {
        BeforeLoad = 0,
        LoadFinish = 1,
        BeforeCalculate = 2,
        CalculateFinish = 3,
        CalculatePivotStyleFinish = 4,
    }
}
