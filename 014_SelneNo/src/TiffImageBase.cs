/*
 * Base TIFF decoder that validates the strip or tile offset and byte-count arrays when built,
 * keeps load options and raw-data settings for JSON serialization, and picks an IRangeBuffer to
 * unpack pixel samples for a source rectangle. CreatePixelLoader chooses a factory by the frame's
 * photometric interpretation. Each factory returns the plain loader from
 * CreateRawCmyk32PixelLoader when no predictor is set, and otherwise matches on bits per sample
 * and bits per pixel. Combinations that no factory accepts yield null, which CreatePixelLoader
 * turns into a TiffImageException. Every loader is sized by the tile dimensions when the image is
 * tiled, and by the full image dimensions otherwise.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;
using System;
using Newtonsoft.Json;

/// <summary>
/// Opt-in serialization writes only members marked JsonProperty: loadOptions and
/// SelfRawDataSettings, not the backing field selfRawDataSettings.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract class TiffImageBase : TiffBaseDecoder
{
    [JsonProperty]
    private LoadOptions loadOptions;
    private RawDataSettings selfRawDataSettings;

    public abstract void ReadPartialArgb32(TiffStreamReader reader, Rectangle sourceRectangle, IPartialArgb32PixelLoader pixels);

    public abstract void ReadPartialRawData(TiffStreamReader reader, Rectangle sourceRectangle, RawDataSettings settings, IPartialRawDataLoader pixels);

    protected TiffImageBase(TiffOptions options, int pageWidth, int pageHeight, LoadOptions loadOptions)
        : base(options, pageWidth, pageHeight)
    {
        // Offsets and ByteCounts are read after the base constructor has run. Both must be present
        // and equal in length, so that each strip or tile offset has its byte count.
        if (Offsets == null || ByteCounts == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException("There are no strips or tiles in the image");
        }

        if (Offsets.Length != ByteCounts.Length)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException("StripOffsets and StripByteCounts should be the same length");
        }

        this.loadOptions = loadOptions;
    }

    public LoadOptions GetLoadOptions()
    {
        return this.loadOptions;
    }

    [JsonProperty]
    public RawDataSettings SelfRawDataSettings 
    { 
        get => selfRawDataSettings;
        set => selfRawDataSettings = value;
    }

    public IRangeBuffer CreatePixelLoader(RawDataSettings settings, TiffOptionsSnapshot frame, Rectangle sourceRectangle)
    {
        IRangeBuffer loader = null;

        // A null settings always gives the plain loader, whatever the photometric value; settings
        // is only tested for null. A Separated frame with InkNames, or a photometric value not
        // listed below, leaves loader null and ends in the exception.
        if (settings == null)
        {
            loader = this.CreateRawCmyk32PixelLoader(frame, sourceRectangle);
        }
        else
        {
            switch (frame.Photometric)
            {
                case TiffPhotometrics.MinIsWhite:
                case TiffPhotometrics.MinIsBlack:
                case TiffPhotometrics.Palette:
                    loader = this.CreateIndexedColorPartialPixelLoader(frame, sourceRectangle);
                    // Only MinIsWhite, not MinIsBlack or Palette, gets a second loader from
                    // CreatePalettePartialPixelLoader passed to CopyFrom. That call can throw for
                    // bad bits per sample even though the first loader was built.
                    if (frame.Photometric == TiffPhotometrics.MinIsWhite && loader != null)
                    {
                        loader.CopyFrom(this.CreatePalettePartialPixelLoader(frame, sourceRectangle));
                    }

                    break;
                case TiffPhotometrics.Rgb:
                    loader = this.CreateRgb32PartialPixelLoader(frame, sourceRectangle);
                    break;
                case TiffPhotometrics.Separated:
                    if (frame.InkNames == null)
                    {
                        loader = this.CreateCmyk32PartialPixelLoader(frame, sourceRectangle);
                        // The null-conditional skips building the second loader when the CMYK
                        // factory returns null, and that null then reaches the exception below.
                        loader?.CopyFrom(this.CreatePalettePartialPixelLoader(frame, sourceRectangle));
                    }

                    break;
                case TiffPhotometrics.Cielab:
                    loader = this.CreateCielab32PartialPixelLoader(frame, sourceRectangle);
                    break;
                case TiffPhotometrics.Ycbcr:
                    loader = this.CreateYcbcr32PartialPixelLoader(frame, sourceRectangle);
                    break;
            }
        }

        if (loader == null)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException("TIFF's Tags are not correct for loading a raster image");
        }

        // Applied to whichever loader was chosen, using the frame's samples per pixel.
        loader.SetLength(frame.SamplesPerPixel);

        return loader;
    }

    private IRangeBuffer CreateRawCmyk32PixelLoader(TiffOptionsSnapshot frame, Rectangle sourceRectangle)
    {
        // Takes bits per pixel from the frame and uses the tile or image size, with no check on
        // sample layout, so the other factories can fall back to it for any frame.
        int bitsPerPixel = frame.BitsPerPixel;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int height = this.IsTiled ? this.TileHeight : this.Height;
        return new ResidualAccumulator(bitsPerPixel, width, height, sourceRectangle);
    }

    private IRangeBuffer CreateIndexedColorPartialPixelLoader(TiffOptionsSnapshot frame, Rectangle sourceRectangle)
    {
        int bitsPerPixel = frame.BitsPerPixel;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int height = this.IsTiled ? this.TileHeight : this.Height;
        // Without a predictor the plain loader is used. With one, only a single sample per pixel
        // is handled: 16 bits gets a loader that also takes the byte order, 1, 2, 4 or 8 bits get
        // PackedBitLoader, and other depths get the plain loader. Two or more samples return null,
        // so for example BitsPerSample [8, 8] makes CreatePixelLoader throw.
        if (frame.Predictor == TiffPredictor.None)
        {
            return this.CreateRawCmyk32PixelLoader(frame, sourceRectangle);
        }

        IRangeBuffer result = null;
        if (frame.BitsPerSample.Length == 1)
        {
            switch (bitsPerPixel)
            {
                case 16:
                    result = new HorizontalDifferencingPredictor(bitsPerPixel, width, height, sourceRectangle, frame.ByteOrder);
                    break;
                case 1:
                case 2:
                case 4:
                case 8:
                    result = new PackedBitLoader(bitsPerPixel, width, height, sourceRectangle);
                    break;
                default:
                    result = this.CreateRawCmyk32PixelLoader(frame, sourceRectangle);
                    break;
            }
        }

        return result;
    }

    private IRangeBuffer CreatePalettePartialPixelLoader(TiffOptionsSnapshot frame, Rectangle sourceRectangle)
    {
        var helper = new SampleDepthFilter();
        helper.BitsPerSample = frame.BitsPerSample;
        helper.BitsPerPixel = frame.BitsPerPixel;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int height = this.IsTiled ? this.TileHeight : this.Height;

        IRangeBuffer result = null;
        // Length is tested first, so MatchesSampleDepth never divides by a zero length. Every
        // sample must equal BitsPerPixel divided by the sample count: [8, 8, 8] with 24 bits per
        // pixel gives 24 / 3 = 8 and passes, while 32 bits per pixel gives 32 / 3 = 10 and throws.
        if (helper.BitsPerSample.Length < 1 || !Array.TrueForAll(helper.BitsPerSample, helper.MatchesSampleDepth))
        {
            throw new SelneNo.CoreExceptions.ImageFormats.TiffImageException("Incorrect bits per sample");
        }

        // All samples have passed the check and share one depth, so the first one stands for all
        // of them.
        switch (helper.BitsPerSample[0])
        {
            case 8:
                result = new InvertingRowFilter(helper.BitsPerPixel, width, height, sourceRectangle);
                break;
            case 16:
                result = new SixteenBitInverter(helper.BitsPerPixel, width, height, sourceRectangle, frame.ByteOrder);
                break;
            default:
                result = new BitStreamPacker(helper.BitsPerSample, width, height, sourceRectangle);
                break;
        }

        return result;
    }

    private IRangeBuffer CreateRgb32PartialPixelLoader(TiffOptionsSnapshot frame, Rectangle sourceRectangle)
    {
        if (frame.Predictor == TiffPredictor.None)
        {
            return this.CreateRawCmyk32PixelLoader(frame, sourceRectangle);
        }

        IRangeBuffer result = null;

        ushort[] bitsPerSample = frame.BitsPerSample;
        int bitsPerPixel = frame.BitsPerPixel;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int height = this.IsTiled ? this.TileHeight : this.Height;

        // Four or more samples are tested before three, so an RGBA layout takes the first branch.
        // Only the leading three or four depths are compared.
        if (bitsPerSample.Length >= 4)
        {
            // For example, [8, 8, 8, 8] at 32 bits per pixel takes the 8-bit predictor, and [16,
            // 16, 16, 16] needs exactly 64 bits per pixel. Any other mix, such as [10, 10, 10,
            // 10], goes to BitPackedEncoder with per-sample scales.
            if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 &&
                bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
            {
                result = new HorizontalDifferencePredictor(bitsPerPixel, width, height, sourceRectangle);
            }
            else if (bitsPerPixel == 64 &&
                     bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && bitsPerSample[3] == 16)
            {
                result = new HorizontalPredictor(bitsPerPixel, width, height, sourceRectangle, frame.ByteOrder);
            }
            else
            {
                result = new BitPackedEncoder(bitsPerSample, this.GetSampleScales(bitsPerSample), width, height, sourceRectangle);
            }
        }
        else if (bitsPerSample.Length >= 3)
        {
            if (bitsPerPixel >= 24 && bitsPerPixel % 8 == 0 &&
               bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                result = new HorizontalDifferencePredictor(bitsPerPixel, width, height, sourceRectangle);
            }
            else if (bitsPerPixel == 48 &&
                 bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16)
            {
                result = new HorizontalPredictor(bitsPerPixel, width, height, sourceRectangle, frame.ByteOrder);
            }
            else
            {
                result = new BitPackedEncoder(bitsPerSample, this.GetSampleScales(bitsPerSample), width, height, sourceRectangle);
            }
        }

        // Fewer than three samples leave result null.
        return result;
    }

    private IRangeBuffer CreateCmyk32PartialPixelLoader(TiffOptionsSnapshot frame, Rectangle sourceRectangle)
    {
        if (frame.Predictor == TiffPredictor.None)
        {
            return this.CreateRawCmyk32PixelLoader(frame, sourceRectangle);
        }
        IRangeBuffer result = null;

        ushort[] bitsPerSample = frame.BitsPerSample;
        int width = this.IsTiled ? this.TileWidth : this.Width;
        int height = this.IsTiled ? this.TileHeight : this.Height;

        // The choice depends on AlphaStorage. Associated accepts only four 8-bit samples and
        // otherwise returns null, so for example [16, 16, 16, 16] ends in CreatePixelLoader's
        // exception. Unspecified falls back to BitPackedEncoder for other depths.
        if (frame.AlphaStorage == TiffAlphaStorage.Associated && bitsPerSample.Length >= 4)
        {
            int bitsPerPixel = frame.BitsPerPixel;
            if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 &&
                bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
            {
                result = new HorizontalDifferencePredictor(bitsPerPixel, width, height, sourceRectangle);
            }
        }
        else if (frame.AlphaStorage == TiffAlphaStorage.Unspecified && bitsPerSample.Length >= 4)
        {
            int bitsPerPixel = frame.BitsPerPixel;
            if (bitsPerPixel >= 32 && bitsPerPixel % 8 == 0 &&
                bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8)
            {
                result = new HorizontalDifferencePredictor(bitsPerPixel, width, height, sourceRectangle);
            }
            else
            {
                result = new BitPackedEncoder(bitsPerSample, this.GetSampleScales(bitsPerSample), width, height, sourceRectangle);
            }
        }
        else if (frame.AlphaStorage == TiffAlphaStorage.Unassociated &&
            bitsPerSample.Length > 4 &&
            bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8 && bitsPerSample[3] == 8 && bitsPerSample[4] == 8)
        {
            result = new HorizontalDifferencePredictor(frame.BitsPerPixel, width, height, sourceRectangle);
        }

        return result;
    }

    private IRangeBuffer CreateCielab32PartialPixelLoader(TiffOptionsSnapshot frame, Rectangle sourceRectangle)
    {
        if (frame.Predictor == TiffPredictor.None)
        {
            return this.CreateRawCmyk32PixelLoader(frame, sourceRectangle);
        }
        IRangeBuffer result = null;

        var bitsPerSample = frame.BitsPerSample;
        var width = this.IsTiled ? this.TileWidth : this.Width;
        var height = this.IsTiled ? this.TileHeight : this.Height;

        // Needs at least three samples and unspecified alpha; anything else returns null. Three
        // 8-bit samples at a bits-per-pixel value of at least 24 that is a multiple of 8 take the
        // predictor, and other depths take BitPackedEncoder.
        if (bitsPerSample.Length >= 3 && frame.AlphaStorage == TiffAlphaStorage.Unspecified)
        {
            int bitsPerPixel = frame.BitsPerPixel;
            if (bitsPerPixel >= 24 && bitsPerPixel % 8 == 0 &&
                bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                result = new HorizontalDifferencePredictor(bitsPerPixel, width, height, sourceRectangle);
            }
            else
            {
                result = new BitPackedEncoder(bitsPerSample, this.GetSampleScales(bitsPerSample), width, height, sourceRectangle);
            }
        }

        return result;
    }

    private IRangeBuffer CreateYcbcr32PartialPixelLoader(TiffOptionsSnapshot frame, Rectangle sourceRectangle)
    {
        if (frame.Predictor == TiffPredictor.None)
        {
            return this.CreateRawCmyk32PixelLoader(frame, sourceRectangle);
        }
        IRangeBuffer result = null;

        var bitsPerSample = frame.BitsPerSample;
        var width = this.IsTiled ? this.TileWidth : this.Width;
        var height = this.IsTiled ? this.TileHeight : this.Height;

        // Same rule as the CIELab factory: at least three samples and unspecified alpha, otherwise
        // null.
        if (bitsPerSample.Length >= 3 && frame.AlphaStorage == TiffAlphaStorage.Unspecified)
        {
            var bitsPerPixel = frame.BitsPerPixel;
            if (bitsPerPixel >= 24 && bitsPerPixel % 8 == 0 &&
                bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                result = new HorizontalDifferencePredictor(bitsPerPixel, width, height, sourceRectangle);
            }
            else
            {
                result = new BitPackedEncoder(bitsPerSample, this.GetSampleScales(bitsPerSample), width, height, sourceRectangle);
            }
        }

        return result;
    }

    /// <summary>
    /// Holds the frame's depths so that MatchesSampleDepth can be passed to Array.TrueForAll as a
    /// Predicate&lt;ushort&gt;.
    /// </summary>
    private sealed class SampleDepthFilter
    {
        public int BitsPerPixel;
        public ushort[] BitsPerSample;

        internal bool MatchesSampleDepth(ushort bitsPerSample)
        {
            // Integer division, so any remainder is dropped before comparing.
            return bitsPerSample == this.BitsPerPixel / this.BitsPerSample.Length;
        }
    }
}
