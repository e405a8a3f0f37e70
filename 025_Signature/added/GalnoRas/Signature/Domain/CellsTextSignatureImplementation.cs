namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// How a text signature is put on a worksheet.
    /// </summary>
    public enum CellsTextSignatureImplementation
    {
        TextStamp,
        TextAsImage,
        Watermark
    }
}
