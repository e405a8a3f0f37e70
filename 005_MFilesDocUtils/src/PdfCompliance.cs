/*
 * Lists the PDF output compliance levels, numbered 0 to 2.
 */
namespace MFiles.DocUtils
{
    public enum PdfCompliance
    {
        Pdf15 = 0,
        PdfA1a = 1,
        PdfA1b = 2
    }
}
