/*
 * Copies decoded channel samples from one rectangular area into padded per-channel blocks. Samples
 * arrive interleaved per pixel and are split across the blocks that layerData.aedh holds for each
 * channel. Each line is padded to the block width by repeating its rightmost pixel. When the area
 * reaches the bottom of the layer bounds, the last line is repeated to the block height. Once the
 * area touching the bottom-right corner of the bounds has been copied, hty runs, so that area has
 * to arrive after all the others.
 */
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.Sources;

/// <summary>
/// Copies raw channel data into the channel blocks.
/// </summary>
internal sealed partial class ChannelDataLoader : IPartialRawDataLoader
{
    #region Fields

    private readonly MemoryStreamContainer streamContainer;
    /// <summary>
    /// Supplies the channel count and the bit depth of each channel, and both are read for every
    /// sample.
    /// </summary>
    private readonly PixelDataFormat format;
    private LayerData layerData;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelDataLoader"/> class.
    /// </summary>
    /// <param name="streamContainer">The stream container.</param>
    /// <param name="format">The format.</param>
    /// <param name="layerData">The layer data.</param>
    public ChannelDataLoader(MemoryStreamContainer streamContainer, PixelDataFormat format, LayerData layerData)
    {
        this.streamContainer = streamContainer;
        this.format = format;
        this.layerData = layerData;
    }

    #endregion

    #region IPartialRawDataLoader implementation

    public void Process(Rectangle area, byte[] rawData, Point start, Point pairEnd)
    {
        // With more than one channel, the padded line width and column height are computed with
        // MathHelpers.ryv; with a single channel, aexu and aexv are used directly.
        bool isChunked = format.ChannelsCount > 1;

        int offset = 0;
        var blockPerLine = (isChunked ? MathHelpers.ryv(layerData.mwa().ackv().aexu(), layerData.mwa().ackv().aexs()) : layerData.mwa().ackv().aexu());
        int blockPerColumn;
        blockPerColumn = (isChunked ? MathHelpers.ryv(layerData.mwa().ackv().aexv(), layerData.mwa().ackv().qrt()) : layerData.mwa().ackv().aexv());

        // Start position of the area inside a block, measured from the layer bounds: with 16
        // blocks per line, an area at top 2 and left 3, and bounds at 0,0, this gives 2*16+3 = 35.
        int srcIndex = (area.Top - layerData.aedi().Top) * blockPerLine + area.Left - layerData.aedi().Left;
        {
            for (int line = area.Top; line < area.Top + area.Height; line++)
            {
                {
                    for (int pixelIndex = 0; pixelIndex < area.Width; pixelIndex++)
                    {
                        {
                            for (int channel = 0; channel < format.ChannelsCount; channel++)
                            {
                                int channelBits = format.ChannelBits[channel];
                                IList<short> channelBlock = layerData.aedh()[channel];
                                // rawData is read in order with one byte per channel per pixel, so
                                // it must hold Width*Height*ChannelsCount bytes for the area.
                                byte rawValue = rawData[offset];

                                // Samples narrower than 8 bits are reduced according to the
                                // rounding mode, and any mode other than the two below throws.
                                if (channelBits < 8)
                                {
                                    switch (layerData.mwa().ackw().SampleRoundingMode)
                                    {
                                        case SampleRoundingMode.Extrapolate:
                                            // Keeps the high bits: a 4-bit channel turns 0xB7 into
                                            // 0x0B.
                                            rawValue >>= 8 - channelBits;
                                            break;

                                        case SampleRoundingMode.Truncate:
                                        {
                                            // Keeps the low bits: a 4-bit channel turns 0xB7 into
                                            // 0x07.
                                            rawValue = (byte) (rawValue & ((1 << channelBits) - 1));
                                            break;
                                        }

                                        default:
                                            throw new System.ArgumentOutOfRangeException();
                                    }
                                }

                                channelBlock[srcIndex + pixelIndex] = rawValue;
                                offset++;
                            }
                        }
                    }

                    // Right padding: every position from area.Width up to blockPerLine on this
                    // line gets a copy of the last pixel written on the line.
                    int rightPixelIndex = srcIndex + (area.Width - 1);

                    for (int pixelIndex = area.Width; pixelIndex < blockPerLine; pixelIndex++)
                    {
                        {
                            for (int channel = 0; channel < format.ChannelsCount; channel++)
                            {
                                IList<short> channelBlock = layerData.aedh()[channel];
                                channelBlock[srcIndex + pixelIndex] = channelBlock[rightPixelIndex];
                            }
                        }
                    }

                    // Moves to the start of the next line, one padded width further on.
                    srcIndex += blockPerLine;
                }
            }
        }

        // Bottom padding is done only by the area that ends at the bottom edge of the layer
        // bounds.
        if (area.Bottom == layerData.aedi().Bottom)
        {
            int lastLine = ((area.Bottom - 1 - layerData.aedi().Top) * blockPerLine);

            int destIndex = (area.Bottom - layerData.aedi().Top) * blockPerLine;

            // Goes through the rows after the last copied row up to blockPerColumn: with bounds
            // top 0, area top 0, height 6 and 8 rows per column, rows 6 and 7 are filled.
            for (var line = area.Height + area.Top - layerData.aedi().Top; line < blockPerColumn; line++)
            {
                {
                    for (int channel = 0; channel < format.ChannelsCount; channel++)
                    {
                        IList<short> channelBlock = layerData.aedh()[channel];
                        // For each channel, ArrayHelpers.hio is given the block, lastLine as the
                        // source start, destIndex as the target start, and blockPerLine.
                        ArrayHelpers.hio<short>(channelBlock, lastLine, channelBlock, destIndex, blockPerLine);
                    }
                }

                destIndex += blockPerLine;
            }
        }

        if (area.Right == layerData.aedi().Right && area.Bottom == layerData.aedi().Bottom)
        {
            // Runs once, only after the area at the bottom-right corner of the bounds has been
            // copied and padded.
            hty();
        }
    }

    #endregion IPartialRawDataLoader implementation
}
