/*
 * PDF compliance choices, None being 0 and hence the default of an unset field.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridPdfCompliance
    {
        None = 0,
        PdfA1b = 1,
        PdfA1a = 2,
    }
}
