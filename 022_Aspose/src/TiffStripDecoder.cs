/*
 * Strip-based TIFF decoder. The short constructor reads the StripOffsets and StripByteCounts tags
 * and passes them to the full constructor. That constructor stores the reader, the fill order and
 * both arrays, then sizes a row buffer. The strip info, current strip, buffer and buffer position
 * start at their defaults.
 */
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.ImageOptions;

internal sealed class TiffStripDecoder : StripDecoderBase, IDecoder
{
    private readonly RowBuffer rowBuffer;
    private readonly TiffFillOrders fillOrder;
    private readonly TiffStreamReader reader;
    private readonly uint[] stripOffsets;
    private readonly uint[] stripByteCounts;
    private StripInfo stripInfo;
    private int currentStrip;
    private byte[] buffer;
    private int bufferPosition;

    internal TiffStripDecoder(TiffStreamReader reader, TiffOptions options, int height, int bytesPerLine)
        : this(
            reader,
            options,
            height,
            options.GetTagValues(TiffTags.StripOffsets),
            options.GetTagValues(TiffTags.StripByteCounts),
            bytesPerLine)
    {
    }

    internal TiffStripDecoder(TiffStreamReader reader, TiffOptions options, int height, uint[] stripOffsets, uint[] stripByteCounts, int bytesPerLine)
    {
        this.reader = reader;
        this.fillOrder = options.FillOrder;
        this.stripOffsets = stripOffsets;
        this.stripByteCounts = stripByteCounts;
        // The strip count for the row buffer comes from the offsets array, not from the byte
        // counts.
        this.rowBuffer = new RowBuffer(height, this.stripOffsets.Length, bytesPerLine);
    }
}
