namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Formats an image document is saved in.
    /// </summary>
    public enum ImagesSaveFileFormat
    {
        Default,
        Bmp,
        Gif,
        Jpg,
        Png,
        Psd,
        Svg,
        Tiff,
        Webp
    }
}
