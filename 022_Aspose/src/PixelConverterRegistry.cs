/*
 * Keeps a table of pixel conversion rules. Each rule pairs a converter type that has a
 * parameterless constructor with a test on a source and target PixelDataFormat. The static
 * constructor runs once, before the class is first used, and passes converter types with pixel
 * formats, channel bit widths and target formats to kzj, kzi, kzh and kzg. Rules sit in lists
 * under long keys in kzf. A rule answers Matches for a source/target pair, and its CreateConverter
 * returns a new converter instance on every call.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal static partial class PixelConverterRegistry
{
    /// <summary>
    /// The field initializer runs before the static constructor body, so the dictionary already
    /// exists when the calls below start. A key holds a List, so several rules can share one key
    /// and keep their insertion order. Dictionary is not safe for concurrent writes.
    /// </summary>
    private static readonly Dictionary<long, List<ConversionRule>> kzf = new Dictionary<long, List<ConversionRule>>();

    /// <summary>
    /// If any call here throws, the runtime wraps the error in a TypeInitializationException, and
    /// every later use of the class fails the same way. The calls form a table, so the order of
    /// entries matters wherever two of them describe the same combination.
    /// </summary>
    static PixelConverterRegistry()
    {
        // Each kzj call passes a converter type, a PixelFormat, an array of bit widths with one
        // element per channel, and a target PixelDataFormat. Here that is one 12-bit grayscale
        // channel; {12, 12, 12} on the next line is three channels totalling 36 bits.
        kzj<RasterRegion2>(PixelFormat.Grayscale, new[] { 12 }, PixelDataFormat.Rgb24BppPng);
        kzj<dfv>(PixelFormat.YCbCr, new[] { 12, 12, 12 }, PixelDataFormat.Rgb24BppPng);
        kzj<FallbackHandler>(PixelFormat.Rgb, new[] { 12, 12, 12 }, PixelDataFormat.Rgb24BppPng);
        kzj<PlaceholderFour>(PixelFormat.Grayscale, new[] { 8 }, PixelDataFormat.Cmyk);
        kzj<SmartObjectMarker>(PixelFormat.Grayscale, new[] { 8 }, PixelDataFormat.GrayscaleAlpha);
        kzj<AlfPlaceholderHandler>(PixelFormat.Grayscale, new[] { 8 }, PixelDataFormat.abdk());
        kzj<bwq>(PixelFormat.Grayscale, new[] { 8 }, PixelDataFormat.YCbCr);
        // RasterRegion2 appears for both Rgb24Bpp and Rgb24BppPng from one 8-bit grayscale
        // channel, and also for the 12-bit channel above.
        kzj<RasterRegion2>(PixelFormat.Grayscale, new[] { 8 }, PixelDataFormat.Rgb24Bpp);
        kzj<RasterRegion2>(PixelFormat.Grayscale, new[] { 8 }, PixelDataFormat.Rgb24BppPng);
        kzj<DefaultLoader>(PixelFormat.Grayscale, new[] { 8 }, PixelDataFormat.Rgb32Bpp);
        kzj<ExtendedContextB>(PixelFormat.Grayscale, new[] { 8 }, PixelDataFormat.Rgba32Bpp);
        // Two 8-bit grayscale channels total 16 bits. Each target from here down to the Grayscale
        // one has its own converter type.
        kzj<ble>(PixelFormat.Grayscale, new[] { 8, 8 }, PixelDataFormat.YCbCr);
        kzj<EmptyImageHandler2>(PixelFormat.Grayscale, new[] { 8, 8 }, PixelDataFormat.Rgb24Bpp);
        kzj<ScalingBase>(PixelFormat.Grayscale, new[] { 8, 8 }, PixelDataFormat.Rgb32Bpp);
        kzj<dzs>(PixelFormat.Grayscale, new[] { 8, 8 }, PixelDataFormat.Rgb16Bpp555);
        kzj<MetadataCodec>(PixelFormat.Grayscale, new[] { 8, 8 }, PixelDataFormat.Rgba32Bpp);
        kzj<FallbackLayerRecord>(PixelFormat.Grayscale, new[] { 8, 8 }, PixelDataFormat.Rgb24BppPng);
        kzj<DefaultPanel>(PixelFormat.Grayscale, new[] { 8, 8 }, PixelDataFormat.Grayscale);
        // A single 32-bit grayscale channel. afx and dkv each serve two targets: the two 24-bit
        // RGB forms and the two 32-bit forms.
        kzj<bvc>(PixelFormat.Grayscale, new[] { 32 }, PixelDataFormat.Grayscale);
        kzj<afx>(PixelFormat.Grayscale, new[] { 32 }, PixelDataFormat.Rgb24Bpp);
        kzj<afx>(PixelFormat.Grayscale, new[] { 32 }, PixelDataFormat.Rgb24BppPng);
        kzj<dkv>(PixelFormat.Grayscale, new[] { 32 }, PixelDataFormat.Rgb32Bpp);
        kzj<dkv>(PixelFormat.Grayscale, new[] { 32 }, PixelDataFormat.Rgba32Bpp);
        kzj<ExtendedSettings>(PixelFormat.Grayscale, new[] { 32 }, PixelDataFormat.Cmyk);
        kzj<EmptyLayerResource>(PixelFormat.Grayscale, new[] { 32 }, PixelDataFormat.YCbCr);

        // kzi calls take no bit-width array, only a PixelFormat and a target PixelDataFormat. dfv
        // also appears above with YCbCr {12, 12, 12} and the same Rgb24BppPng target.
        kzi<dfv>(PixelFormat.YCbCr, PixelDataFormat.Rgb24BppPng);
        kzi<mw>(PixelFormat.YCbCr, PixelDataFormat.Rgba32Bpp);
        kzi<DefaultHandler>(PixelFormat.YCbCr, PixelDataFormat.Rgb24Bpp);
        kzi<bpw>(PixelFormat.YCbCr, PixelDataFormat.Rgb16Bpp555);
        kzi<EmptyLayerBase>(PixelFormat.YCbCr, PixelDataFormat.Rgb32Bpp);
        kzi<NullCodec>(PixelFormat.YCbCr, PixelDataFormat.Cmyk);
        kzi<ShapeOptions>(PixelFormat.YCbCr, PixelDataFormat.Grayscale);
        kzi<ReaderPlaceholder>(PixelFormat.YCbCr, PixelDataFormat.GrayscaleAlpha);

        // kzh calls pass two PixelFormat values and the number 8. aum is paired with YCbCr and
        // each of six PixelFormat values, YCbCr included.
        kzh<aum>(PixelFormat.YCbCr, PixelFormat.Rgb, 8);
        kzh<aum>(PixelFormat.YCbCr, PixelFormat.Bgr, 8);
        kzh<aum>(PixelFormat.YCbCr, PixelFormat.Cmyk, 8);
        kzh<aum>(PixelFormat.YCbCr, PixelFormat.Grayscale, 8);
        kzh<aum>(PixelFormat.YCbCr, PixelFormat.YCbCr, 8);
        kzh<aum>(PixelFormat.YCbCr, PixelFormat.Ycck, 8);

        // Four 8-bit CMYK channels total 32 bits. Each of the eight targets in this group uses a
        // different converter type.
        kzj<AlfDerivedBlock>(PixelFormat.Cmyk, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb24Bpp);
        kzj<SecondaryLayerResourceStub>(PixelFormat.Cmyk, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb16Bpp555);
        kzj<cbs>(PixelFormat.Cmyk, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb32Bpp);
        kzj<PlaceholderHandler2>(PixelFormat.Cmyk, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgba32Bpp);
        kzj<bif>(PixelFormat.Cmyk, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb24BppPng);
        kzj<EmptyMarkerC>(PixelFormat.Cmyk, new[] { 8, 8, 8, 8 }, PixelDataFormat.GrayscaleAlpha);
        kzj<ExtraTagHandler>(PixelFormat.Cmyk, new[] { 8, 8, 8, 8 }, PixelDataFormat.Grayscale);
        kzj<DefaultHandler3>(PixelFormat.Cmyk, new[] { 8, 8, 8, 8 }, PixelDataFormat.YCbCr);

        // This is the only kzg call: two PixelFormat values, Ycck and Cmyk, with no bit widths.
        kzg<ExtendedContext>(PixelFormat.Ycck, PixelFormat.Cmyk);

        kzj<DefaultDataSource>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.Rgb16Bpp555);

        // Bgr 5:5:5:1
        kzj<EmptyCodec2>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.Rgb24BppPng);
        // {5, 6, 5} and {5, 5, 5, 1} both total 16 bits and use the same converter. Widths that
        // are compared element by element, as ChannelBitsRule does, still tell them apart by count
        // and order.
        kzj<EmptyCodec2>(PixelFormat.Bgr, new[] { 5, 6, 5 }, PixelDataFormat.Rgb24BppPng);
        kzj<FilterStub>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.Rgb24Bpp);
        kzj<ShapeBase>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.Rgb32Bpp);
        kzj<adt>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.Rgba32Bpp);
        kzj<Argb32PixelConverter>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.Cmyk);
        kzj<MetadataOptions>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.Grayscale);
        kzj<ehk>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.GrayscaleAlpha);
        kzj<dof>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.abdk());
        kzj<IndexArrayHolder>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.YCbCr);
        kzj<FlagPayload>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.RgbIndexed8Bpp);
        kzj<LayerResourceStub>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb16Bpp555);
        kzj<PlainLayerHandler>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb24Bpp);
        kzj<cbk>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb32Bpp);
        kzj<bhy>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb24BppPng);
        kzj<bgh>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.Cmyk);
        kzj<Rgb24PixelConverter>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.Grayscale);
        kzj<bzx>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.GrayscaleAlpha);
        kzj<DefaultLoaderMarker>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.abdk());
        kzj<EmptyImageHandler>(PixelFormat.Rgb, new[] { 8, 8, 8, 8 }, PixelDataFormat.YCbCr);

        // dvx covers all four indexed depths (1, 2, 4 and 8 bpp) for both 16-bit Bgr layouts,
        // which makes eight calls.
        kzj<dvx>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.RgbIndexed1Bpp);
        kzj<dvx>(PixelFormat.Bgr, new[] { 5, 6, 5 }, PixelDataFormat.RgbIndexed1Bpp);
        kzj<dvx>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.RgbIndexed2Bpp);
        kzj<dvx>(PixelFormat.Bgr, new[] { 5, 6, 5 }, PixelDataFormat.RgbIndexed2Bpp);
        kzj<dvx>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.RgbIndexed4Bpp);
        kzj<dvx>(PixelFormat.Bgr, new[] { 5, 6, 5 }, PixelDataFormat.RgbIndexed4Bpp);
        kzj<dvx>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.RgbIndexed8Bpp);
        kzj<dvx>(PixelFormat.Bgr, new[] { 5, 6, 5 }, PixelDataFormat.RgbIndexed8Bpp);
        kzj<ColorTransform>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.Rgb24Bpp);
        kzj<ColorTransform>(PixelFormat.Bgr, new[] { 5, 6, 5 }, PixelDataFormat.Rgb24Bpp);
        kzj<EmptyHandler>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.Rgb32Bpp);
        kzj<EmptyHandler>(PixelFormat.Bgr, new[] { 5, 6, 5 }, PixelDataFormat.Rgb32Bpp);
        kzj<OptionsStub>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.Cmyk);
        kzj<OptionsStub>(PixelFormat.Bgr, new[] { 5, 6, 5 }, PixelDataFormat.Cmyk);

        // MarkerData maps three 8-bit Bgr channels to every indexed depth. The four-channel group
        // further down uses FlagHolder2 for the same targets.
        kzj<MarkerData>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.RgbIndexed1Bpp);
        kzj<MarkerData>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.RgbIndexed2Bpp);
        kzj<MarkerData>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.RgbIndexed4Bpp);
        kzj<MarkerData>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.RgbIndexed8Bpp);
        kzj<PlaceholderFilter>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.Rgb16Bpp555);
        kzj<MarkerPlaceholder>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.Rgb32Bpp);
        kzj<NullImageHandler>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.YCbCr);
        // SimpleLayerInfo is also passed for the four-channel Bgr layout to Cmyk further down, so
        // one converter type serves both channel counts.
        kzj<SimpleLayerInfo>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.Cmyk);
        kzj<lf>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.Grayscale);
        kzj<eay>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.abdk());
        kzj<ResourceLoaderBase2>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.Rgb24BppPng);
        kzj<DefaultLayerResource3>(PixelFormat.Bgr, new[] { 8, 8, 8 }, PixelDataFormat.Rgba32Bpp);
        kzj<FlagHolder2>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.RgbIndexed1Bpp);
        kzj<FlagHolder2>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.RgbIndexed2Bpp);
        kzj<FlagHolder2>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.RgbIndexed4Bpp);
        kzj<FlagHolder2>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.RgbIndexed8Bpp);
        kzj<AlfStubHandler>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb16Bpp555);
        kzj<DefaultLayerResource2>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb24Bpp);
        kzj<PreviewGenerator>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.YCbCr);
        kzj<SimpleLayerInfo>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.Cmyk);
        kzj<DefaultLayerResource>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.Grayscale);
        kzj<ImageSourceStub>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.abdk());
        kzj<PlainLayerHandler>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgb24BppPng);
        kzj<cbk>(PixelFormat.Bgr, new[] { 8, 8, 8, 8 }, PixelDataFormat.Rgba32Bpp);
        // aah handles a single channel whose width equals the indexed target depth: 8 to 8, 4 to
        // 4, 2 to 2 and 1 to 1.
        kzj<aah>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.RgbIndexed8Bpp);
        kzj<aah>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.RgbIndexed4Bpp);
        kzj<aah>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.RgbIndexed2Bpp);
        kzj<aah>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.RgbIndexed1Bpp);

        // ByteFlagHolder covers a single channel wider than the indexed target: 8 to 4, 2 and 1; 4
        // to 2 and 1; 2 to 1.
        kzj<ByteFlagHolder>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.RgbIndexed4Bpp);
        kzj<ByteFlagHolder>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.RgbIndexed2Bpp);
        kzj<ByteFlagHolder>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.RgbIndexed1Bpp);

        kzj<ByteFlagHolder>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.RgbIndexed2Bpp);
        kzj<ByteFlagHolder>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.RgbIndexed1Bpp);

        kzj<ByteFlagHolder>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.RgbIndexed1Bpp);

        // ChunkBuffer covers a channel narrower than the target: 1 to 2, 4 and 8; 2 to 4 and 8; 4
        // to 8. Together with aah and ByteFlagHolder, each of the 16 width/depth pairs over 1, 2,
        // 4 and 8 appears exactly once.
        kzj<ChunkBuffer>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.RgbIndexed2Bpp);

        kzj<ChunkBuffer>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.RgbIndexed4Bpp);

        kzj<ChunkBuffer>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.RgbIndexed8Bpp);

        kzj<ChunkBuffer>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.RgbIndexed4Bpp);

        kzj<ChunkBuffer>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.RgbIndexed8Bpp);

        kzj<ChunkBuffer>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.RgbIndexed8Bpp);

        // From here on, each converter type takes single-channel widths 1, 2, 4 and 8 to one
        // non-indexed target. For example, dmt takes all four to GrayscaleAlpha, and ega takes all
        // four to Rgb16Bpp555.
        kzj<dmt>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.GrayscaleAlpha);
        kzj<dmt>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.GrayscaleAlpha);
        kzj<dmt>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.GrayscaleAlpha);
        kzj<dmt>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.GrayscaleAlpha);
        kzj<ega>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.Rgb16Bpp555);
        kzj<ega>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.Rgb16Bpp555);
        kzj<ega>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.Rgb16Bpp555);
        kzj<ega>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.Rgb16Bpp555);
        kzj<DefaultAhjHandler>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.Rgb24Bpp);
        kzj<DefaultAhjHandler>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.Rgb24Bpp);
        kzj<DefaultAhjHandler>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.Rgb24Bpp);
        kzj<DefaultAhjHandler>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.Rgb24Bpp);
        kzj<cjk>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.Rgb24BppPng);
        kzj<cjk>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.Rgb24BppPng);
        kzj<cjk>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.Rgb24BppPng);
        kzj<cjk>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.Rgb24BppPng);
        kzj<asv>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.Rgb32Bpp);
        kzj<asv>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.Rgb32Bpp);
        kzj<asv>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.Rgb32Bpp);
        kzj<asv>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.Rgb32Bpp);
        kzj<bof>(PixelFormat.Bgr, new[] { 1 }, PixelDataFormat.Rgba32Bpp);
        kzj<bof>(PixelFormat.Bgr, new[] { 2 }, PixelDataFormat.Rgba32Bpp);
        kzj<bof>(PixelFormat.Bgr, new[] { 4 }, PixelDataFormat.Rgba32Bpp);
        kzj<bof>(PixelFormat.Bgr, new[] { 8 }, PixelDataFormat.Rgba32Bpp);
        // The same Rgb {8, 8, 8} to Rgb24Bpp combination is also passed above with FilterStub, so
        // two converter types are given for one combination.
        kzj<FallbackHandler>(PixelFormat.Rgb, new[] { 8, 8, 8 }, PixelDataFormat.Rgb24Bpp);
        // Only the {5, 5, 5, 1} layout gets an Rgba32Bpp entry here; {5, 6, 5} has no Rgba32Bpp
        // call in this list.
        kzj<byh>(PixelFormat.Bgr, new[] { 5, 5, 5, 1 }, PixelDataFormat.Rgba32Bpp);
    }

    /// <summary>
    /// Base for the rule kinds below. Each subclass decides Matches from different parts of the
    /// source/target pair. The classes are private, so only this registry builds rules.
    /// </summary>
    private abstract class ConversionRule
    {
        public abstract bool Matches(PixelDataFormat source, PixelDataFormat target);
        public abstract PixelConverterBase CreateConverter();
    }

    /// <summary>
    /// Compares only the target's PixelFormat, ignoring the source and all bit depths. A rule built
    /// with Rgb accepts an Rgb target of any BitsPerPixel.
    /// </summary>
    private sealed class PixelFormatRule<T0> : ConversionRule where T0 : PixelConverterBase, new()
    {
        private readonly PixelFormat pixelFormat;
        public PixelFormatRule(PixelFormat format) { pixelFormat = format; }
        public override bool Matches(PixelDataFormat source, PixelDataFormat target)
        {
            return target.PixelFormat == pixelFormat;
        }
        /// <summary>
        /// The new() constraint on T0 guarantees a parameterless constructor. Each call returns a
        /// separate instance, so callers share no converter state.
        /// </summary>
        public override PixelConverterBase CreateConverter() { return new T0(); }
    }

    /// <summary>
    /// Matches when the target's PixelFormat and BitsPerPixel both equal those of the stored
    /// format. The source and any other property of the stored format are not consulted, so a
    /// Grayscale target of a different bit depth fails.
    /// </summary>
    private sealed class PixelDataFormatRule<T0> : ConversionRule where T0 : PixelConverterBase, new()
    {
        private readonly PixelDataFormat targetFormat;
        public PixelDataFormatRule(PixelDataFormat format) { targetFormat = format; }
        public override bool Matches(PixelDataFormat source, PixelDataFormat target)
        {
            return target.PixelFormat == targetFormat.PixelFormat && target.BitsPerPixel == targetFormat.BitsPerPixel;
        }
        public override PixelConverterBase CreateConverter() { return new T0(); }
    }

    /// <summary>
    /// Tests only the target's BitsPerPixel. Targets of different PixelFormat but equal bit count,
    /// such as two 24-bit formats, both match.
    /// </summary>
    private sealed class BitsPerPixelRule<T0> : ConversionRule where T0 : PixelConverterBase, new()
    {
        private readonly int bitsPerPixel;
        public BitsPerPixelRule(int bits) { bitsPerPixel = bits; }
        public override bool Matches(PixelDataFormat source, PixelDataFormat target)
        {
            return target.BitsPerPixel == bitsPerPixel;
        }
        public override PixelConverterBase CreateConverter() { return new T0(); }
    }

    /// <summary>
    /// The strictest rule kind: it checks the target format and bit count as well as the source's
    /// bit layout. The source's PixelFormat is never compared.
    /// </summary>
    private sealed class ChannelBitsRule<T0> : ConversionRule where T0 : PixelConverterBase, new()
    {
        private readonly PixelDataFormat targetFormat;
        private readonly int[] channelBits;
        private readonly int totalBits;
        public ChannelBitsRule(PixelDataFormat format, int[] bits)
        {
            targetFormat = format;
            // Stores the caller's array reference. Changing that array later alters
            // ChannelBitsEqual results, but totalBits keeps the sum computed here.
            channelBits = bits;
            // Sums the widths once; for example, {8, 8, 8, 8} gives 32 and {5, 6, 5} gives 16. An
            // empty array gives 0.
            foreach (var bitCount in bits) totalBits += bitCount;
        }
        public override bool Matches(PixelDataFormat source, PixelDataFormat target)
        {
            // The && operators stop at the first failing test, so ChannelBitsEqual runs only after
            // both target checks and the total-bits check pass. A 16-bit source is thus rejected
            // by a {8, 8, 8} rule before any per-channel comparison.
            return target.PixelFormat == targetFormat.PixelFormat && target.BitsPerPixel == targetFormat.BitsPerPixel
                && totalBits == source.BitsPerPixel && ChannelBitsEqual(source.ChannelBits);
        }
        public override PixelConverterBase CreateConverter() { return new T0(); }
        /// <summary>
        /// Compares count, then each width in order. A source with {5, 5, 5, 1} fails against {5,
        /// 6, 5} at the length check, even though both total 16 bits; {5, 6, 5} against {6, 5, 5}
        /// fails at index 0.
        /// </summary>
        private bool ChannelBitsEqual(int[] bits)
        {
            // The length test comes first so the loop cannot index past the shorter array. A null
            // array throws NullReferenceException here.
            if (bits.Length != channelBits.Length) return false;
            for (var i = 0; i < channelBits.Length; i++)
                if (bits[i] != channelBits[i]) return false;
            return true;
        }
    }
}
