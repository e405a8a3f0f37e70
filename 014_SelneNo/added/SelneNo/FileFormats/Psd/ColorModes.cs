namespace SelneNo.FileFormats.Psd
{
    /// <summary>
    /// The color modes of a PSD file, as the PSD format numbers them.
    /// </summary>
    public enum ColorModes : short
    {
        Bitmap = 0,
        Grayscale = 1,
        Indexed = 2,
        Rgb = 3,
        Cmyk = 4,
        Multichannel = 7,
        Duotone = 8,
        Lab = 9
    }
}
