/*
 * PDF font encoding choice: Identity, the zero default, or AnsiPrefer.
 */
namespace Aspose.Cells.GridDesktop.Data
{
    public enum GridPdfFontEncoding
    {
        Identity = 0,
        AnsiPrefer = 1,
    }
}
