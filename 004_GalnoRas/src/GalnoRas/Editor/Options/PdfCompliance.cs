/*
 * Choices of PDF version and PDF/A or PDF/UA compliance, where Pdf17 is the default value 0.
 */
namespace GalnoRas.Editor.Options
{
    public enum PdfCompliance
    {
        Pdf17,
        Pdf20,
        PdfA1a,
        PdfA1b,
        PdfA2a,
        PdfA2u,
        PdfUa1
    }
}
