/*
 * File formats numbered from 5; no member is 0, so default(FileFormatType) names no format.
 */
namespace Aspose.Cells.GridDesktop
{
    public enum FileFormatType
    {
        Default = 5,
        Excel2007Xlsx = 6,
        SpreadsheetML = 7,
    }
}
