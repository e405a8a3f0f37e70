/*
 * Maps a value to an ARGB entry of an 8-bit grayscale palette, whose form depends on
 * PhotoInterpretation equalling a string-table entry.
 */
using SelneNo;
using SelneNo.FileFormats.Dicom;

internal sealed class GrayscalePaletteLookup : ValueFunction
{
    private readonly int[] entries;
    public GrayscalePaletteLookup(DicomImageInfo imageInfo)
    {
        var palette = ColorPaletteHelper.Create8BitGrayscale(imageInfo.PhotoInterpretation == StringTable.GetString(1523012133));
        entries = palette.Argb32Entries;
    }

    public override double this[double x]
    {
        get
        {
            // The cast truncates after clamping, so 3.7 reads entry 3.
            x = Clamp(x, 0, 255);
            return this.entries[(int)x];
        }
    }
}
