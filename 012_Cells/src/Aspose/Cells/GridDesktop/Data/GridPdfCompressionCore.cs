/*
 * PDF compression choices numbered 0 to 3, with None as the zero default.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridPdfCompressionCore
    {
        None = 0,
        Rle = 1,
        Lzw = 2,
        Flate = 3,
    }
}
