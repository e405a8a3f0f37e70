namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// How a text signature is put on a PDF page.
    /// </summary>
    public enum PdfTextSignatureImplementation
    {
        Stamp,
        Annotation,
        Image,
        Sticker,
        TextToFormField,
        Watermark
    }
}
