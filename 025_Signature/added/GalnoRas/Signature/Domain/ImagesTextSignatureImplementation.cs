namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// How a text signature is put on an image.
    /// </summary>
    public enum ImagesTextSignatureImplementation
    {
        TextAsImage,
        Watermark
    }
}
