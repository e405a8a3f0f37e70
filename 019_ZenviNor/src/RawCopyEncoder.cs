/*
 * Two converters on FloatConverterBase: RawCopyEncoder passes bytes through, either as one block
 * or by gathering planar channel banks into interleaved pixels (one byte per bank at the same
 * position, in bank order), and GrayscaleExpander widens one sample from each two-byte input pixel
 * into three equal output bytes.
 */
using System;

internal sealed class RawCopyEncoder : FloatConverterBase
{
    public RawCopyEncoder()
    {
    }
    protected override void CopyRawRows(byte[] input, int startX, int startY, int width, int height, byte[] output, int outOffset, int outRowPadding)
    {
        // The length is outRowPadding times height, so whole padded output rows are copied; width
        // and startY take no part.
        Array.Copy(input, startX, output, outOffset, (outRowPadding * height));
    }

    protected override void CopyTile(ZenviNor.Rectangle region, byte[][] banks, int bankOffset, int startY, int width, int height, byte[] data, int offsetTarget, int lengthTarget, int outStripSize)
    {
        int targetOffset = 0;
        int numBands = ChannelCount.GetChannelCount();
        for (int y = region.Top; y < region.Bottom; y++)
        {
            int pos = y * outStripSize + region.Left;
            for (int x = region.Left; x < region.Right; x++)
            {
                for (int b = 0; b < numBands; b++)
                {
                    data[targetOffset++] = banks[b][pos];
                }

                ++pos;
            }
        }
    }
}

internal sealed class GrayscaleExpander : FloatConverterBase
{
    public GrayscaleExpander()
    {
    }
    protected override void ExpandGrayRows(byte[] input, int startX, int startY, int width, int height, byte[] output, int outOffset, int outRowPadding)
    {
        for (int y = 0; y < height; y++)
        {
            int index = startX + bdda * y;
            int oy = y * outRowPadding + outOffset;
            for (int x = 0; x < width; x++)
            {
                var res = input[index];
                output[oy++] = res;
                output[oy++] = res;
                output[oy++] = res;
                // Input advances two bytes per pixel and only the first byte of each pair is read,
                // then repeated into three consecutive output bytes.
                index += 2;
            }
        }
    }
}
