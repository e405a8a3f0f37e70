/*
 * Sets up strip-based reading of a TIFF area. It stores the loader and area, reads the
 * StripOffsets tag values and sizes a row buffer from the strip count. It also derives per-row
 * byte figures from the row width, and the strip and row indexes start at zero.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.FileFormats.Tiff.Interfaces;

internal sealed class TiffStripReader2 : StripReaderBase
{
    private readonly TiffPartialLoader loader;
    private readonly Rectangle bounds;
    private readonly uint[] stripOffsets;
    private readonly RowBuffer rowBuffer;
    private readonly int rowByteCount;
    private readonly int width;
    private readonly int lastByteIndex;
    private readonly ImageSourceBase4 source;
    private int stripIndex;
    private int rowIndex;

    public TiffStripReader2(TiffPartialLoader tiffLoader, TiffStreamReader reader, RawDataSettings settings, IPartialRawDataLoader rawDataLoader, Rectangle area) : base(reader, settings, rawDataLoader, tiffLoader)
    {
        this.loader = tiffLoader;
        this.bounds = area;
        this.stripOffsets = tiffLoader.aghm().abaf(TiffTags.StripOffsets);
        this.rowBuffer = new RowBuffer(tiffLoader.xfm(), this.stripOffsets.Length, tiffLoader.xfp());
        this.source = tiffLoader.fzn(qde, this.mwq(), area);
        this.width = this.mwq().hzu;
        // Rounds width × aghl() up to whole bytes. For example, width 10 with aghl() of 1 gives
        // (10+7)/8 = 2.
        this.rowByteCount = (this.width * tiffLoader.aghl() + 7) / 8;
        // This is the zero-based index of the byte that holds the last of width × aghl() bits.
        // Width 10 with aghl() of 1 gives 9/8 = 1.
        this.lastByteIndex = (this.width * tiffLoader.aghl() - 1) / 8;
    }
}
