/*
 * Copies tiles of interleaved sample bytes into the encoding pipeline's per-component channel
 * arrays, trimming samples narrower than 8 bits by the pipeline's bit order. Tiles on the right or
 * bottom edge of the pipeline bounds also fill the rest of the row stride and row total by
 * repeating edge samples. Only the tile touching both the right and bottom edges triggers output:
 * its call writes the palette when the mode needs one, then encodes all blocks to the sink.
 */
using System;
using ZenviNor;

internal sealed class RasterTileCopier : IRenderOptions2
{
    readonly ByteSink sink;
    readonly ColorValue colorValue;
    JpegEncodingPipeline pipeline;

    public RasterTileCopier(ByteSink output, ColorValue format, JpegEncodingPipeline encoder)
    {
        sink = output;
        colorValue = format;
        pipeline = encoder;
    }

    public void CopyTile(Rectangle area, byte[] data, Point sourcePoint, Point targetPoint, EntityAppearance appearance)
    {
        throw new NotImplementedException();
    }

    public void CopyTile(Rectangle area, byte[] data, Point sourcePoint, Point targetPoint)
    {
        // One-component data uses the plain width as row stride; otherwise the width is rounded
        // with the alignment, and the row total likewise with the header size.
        int rowStride = (colorValue.GetComponentCount() <= 1)
            ? pipeline.GetContext().ahoi().GetWidth()
            : IntMath2.RoundUpToMultiple(pipeline.GetContext().ahoi().GetWidth(), pipeline.GetContext().ahoi().GetAlignment());
        int rowTotal = (colorValue.GetComponentCount() <= 1)
            ? pipeline.GetContext().ahoi().GetHeight()
            : IntMath2.RoundUpToMultiple(pipeline.GetContext().ahoi().GetHeight(), pipeline.GetContext().ahoi().GetHeaderSize());
        int rowOffset = area.Top - pipeline.GetBounds().Top;
        // This is the tile's first sample in each channel array: with bounds at 0,0, stride 112
        // and a tile at top 8, left 16, it is 8*112+16 = 912.
        int index = (rowOffset * rowStride + area.Left) - pipeline.GetBounds().Left;
        int dataIndex = 0;
        var bitOrder = pipeline.GetContext().ahok().dkjx();
        int width = area.Width;
        int height = area.Height;
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                for (int c = 0; c < colorValue.GetComponentCount(); c++)
                {
                    // dataIndex advances once per component, so data holds each pixel's components
                    // side by side.
                    var bits = colorValue.CopyComponents()[c];
                    var channel = pipeline.GetChannelData()[c];
                    byte value = data[dataIndex];
                    if (bits < 8)
                    {
                        switch (bitOrder)
                        {
                            case ImageWriter.MostSignificantBits:
                                // With 4 bits, 0xB7 becomes 0x0B here, and 0x07 in the
                                // least-significant case.
                                value >>= 8 - bits;
                                break;
                            case ImageWriter.LeastSignificantBits:
                                value = (byte)(value & ((1 << bits) - 1));
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    channel[index + x] = value;
                    dataIndex++;
                }
            }

            // For a tile at the right edge, the positions after the tile up to the row's stride
            // repeat the row's last sample in every component.
            int lastIndex = index + (width - 1);
            // With stride 112 and a right-edge tile of width 4 at left 96, padEnd is 16 and
            // positions 4 through 15 copy position 3.
            int padEnd = area.Right == pipeline.GetBounds().Right ? rowStride - (area.Left - pipeline.GetBounds().Left) : width;
            for (int x = width; x < padEnd; x++)
            {
                for (int c = 0; c < colorValue.GetComponentCount(); c++)
                {
                    var channel = pipeline.GetChannelData()[c];
                    channel[index + x] = channel[lastIndex];
                }
            }
            index += rowStride;
        }
        // Each row from the tile's end up to the row total becomes a copy of the last real row:
        // with bounds top 0, a tile of height 4 at top 96 with Bottom 100, and row total 104, rows
        // 100 to 103 copy row 99.
        if (area.Bottom == pipeline.GetBounds().Bottom)
        {
            int sourceOffset = (area.Bottom - 1 - pipeline.GetBounds().Top) * rowStride;
            int targetOffset = (area.Bottom - pipeline.GetBounds().Top) * rowStride;
            int end = height + area.Top;
            int firstRow = end - pipeline.GetBounds().Top;
            for (int y = firstRow; y < rowTotal; y++)
            {
                for (int c = 0; c < colorValue.GetComponentCount(); c++)
                {
                    var channel = pipeline.GetChannelData()[c];
                    MemoryUtility.CopyList(channel, sourceOffset, channel, targetOffset, rowStride);
                }
                targetOffset += rowStride;
            }
        }
        if (area.Right == pipeline.GetBounds().Right && area.Bottom == pipeline.GetBounds().Bottom)
        {
            FlushBlocks();
        }
    }

    private void FlushBlocks()
    {
        var group = pipeline.GetContext().ahok();
        // The palette goes to the sink before the blocks only in Standard or Extended mode.
        if (group.GetHeader() == EncodeMode2.Standard || group.GetHeader() == EncodeMode2.Extended)
        {
            PaletteRecord.WritePalette(sink, pipeline.GetContext().ahoi());
        }
        pipeline.EncodeBlocks(sink);
    }
}
