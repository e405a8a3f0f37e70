using SelneNo.FileFormats.Dicom;

/// <summary>
/// Maps grayscale values through an 8-bit grayscale palette.
/// </summary>
internal sealed class DicomGrayscaleLookup : ClampedValueBase
{
    /// <summary>
    /// The color palette.
    /// </summary>
    private readonly int[] _colorPalette;

    /// <summary>
    /// Initializes a new instance of the <see cref="DicomGrayscaleLookup" /> class.
    /// </summary>
    /// <param name="imageInfo">The image information object.</param>
    public DicomGrayscaleLookup(DicomImageInfo imageInfo)
    {
        // The flag is set only for an exact, case-sensitive MONOCHROME1 interpretation.
        var palette = SelneNo.ColorPaletteHelper.Create8BitGrayscale(imageInfo.PhotoInterpretation == "MONOCHROME1");
        this._colorPalette = palette.Argb32Entries;
    }

    /// <summary>
    /// Gets the palette entry for the specified index.
    /// </summary>
    /// <param name="colorIndex">Index of the color.</param>
    /// <returns>The palette entry.</returns>
    public override double this[double colorIndex]
    {
        get
        {
            // Clamped, then truncated: 3.9 reads entry 3, -5 reads 0 and 300 reads 255. The ARGB
            // entry is returned as a double.
            colorIndex = ClampedValueBase.Clamp(colorIndex, 0.0, byte.MaxValue);
            return this._colorPalette[(int) colorIndex];
        }
    }
}
