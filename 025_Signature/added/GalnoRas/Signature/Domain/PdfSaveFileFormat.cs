namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Formats a PDF document is saved in.
    /// </summary>
    public enum PdfSaveFileFormat
    {
        Default,
        Pdf,
        Epub,
        Pptx,
        Svg,
        Xps
    }
}
