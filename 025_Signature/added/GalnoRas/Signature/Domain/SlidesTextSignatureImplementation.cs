namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// How a text signature is put on a slide.
    /// </summary>
    public enum SlidesTextSignatureImplementation
    {
        TextStamp,
        TextAsImage,
        Watermark
    }
}
