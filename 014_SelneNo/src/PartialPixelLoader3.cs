/*
 * Stores incoming image regions, given as interleaved byte samples, into the encoder's per-channel
 * coefficient buffers, whose rows are stride samples long. Regions on the right or bottom edge
 * also pad the buffers to the rounded stride and row count by repeating the last real column or
 * row. Once the bottom-right region is stored, the scan is encoded to the writer.
 */
using SelneNo;
using SelneNo.FileFormats.Jpeg;
using System;

internal sealed class PartialPixelLoader3 : IRegionLoader, IPartialRawDataLoader
{
    private readonly BigEndianWriter3 writer;
    private readonly PixelDataFormat pixelFormat;
    private JpegFrameEncoder encoder;

    public PartialPixelLoader3(BigEndianWriter3 writer, PixelDataFormat pixelFormat, JpegFrameEncoder encoder) : base()
    {
        this.writer = writer;
        this.pixelFormat = pixelFormat;
        this.encoder = encoder;
    }

    public Rectangle GetBounds()
    {
        return encoder.GetBounds();
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end, LoadOptions loadOptions)
    {
        throw new NotSupportedException();
    }

    public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
    {
        var flag = pixelFormat.ChannelsCount > 1;
        // With more than one channel, stride is the width rounded up to a multiple of GetOriginX()
        // and rowCount is the height rounded up to a multiple of GetRowStride(); with one channel
        // both stay exact.
        var stride = !flag ? encoder.GetEncoderState().GetPixelInfo().GetWidth() : MathHelper.RoundUpToMultiple(encoder.GetEncoderState().GetPixelInfo().GetWidth(), encoder.GetEncoderState().GetPixelInfo().GetOriginX());
        var rowCount = !flag ? encoder.GetEncoderState().GetPixelInfo().GetHeight() : MathHelper.RoundUpToMultiple(encoder.GetEncoderState().GetPixelInfo().GetHeight(), encoder.GetEncoderState().GetPixelInfo().GetRowStride());
        // Start offset relative to the encoder bounds: with bounds at (0,0), stride 16, top 2 and
        // left 8 it is 2*16 + 8 = 40.
        var y = rectangle.Top * stride + rectangle.Left - encoder.GetBounds().Top * stride - encoder.GetBounds().Left;
        var num = 0;
        var sampleRoundingMode = encoder.GetEncoderState().GetTableOptions().SampleRoundingMode;
        var width = rectangle.Width;
        var height = rectangle.Height;
        // At the right edge, padEnd runs to the stride: left 8, width 5, stride 16 gives 8, so
        // columns 5 to 7 copy column 4; elsewhere it equals width and no padding happens.
        var padEnd = rectangle.Right == encoder.GetBounds().Right ? stride - (rectangle.Left - encoder.GetBounds().Left) : width;
        for (var index1 = 0; index1 < height; index1++)
        {
            for (var index2 = 0; index2 < width; index2++)
            {
                for (var index3 = 0; index3 < pixelFormat.ChannelsCount; index3++)
                {
                    var channelBit = pixelFormat.ChannelBits[index3];
                    var ct = encoder.GetCoefficients()[index3];
                    var num2 = data[num];
                    if (channelBit < 8)
                    {
                        // Samples under 8 bits are cut to their bit count: with 4 bits, 0xAB
                        // becomes 0x0A by shifting or 0x0B by masking; other modes throw.
                        switch (sampleRoundingMode)
                        {
                            case SampleRoundingMode.Extrapolate:
                                num2 = (byte)(num2 >> (8 - channelBit));
                                break;
                            case SampleRoundingMode.Truncate:
                                num2 = (byte)(num2 & ((1 << channelBit) - 1));
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    ct[y + index2] = num2;
                    num++;
                }
            }

            // For a region at the right edge, the row's padding, out to the stride, is filled by
            // repeating the last real sample of each channel.
            var num3 = y + (width - 1);
            for (var index2 = width; index2 < padEnd; index2++)
            {
                for (var index3 = 0; index3 < pixelFormat.ChannelsCount; index3++)
                {
                    var ct = encoder.GetCoefficients()[index3];
                    ct[y + index2] = ct[num3];
                }
            }

            y += stride;
        }

        // Rows below the last real row, up to rowCount, copy it a full stride at a time: for an
        // image 13 rows high and rowCount 16, row 12 is copied into rows 13 to 15.
        if (rectangle.Bottom == encoder.GetBounds().Bottom)
        {
            var sourceIndex = (rectangle.Bottom - 1 - encoder.GetBounds().Top) * stride;
            var destinationIndex = (rectangle.Bottom - encoder.GetBounds().Top) * stride;
            for (var index1 = height + rectangle.Top - encoder.GetBounds().Top; index1 < rowCount; index1++)
            {
                for (var index2 = 0; index2 < pixelFormat.ChannelsCount; index2++)
                {
                    var ctSource = encoder.GetCoefficients()[index2];
                    ArrayCopier.CopyList(ctSource, sourceIndex, ctSource, destinationIndex, stride);
                }

                destinationIndex += stride;
            }
        }

        // Encoding starts once the region on both the right and bottom edges is stored, so that
        // region must arrive after all others.
        if (rectangle.Right != encoder.GetBounds().Right || rectangle.Bottom != encoder.GetBounds().Bottom)
            return;
        FinishEncoding();
    }

    private void FinishEncoding()
    {
        var tableOptions = encoder.GetEncoderState().GetTableOptions();
        if (tableOptions.GetHuffTable() == HuffmanTable2.None || tableOptions.GetHuffTable() == HuffmanTable2.YCbCr)
            PixelInfo.Write(writer, encoder.GetEncoderState().GetPixelInfo());
        encoder.EncodeScan(writer);
    }
}
