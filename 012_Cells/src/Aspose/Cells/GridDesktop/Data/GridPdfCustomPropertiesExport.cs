/*
 * PDF custom-properties export choice: None (0) or Standard (1).
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridPdfCustomPropertiesExport
    {
        None = 0,
        Standard = 1,
    }
}
