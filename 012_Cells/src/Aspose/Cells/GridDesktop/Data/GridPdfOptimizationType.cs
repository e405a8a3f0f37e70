/*
 * PDF optimization choice: Standard, the zero default, or MinimumSize.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridPdfOptimizationType
    {
        Standard = 0,
        MinimumSize = 1,
    }
}
