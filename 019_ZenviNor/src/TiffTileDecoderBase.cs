/*
 * Base for TIFF decoders that checks the strip tables on construction and chooses a
 * StripDecompressor for a region. CreateDecoder switches on the photometric value in TiffInfo and
 * hands off to a factory for that color model. Without a predictor, each color-model factory
 * returns the default AddressAccumulator; otherwise it picks a predictor or sampler class from
 * begm and the entries of begs. A factory that finds no match returns null, which CreateDecoder
 * turns into a TiffImageException. Every factory sizes its decoder by tile dimensions when the
 * image is tiled and by image dimensions otherwise.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

internal abstract class TiffTileDecoderBase : TiffRasterBase
{
    /// <summary>
    /// Stores the tileSize passed to the constructor, exposed by GetDecoderInfo.
    /// </summary>
    private readonly EntityAppearance decoderInfo;

    private RenderOptions6 tileInfo;

    public abstract void Decode(TiffStreamReader reader, Rectangle bounds, IRegionFiller filler);

    public abstract void Decode(TiffStreamReader reader, Rectangle bounds, RenderOptions6 options, IRenderOptions2 renderOptions);

    protected TiffTileDecoderBase(TiffImageOptions options, int width, int height, EntityAppearance tileSize)
        : base(options, width, height)
    {
        // Offsets and byte counts must both exist and have equal length, so every strip has a
        // matching byte count.
        if (GetStripOffsets() == null || GetStripByteCounts() == null)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923766225));
        }
        if (GetStripOffsets().Length != GetStripByteCounts().Length)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765814));
        }
        decoderInfo = tileSize;
    }

    public EntityAppearance GetDecoderInfo()
    {
        return decoderInfo;
    }

    public RenderOptions6 GetTileInfo()
    {
        return tileInfo;
    }

    public void SetTileInfo(RenderOptions6 value)
    {
        tileInfo = value;
    }

    public virtual void CheckMemoryLimit(long size)
    {
        // Throws LimitMemoryException when CeilDivide of size by the directory's max buffer size
        // is above 1, passing that quotient along.
        long num = ByteUtils.CeilDivide(size, GetDirectory().GetMaxBufferSize());
        if (num > 1)
        {
            throw new ZenviNor.CadExceptions.LimitMemoryException(string.Format(ResourceStrings2.GetString(-923765945), size, GetDirectory().GetMaxBufferSize()), num);
        }
    }

    public StripDecompressor CreateDecoder(RenderOptions6 options, TiffInfo info, Rectangle bounds)
    {
        StripDecompressor decoder = null;
        // With no options, the photometric value is ignored and the default decoder is used.
        if (options != null)
        {
            switch (info.begi)
            {
                case TiffPhotometrics.MinIsWhite:
                case TiffPhotometrics.MinIsBlack:
                case TiffPhotometrics.Palette:
                    {
                        decoder = CreateGrayscaleDecoder(info, bounds);
                        // For MinIsWhite, an inverting decoder is built and copied into the
                        // grayscale one; for Palette, the index comes from GetSamplesPerPixel on
                        // the image data.
                        if (info.begi == TiffPhotometrics.MinIsWhite && decoder != null)
                        {
                            decoder.CopyFrom(CreateInvertingDecoder(info, bounds));
                        }
                        else if (info.begi == TiffPhotometrics.Palette && decoder != null)
                        {
                            decoder.SetIndex(GetImageData().edjo().GetSamplesPerPixel());
                        }
                        break;
                    }
                case TiffPhotometrics.Rgb:
                    decoder = CreateRgbDecoder(info, bounds);
                    break;
                case TiffPhotometrics.Separated:
                    // When begl is set, no decoder is made, so the null check below throws.
                    if (info.begl == null)
                    {
                        decoder = CreateSeparatedDecoder(info, bounds);
                        decoder?.CopyFrom(CreateInvertingDecoder(info, bounds));
                    }
                    break;
                case TiffPhotometrics.Cielab:
                    decoder = CreateCielabDecoder(info, bounds);
                    break;
                case TiffPhotometrics.Ycbcr:
                    decoder = CreateYcbcrDecoder(info, bounds);
                    break;
                default:
                    decoder = CreateDefaultDecoder(info, bounds);
                    break;
            }
        }
        else
        {
            decoder = CreateDefaultDecoder(info, bounds);
        }
        // Every null result ends here as a TiffImageException, for example an RGB request with a
        // predictor and fewer than three begs entries.
        if (decoder == null)
        {
            throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765989));
        }
        // An index of 0 reported by the decoder is replaced with 1.
        decoder.SetIndex((decoder.__nc75dfaed0bcb31a5a56fa855() == 0) ? 1 : decoder.__nc75dfaed0bcb31a5a56fa855());
        return decoder;
    }

    private StripDecompressor CreateDefaultDecoder(TiffInfo info, Rectangle bounds)
    {
        // Uses the tile size when tiled and the whole image size otherwise; the other factories
        // repeat this choice.
        int width = (IsTiled() ? GetTileWidth() : GetImageWidth());
        int height = (IsTiled() ? GetTileHeight() : GetImageHeight());
        return new AddressAccumulator(info.begm, width, height, bounds);
    }

    private StripDecompressor CreateGrayscaleDecoder(TiffInfo info, Rectangle bounds)
    {
        int begm = info.begm;
        int num = (IsTiled() ? GetTileWidth() : GetImageWidth());
        int num2 = (IsTiled() ? GetTileHeight() : GetImageHeight());
        // Without a predictor, every depth uses the default decoder; with one, only a single begs
        // entry yields a decoder, and more entries return null.
        if (info.Predictor == TiffPredictor.None)
        {
            return CreateDefaultDecoder(info, bounds);
        }
        StripDecompressor result = null;
        if (info.begs.Length == 1)
        {
            // Example: begm 8 gives BlockCodec, 16 gives HorizontalPredictor16 with begh, and 12
            // falls back to the default decoder.
            switch (begm)
            {
                case 16:
                    result = new HorizontalPredictor16(begm, num, num2, bounds, info.begh);
                    break;
                case 1:
                case 2:
                case 4:
                case 8:
                    result = new BlockCodec(begm, num, num2, bounds);
                    break;
                default:
                    result = CreateDefaultDecoder(info, bounds);
                    break;
            }
        }
        return result;
    }

    private StripDecompressor CreateInvertingDecoder(TiffInfo info, Rectangle bounds)
    {
        SampleContext context = new SampleContext();
        context.sampleBits = info.begs;
        context.bitsPerSample = info.begm;
        int width = (IsTiled() ? GetTileWidth() : GetImageWidth());
        int height = (IsTiled() ? GetTileHeight() : GetImageHeight());
        // The Length check comes first so IsSampleBitsMatch never divides by zero. Every entry
        // must equal begm divided by the entry count: begm 24 with 8, 8, 8 passes, while 24 with
        // 8, 16 fails and throws.
        if (context.sampleBits.Length >= 1 && new DeferredSequence<ushort>(context.sampleBits).All(new ValueConverter5<ushort, bool>(context.IsSampleBitsMatch)))
        {
            // The first entry picks the class: 8 and 16 get dedicated inverters, and any other
            // width gets the generic sample decoder.
            switch (context.sampleBits[0])
            {
                case 8:
                    return new InvertingDecoder(context.bitsPerSample, width, height, bounds);
                case 16:
                    return new SixteenBitInverter(context.bitsPerSample, width, height, bounds, info.begh);
                default:
                    return new GenericSampleDecoder(context.sampleBits, width, height, bounds);
            }
        }
        throw new ZenviNor.CadExceptions.ImageFormats.TiffImageException(ResourceStrings2.GetString(-923765575));
    }

    private StripDecompressor CreateRgbDecoder(TiffInfo info, Rectangle bounds)
    {
        if (info.Predictor == TiffPredictor.None)
        {
            return CreateDefaultDecoder(info, bounds);
        }
        StripDecompressor result = null;
        ushort[] begs = info.begs;
        int begm = info.begm;
        int width = (IsTiled() ? GetTileWidth() : GetImageWidth());
        int height = (IsTiled() ? GetTileHeight() : GetImageHeight());
        // Four or more entries are tested before three, so a four-entry layout never reaches the
        // three-entry rules. Example: begm 32 with 8, 8, 8, 8 gives DeltaPredictor; begm 64 with
        // four 16s gives HorizontalPredictor; anything else gets BitPackedSampler with scales from
        // GetSampleScales.
        if (begs.Length >= 4)
        {
            if (begm >= 32 && begm % 8 == 0 && begs[0] == 8 && begs[1] == 8 && begs[2] == 8 && begs[3] == 8)
            {
                return new DeltaPredictor(begm, width, height, bounds);
            }
            if (begm == 64 && begs[0] == 16 && begs[1] == 16 && begs[2] == 16 && begs[3] == 16)
            {
                return new HorizontalPredictor(begm, width, height, bounds, info.begh);
            }
            return new BitPackedSampler(begs, GetSampleScales(begs), width, height, bounds);
        }
        if (begs.Length >= 3)
        {
            if (begm >= 24 && begm % 8 == 0 && begs[0] == 8 && begs[1] == 8 && begs[2] == 8)
            {
                return new DeltaPredictor(begm, width, height, bounds);
            }
            if (begm == 48 && begs[0] == 16 && begs[1] == 16 && begs[2] == 16)
            {
                return new HorizontalPredictor(begm, width, height, bounds, info.begh);
            }
            return new BitPackedSampler(begs, GetSampleScales(begs), width, height, bounds);
        }
        // Fewer than three entries leave result null.
        return result;
    }

    private StripDecompressor CreateSeparatedDecoder(TiffInfo info, Rectangle bounds)
    {
        if (info.Predictor == TiffPredictor.None)
        {
            return CreateDefaultDecoder(info, bounds);
        }
        StripDecompressor result = null;
        ushort[] begs = info.begs;
        int begm = info.begm;
        int width = (IsTiled() ? GetTileWidth() : GetImageWidth());
        int height = (IsTiled() ? GetTileHeight() : GetImageHeight());
        // Associated alpha accepts only the all-8 layout. Unspecified falls back to
        // BitPackedSampler. Unassociated needs more than four 8-bit entries and does not test
        // begm. Any other case returns null.
        if (info.begg == TiffAlphaStorage.Associated && begs.Length >= 4)
        {
            if (info.begm >= 32 && info.begm % 8 == 0 && begs[0] == 8 && begs[1] == 8 && begs[2] == 8 && begs[3] == 8)
            {
                result = new DeltaPredictor(begm, width, height, bounds);
            }
        }
        else if (info.begg == TiffAlphaStorage.Unspecified && begs.Length >= 4)
        {
            if (info.begm >= 32 && info.begm % 8 == 0 && begs[0] == 8 && begs[1] == 8 && begs[2] == 8 && begs[3] == 8)
            {
                result = new DeltaPredictor(begm, width, height, bounds);
            }
            else
            {
                result = new BitPackedSampler(begs, GetSampleScales(begs), width, height, bounds);
            }
        }
        else if (info.begg == TiffAlphaStorage.Unassociated && begs.Length > 4 && begs[0] == 8 && begs[1] == 8 && begs[2] == 8 && begs[3] == 8 && begs[4] == 8)
        {
            result = new DeltaPredictor(begm, width, height, bounds);
        }
        return result;
    }

    private StripDecompressor CreateCielabDecoder(TiffInfo info, Rectangle bounds)
    {
        if (info.Predictor == TiffPredictor.None)
        {
            return CreateDefaultDecoder(info, bounds);
        }
        StripDecompressor result = null;
        ushort[] begs = info.begs;
        int begm = info.begm;
        int width = (IsTiled() ? GetTileWidth() : GetImageWidth());
        int height = (IsTiled() ? GetTileHeight() : GetImageHeight());
        // Only three or more entries with Unspecified alpha produce a decoder; otherwise null is
        // returned and CreateDecoder throws.
        if (begs.Length >= 3 && info.begg == TiffAlphaStorage.Unspecified)
        {
            if (info.begm >= 24 && info.begm % 8 == 0 && begs[0] == 8 && begs[1] == 8 && begs[2] == 8)
            {
                result = new DeltaPredictor(begm, width, height, bounds);
            }
            else
            {
                result = new BitPackedSampler(begs, GetSampleScales(begs), width, height, bounds);
            }
        }
        return result;
    }

    private StripDecompressor CreateYcbcrDecoder(TiffInfo info, Rectangle bounds)
    {
        if (info.Predictor == TiffPredictor.None)
        {
            return CreateDefaultDecoder(info, bounds);
        }
        StripDecompressor result = null;
        ushort[] begs = info.begs;
        int begm = info.begm;
        int width = (IsTiled() ? GetTileWidth() : GetImageWidth());
        int height = (IsTiled() ? GetTileHeight() : GetImageHeight());
        // Same choice as the Cielab factory: three 8-bit entries with begm of at least 24 and a
        // multiple of 8 give DeltaPredictor, and other widths give BitPackedSampler.
        if (begs.Length >= 3 && info.begg == TiffAlphaStorage.Unspecified)
        {
            if (info.begm >= 24 && info.begm % 8 == 0 && begs[0] == 8 && begs[1] == 8 && begs[2] == 8)
            {
                result = new DeltaPredictor(begm, width, height, bounds);
            }
            else
            {
                result = new BitPackedSampler(begs, GetSampleScales(begs), width, height, bounds);
            }
        }
        return result;
    }

    /// <summary>
    /// Carries begs and begm into IsSampleBitsMatch, which the All check in CreateInvertingDecoder
    /// calls once per entry.
    /// </summary>
    private sealed class SampleContext
    {
        public int bitsPerSample;

        public ushort[] sampleBits;

        internal bool IsSampleBitsMatch(ushort bits)
        {
            // Uses integer division, so begm 25 over three entries still expects 8.
            return bits == bitsPerSample / sampleBits.Length;
        }
    }
}
