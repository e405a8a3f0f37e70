/*
 * Passes pixel bytes through without changing their values. ConvertRow block-copies one row of the
 * source buffer. ExpandGrayscaleRegion interleaves separate per-channel planes, pixel by pixel,
 * into one destination buffer.
 */
using Aspose.PSD;

internal sealed class ChannelCopier : PixelConverterBase
{
    public ChannelCopier()
    {
    }

	/// <summary>
	/// The copied length is realColumnBytesCount times columnBytesCount, not endPos minus startPos.
	/// For example, 100 columns of 4 bytes copies 400 bytes.
	/// </summary>
	protected override void ConvertRow(byte[] data, int startPos, int endPos, int width, int columnBytesCount, byte[] destArray, int pos, int realColumnBytesCount)
    {
        //Copy the row of the source buffer starting from the start position to
        //the destination buffer at the destination position
        System.Array.Copy(data, startPos, destArray, pos, realColumnBytesCount * columnBytesCount);
    }

	/// <summary>
	/// Each plane unCompressedBytes[ch] is indexed as a full-width image at row * width + column.
	/// The channel count comes from the inherited targetFormat, not from channelsCount, so at least
	/// that many planes must exist. For example, a 2x1 rect with 3 channels writes 6 bytes:
	/// channels 0, 1 and 2 of the first pixel, then the same for the second.
	/// </summary>
	protected override void ExpandGrayscaleRegion(Rectangle rect, byte[][] unCompressedBytes, int paletteBitsCount, int indexPosition, int bytesPerPixel, int channelsCount, byte[] destBytes, int pos, int realColumnBytesCount, int width)
    {
        int ch, row, column;
        int rowOffset;
		int destIndex = pos;
		int channels = targetFormat.ChannelsCount;
        for (row = rect.Top; row < rect.Bottom; row++)
        {
            rowOffset = row * width;
            for (column = rect.Left; column < rect.Right; column++)
            {
                for (ch = 0; ch < channels; ch++)
                {
                    destBytes[destIndex++] = unCompressedBytes[ch][rowOffset + column];
                }
            }
        }
    }
}
