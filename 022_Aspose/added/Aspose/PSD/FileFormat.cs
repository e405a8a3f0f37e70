namespace Aspose.PSD
{
    /// <summary>
    /// The image file formats.
    /// </summary>
    public enum FileFormat
    {
        Undefined,
        Bmp,
        Gif,
        Jpeg,
        Png,
        Tiff,
        Psd,
        Jpeg2000,
        Ai,
        Svg,
        Emf,
        Djvu,
        Webp,
        Dicom,
        Cdr
    }
}
