using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Jpeg;
using Rectangle = Aspose.PSD.Rectangle;

/// <summary>
/// Copies decoded JPEG windows into per-channel sample planes, padding each row and the final rows
/// so the planes have whole blocks.
/// </summary>
internal sealed class PartialRawDataLoader : IPartialRawDataLoader
{
    #region Fields

    private readonly BigEndianStreamContainer jpegContext;
    private readonly PixelDataFormat pixelDataFormat;
    private LoadContext context;

    #endregion

    public PartialRawDataLoader(BigEndianStreamContainer jpgContext, PixelDataFormat pixelDataFormat, LoadContext blueprint)
    {
        this.jpegContext = jpgContext;
        this.pixelDataFormat = pixelDataFormat;
        this.context = blueprint;
    }

    #region Implementation of IPartialRawDataLoader

    /// <summary>
    /// Provides an image data chunk from a window for keeping in internal cache
    /// </summary>
    /// <param name="window">Chunk window in the source image bounds</param>
    /// <param name="data">Image data chunk from the window</param>
    /// <param name="widowCenter">The chunk window center</param>
    /// <param name="imageCenter">The whole image bounds center</param>
    /// <param name="options">Extra options for loading parameters as a chunk</param>
    public void Process(Rectangle window, byte[] data, Point widowCenter, Point imageCenter, LoadOptions options)
    {
        // Loading with extra options is not supported by this loader.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Provides an image data chunk from a window for keeping in internal cache
    /// </summary>
    /// <param name="window">Chunk window in the source image bounds</param>
    /// <param name="data">Image data chunk from the window</param>
    /// <param name="widowCenter">The chunk window center</param>
    /// <param name="imageCenter">The whole image bounds center</param>
    public void Process(Rectangle window, byte[] data, Point widowCenter, Point imageCenter)
    {
        // For multi-channel data the row stride is rounded up to a multiple of the block width;
        // for example, 13 rounded to a block of 8 gives 16.
        var multiple = this.pixelDataFormat.ChannelsCount > 1 ? BitMath2.RoundUpToMultiple(this.context.znu().aqww().GetXOffset(), this.context.znu().aqww().GetWidth()) : this.context.znu().aqww().GetXOffset();
        var thresholdHeight = (this.pixelDataFormat.ChannelsCount > 1)
            ? BitMath2.RoundUpToMultiple(this.context.znu().aqww().GetYOffset(), this.context.znu().aqww().GetDepth())
            : this.context.znu().aqww().GetYOffset();

        // The start index is relative to the loaded area's top-left corner, and each row advances
        // by the padded stride.
        var offset = (window.Top - this.context.asow().Top) * multiple + window.Left - this.context.asow().Left;

        var t = 0;
        var sampleRoundingMode = this.context.znu().aqwx().SampleRoundingMode;
        var w = window.Width;
        for (var h = 0; h < window.Height; h++)
        {
            for (var x = 0; x < w; x++)
            {
                for (var i = 0; i < this.pixelDataFormat.ChannelsCount; i++)
                {
                    var bits = this.pixelDataFormat.ChannelBits[i];
                    var samples = this.context.asov()[i];
                    // The data is interleaved per pixel, so t walks through every channel of one
                    // pixel before moving on to the next pixel.
                    var value = data[t];
                    if (bits < 8)
                    {
                        switch (sampleRoundingMode)
                        {
                            case SampleRoundingMode.Extrapolate:
                                // For depths under 8, Extrapolate keeps the high bits (with 4
                                // bits, 0xF3 becomes 0x0F), while Truncate keeps the low bits
                                // (0xF3 becomes 0x03).
                                value = (byte)(value >> 8 - bits);
                                break;
                            case SampleRoundingMode.Truncate:
                                value = (byte)(value & ((1 << bits) - 1));
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    samples[offset + x] = value;
                    t++;
                }
            }

            // For a window at the right edge, row padding repeats the last real sample so that
            // edge blocks are filled with border values rather than zeros.
            var latestSampleIndex = offset + (w - 1);
            var padEnd = window.Right == this.context.asow().Right ? multiple - (window.Left - this.context.asow().Left) : w;
            for (var i = w; i < padEnd; i++)
            {
                for (var j = 0; j < this.pixelDataFormat.ChannelsCount; j++)
                {
                    var samples = this.context.asov()[j];
                    samples[offset + i] = samples[latestSampleIndex];
                }
            }

            offset += multiple;
        }

        // Once the bottom window is in, the last row is copied downward until the padded height is
        // reached.
        if (window.Bottom == this.context.asow().Bottom)
        {
            var from = (window.Bottom - 1 - this.context.asow().Top) * multiple;
            var to = (window.Bottom - this.context.asow().Top) * multiple;
            for (var h = window.Height + window.Top - this.context.asow().Top; h < thresholdHeight; h++)
            {
                for (var j = 0; j < this.pixelDataFormat.ChannelsCount; j++)
                {
                    var samples = this.context.asov()[j];
                    ArrayHelper2.wkf<short>(samples, from, samples, to, multiple);
                }
                // The source offset stays on the last real row, and each pass moves the
                // destination down one stride.
                to += multiple; // remains from
            }
        }

        // Conversion finishes only after the bottom-right window, so windows must arrive with that
        // one last.
        bool isLastWindow = window.Right == this.context.asow().Right && window.Bottom == this.context.asow().Bottom;
        if (isLastWindow)
        {
            this.CompleteConversion();
        }
    }

    private void CompleteConversion()
    {
        var format = this.context.znu().aqwx();
        // The chunk record is written only for a default or CMYK profile; the context is switched
        // to the JPEG stream in every case.
        if (format.GetColorProfile() == default(ColorProfile) || format.GetColorProfile() == ColorProfile.CMYK)
        {
            ChunkRecord.WriteTo(this.jpegContext, this.context.znu().aqww());
        }

        this.context.znu(this.jpegContext);
    }

    #endregion
}
