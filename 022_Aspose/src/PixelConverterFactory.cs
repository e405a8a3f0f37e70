/*
 * Chooses and prepares a pixel converter for a given pair of source and destination pixel data
 * formats. The static constructor fills a table keyed by the source and destination pixel formats,
 * and each key holds an ordered list of entries that test channel layout, bit depth or destination
 * format. ConvertPixels tries special cases first: a custom color converter, or a plain row copy
 * when formats and palettes agree. Only then does it fall back to the table through
 * CreateConverter, where the first matching entry wins. Every chosen converter is initialized with
 * the caller's full parameter set before it is returned.
 */
using Aspose.PSD;
using System;
using System.Collections.Generic;

internal static class PixelConverterFactory
{
    /// <summary>
    /// Keyed by the source pixel format in the high 32 bits and the destination pixel format in the
    /// low 32 bits; each list keeps registration order, which is the order CreateConverter tests
    /// entries in. It is written only by the static constructor.
    /// </summary>
    private static readonly Dictionary<long, List<ConverterEntry>> Mapping;

    /// <summary>
    /// Runs once before the class is first used. Within one source/destination key, the entry
    /// registered first is tried first, so moving a line can change which converter a request gets.
    /// </summary>
    static PixelConverterFactory()
    {
        // Must exist before any MapFormatRequirement call, since GetSiutableMappingItems adds
        // lists to it.
        Mapping = new Dictionary<long, List<ConverterEntry>>();

        /* Grayscale image mapping */
        MapFormatRequirement<GrayToRgbConverter>(PixelFormat.Grayscale, new[] {12}, PixelDataFormat.Rgb24BppPng);
        // Three 12-bit channels sum to 36, so this entry matches only a YCbCr source whose
        // BitsPerPixel is 36 and whose ChannelBits is exactly {12, 12, 12}.
        MapFormatRequirement<YCbCrToRgbConverter>(PixelFormat.YCbCr, new[] {12, 12, 12}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<ChannelCopier>(PixelFormat.Rgb, new[] {12, 12, 12}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<Cmyk8Converter>(PixelFormat.Grayscale, new[] {8}, PixelDataFormat.Cmyk);
        MapFormatRequirement<GrayToGrayAlphaConverter>(PixelFormat.Grayscale, new[] {8}, PixelDataFormat.GrayscaleAlpha);
        // Entries with the {8} layout match only a single 8-bit grayscale channel; a two-channel
        // 16-bit source is not picked up by them because the channel count differs.
        MapFormatRequirement<ByteToFloatConverter>(PixelFormat.Grayscale, new[] {8}, PixelDataFormat.GetGrayscale32BppFloat());
        MapFormatRequirement<GrayToYuvConverter>(PixelFormat.Grayscale, new[] {8}, PixelDataFormat.YCbCr);
        MapFormatRequirement<GrayToRgbConverter>(PixelFormat.Grayscale, new[] {8}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<GrayToRgbConverter>(PixelFormat.Grayscale, new[] {8}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<GrayToRgbaExpander>(PixelFormat.Grayscale, new[] {8}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<GrayscaleRowExpander>(PixelFormat.Grayscale, new[] {8}, PixelDataFormat.Rgba32Bpp);
        // {8, 8} sums to 16 bits. These entries share their keys with the {8} entries above, and
        // the per-channel check in ChannelLayoutConverterEntry is what separates 8-bit from 16-bit
        // grayscale sources.
        MapFormatRequirement<GrayscaleYuvConverter>(PixelFormat.Grayscale, new[] {8, 8}, PixelDataFormat.YCbCr);
        MapFormatRequirement<GrayscaleExpander>(PixelFormat.Grayscale, new[] {8, 8}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<GrayToRgbaConverter>(PixelFormat.Grayscale, new[] {8, 8}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<Rgb555Converter>(PixelFormat.Grayscale, new[] {8, 8}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<GrayRowExpander>(PixelFormat.Grayscale, new[] {8, 8}, PixelDataFormat.Rgba32Bpp);
        MapFormatRequirement<Rgb24PngX2Converter>(PixelFormat.Grayscale, new[] {8, 8}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<EverySecondByteCopier>(PixelFormat.Grayscale, new[] {8, 8}, PixelDataFormat.Grayscale);
        // {32} is one 32-bit channel, so these entries need a source whose BitsPerPixel is 32 and
        // whose ChannelBits holds a single element.
        MapFormatRequirement<FloatToByteConverter>(PixelFormat.Grayscale, new[] {32}, PixelDataFormat.Grayscale);
        MapFormatRequirement<SingleToGrayConverter>(PixelFormat.Grayscale, new[] {32}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<SingleToGrayConverter>(PixelFormat.Grayscale, new[] {32}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<FloatRowConverter>(PixelFormat.Grayscale, new[] {32}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<FloatRowConverter>(PixelFormat.Grayscale, new[] {32}, PixelDataFormat.Rgba32Bpp);
        MapFormatRequirement<AlphaUnpremultiplier>(PixelFormat.Grayscale, new[] {32}, PixelDataFormat.Cmyk);
        MapFormatRequirement<FloatToYuvConverter>(PixelFormat.Grayscale, new[] {32}, PixelDataFormat.YCbCr);

        /* YCbCr mapping */
        MapFormatRequirement<YCbCrToRgbConverter>(PixelFormat.YCbCr, PixelDataFormat.Rgb24BppPng);
        // These overloads create DataFormatConverterEntry, which ignores the source layout, so any
        // YCbCr source matches once the destination pixel format and bits per pixel agree.
        MapFormatRequirement<YCbCrRowConverter>(PixelFormat.YCbCr, PixelDataFormat.Rgba32Bpp);
        MapFormatRequirement<ColorLookupConverter>(PixelFormat.YCbCr, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<YCbCrToRgb555>(PixelFormat.YCbCr, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<LookupTableConverter>(PixelFormat.YCbCr, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<YcckToCmykConverter>(PixelFormat.YCbCr, PixelDataFormat.Cmyk);
        MapFormatRequirement<GrayscaleFromYCbCrConverter>(PixelFormat.YCbCr, PixelDataFormat.Grayscale);
        MapFormatRequirement<ChannelInterleaver>(PixelFormat.YCbCr, PixelDataFormat.GrayscaleAlpha);
        // BitDepthConverterEntry matches any destination of this key whose BitsPerPixel is 8,
        // whatever the source layout. If the key already holds earlier entries, those are tried
        // first.
        MapFormatRequirement<IndexedPixelPacker>(PixelFormat.YCbCr, PixelFormat.Rgb, 8);
        MapFormatRequirement<IndexedPixelPacker>(PixelFormat.YCbCr, PixelFormat.Bgr, 8);
        MapFormatRequirement<IndexedPixelPacker>(PixelFormat.YCbCr, PixelFormat.Cmyk, 8);
        MapFormatRequirement<IndexedPixelPacker>(PixelFormat.YCbCr, PixelFormat.Grayscale, 8);
        // YCbCr to YCbCr only reaches this entry when ConvertPixels has not already picked
        // PixelRowCopier for matching formats.
        MapFormatRequirement<IndexedPixelPacker>(PixelFormat.YCbCr, PixelFormat.YCbCr, 8);
        MapFormatRequirement<IndexedPixelPacker>(PixelFormat.YCbCr, PixelFormat.Ycck, 8);

        /* Cmyk mapping */
        MapFormatRequirement<CmykToRgbConverter4>(
            PixelFormat.Cmyk, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<CmykToRgb555Converter>(
            PixelFormat.Cmyk, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<CmykToRgbConverter6>(
            PixelFormat.Cmyk, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<CmykToRgbConverter2>(
            PixelFormat.Cmyk, new[] {8, 8, 8, 8}, PixelDataFormat.Rgba32Bpp);
        MapFormatRequirement<CmykToRgbConverter5>(
            PixelFormat.Cmyk, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<GrayscaleAlphaFromCmykConverter>(
            PixelFormat.Cmyk, new[] {8, 8, 8, 8}, PixelDataFormat.GrayscaleAlpha);
        MapFormatRequirement<CmykToGrayscaleConverter>(
            PixelFormat.Cmyk, new[] {8, 8, 8, 8}, PixelDataFormat.Grayscale);
        MapFormatRequirement<CmykToRgbConverter3>(
            PixelFormat.Cmyk, new[] {8, 8, 8, 8}, PixelDataFormat.YCbCr);
        // FormatConverterEntry compares only the destination pixel format, which the key already
        // fixes, so every Ycck to Cmyk request that reaches the table gets this converter,
        // whatever the bit depths.
        MapFormatRequirement<CmykFromYcckConverter>(PixelFormat.Ycck, PixelFormat.Cmyk);

        MapFormatRequirement<Rgb24To16Converter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.Rgb16Bpp555);
        // {5, 5, 5, 1} and {5, 6, 5} both total 16 bits. CompareBits tells them apart by channel
        // count, four against three, so each layout needs its own line.
        MapFormatRequirement<Rgb16Unpacker>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<Rgb16Unpacker>(
            PixelFormat.Bgr, new[] {5, 6, 5}, PixelDataFormat.Rgb24BppPng);

        /* Rgb 24 bit mapping */
        MapFormatRequirement<BgrPixelConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<BgrToRgbaConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<Rgba32FromRgbConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.Rgba32Bpp);
        MapFormatRequirement<CmykFromRgbConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.Cmyk);
        MapFormatRequirement<GrayscaleFromRgbConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.Grayscale);
        MapFormatRequirement<LuminanceRowConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.GrayscaleAlpha);
        MapFormatRequirement<RgbToGrayFloatConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.GetGrayscale32BppFloat());
        MapFormatRequirement<YCbCrFromRgbConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.YCbCr);

        /* Rgb 32 bit mapping */
        MapFormatRequirement<RgbIndexed8FromRgbConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.RgbIndexed8Bpp);
        MapFormatRequirement<Rgb555Converter2>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<BgrToRgbRowConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<ChannelSwapConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<Rgba32ToRgb24Converter>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<CmykNormalizer>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.Cmyk);
        MapFormatRequirement<GrayscaleConverter8>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.Grayscale);
        MapFormatRequirement<GrayscaleConverter4>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.GrayscaleAlpha);
        MapFormatRequirement<Rgb24FromRgb4PaletteConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.GetGrayscale32BppFloat());
        MapFormatRequirement<Rgb24LookupConverter>(
            PixelFormat.Rgb, new[] {8, 8, 8, 8}, PixelDataFormat.YCbCr);

        /* Bgr 16 bit mapping */
        MapFormatRequirement<IndexedPixelWriter>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.RgbIndexed1Bpp);
        MapFormatRequirement<IndexedPixelWriter>(
            PixelFormat.Bgr, new[] {5, 6, 5}, PixelDataFormat.RgbIndexed1Bpp);
        MapFormatRequirement<IndexedPixelWriter>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.RgbIndexed2Bpp);
        MapFormatRequirement<IndexedPixelWriter>(
            PixelFormat.Bgr, new[] {5, 6, 5}, PixelDataFormat.RgbIndexed2Bpp);
        MapFormatRequirement<IndexedPixelWriter>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.RgbIndexed4Bpp);
        MapFormatRequirement<IndexedPixelWriter>(
            PixelFormat.Bgr, new[] {5, 6, 5}, PixelDataFormat.RgbIndexed4Bpp);
        MapFormatRequirement<IndexedPixelWriter>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.RgbIndexed8Bpp);
        MapFormatRequirement<IndexedPixelWriter>(
            PixelFormat.Bgr, new[] {5, 6, 5}, PixelDataFormat.RgbIndexed8Bpp);
        MapFormatRequirement<Rgb16PixelDecoder>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<Rgb16PixelDecoder>(
            PixelFormat.Bgr, new[] {5, 6, 5}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<Rgb16Decoder>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<Rgb16Decoder>(
            PixelFormat.Bgr, new[] {5, 6, 5}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<Rgb555Converter3>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.Cmyk);
        MapFormatRequirement<Rgb555Converter3>(
            PixelFormat.Bgr, new[] {5, 6, 5}, PixelDataFormat.Cmyk);

        /* Bgr 24 bit mapping */
        MapFormatRequirement<PaletteBitPacker>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.RgbIndexed1Bpp);
        MapFormatRequirement<PaletteBitPacker>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.RgbIndexed2Bpp);
        MapFormatRequirement<PaletteBitPacker>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.RgbIndexed4Bpp);
        MapFormatRequirement<PaletteBitPacker>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.RgbIndexed8Bpp);
        MapFormatRequirement<Rgb555Encoder>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<Rgb24ToRgba32Converter>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<PixelConverter2>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.YCbCr);
        MapFormatRequirement<CmykFromBgrConverter8>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.Cmyk);
        MapFormatRequirement<GrayscaleRowConverter>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.Grayscale);
        MapFormatRequirement<GrayscaleRowConverter2>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.GetGrayscale32BppFloat());
        MapFormatRequirement<ChannelOrderConverter>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<RgbToBgraConverter>(
            PixelFormat.Bgr, new[] {8, 8, 8}, PixelDataFormat.Rgba32Bpp);

        /* Bgr 32 bit mapping */
        MapFormatRequirement<IndexedBitPacker>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.RgbIndexed1Bpp);
        MapFormatRequirement<IndexedBitPacker>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.RgbIndexed2Bpp);
        MapFormatRequirement<IndexedBitPacker>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.RgbIndexed4Bpp);
        MapFormatRequirement<IndexedBitPacker>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.RgbIndexed8Bpp);
        MapFormatRequirement<Rgb555FromBgr32Converter>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<ArgbToRgbConverter>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<YCbCrFromBgr32Converter>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.YCbCr);
        MapFormatRequirement<CmykFromBgrConverter8>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.Cmyk);
        MapFormatRequirement<GrayscaleConverter5>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.Grayscale);
        MapFormatRequirement<GrayscaleFloatConverter>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.GetGrayscale32BppFloat());
        MapFormatRequirement<BgrToRgbRowConverter>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<ChannelSwapConverter>(
            PixelFormat.Bgr, new[] {8, 8, 8, 8}, PixelDataFormat.Rgba32Bpp);

        // Indexed images
        MapFormatRequirement<PaletteDitheringConverter>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.RgbIndexed8Bpp);
        // Each indexed entry describes the source as one channel of N bits. These four pair a
        // source with the indexed destination of the same width.
        MapFormatRequirement<PaletteDitheringConverter>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.RgbIndexed4Bpp);
        MapFormatRequirement<PaletteDitheringConverter>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.RgbIndexed2Bpp);
        MapFormatRequirement<PaletteDitheringConverter>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.RgbIndexed1Bpp);
        // These rows pair a wider source index with a narrower indexed destination: 8 to 4, 2 or
        // 1, then 4 to 2 or 1, then 2 to 1.
        MapFormatRequirement<LowBitDepthRowDecoder>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.RgbIndexed4Bpp);
        MapFormatRequirement<LowBitDepthRowDecoder>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.RgbIndexed2Bpp);
        MapFormatRequirement<LowBitDepthRowDecoder>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.RgbIndexed1Bpp);
        MapFormatRequirement<LowBitDepthRowDecoder>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.RgbIndexed2Bpp);
        MapFormatRequirement<LowBitDepthRowDecoder>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.RgbIndexed1Bpp);
        MapFormatRequirement<LowBitDepthRowDecoder>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.RgbIndexed1Bpp);
        // These rows cover the opposite direction, from a narrower source index to a wider indexed
        // destination: 1 to 2, 4 or 8, then 2 to 4 or 8, then 4 to 8.
        MapFormatRequirement<IndexedPixelConverter>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.RgbIndexed2Bpp);
        MapFormatRequirement<IndexedPixelConverter>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.RgbIndexed4Bpp);
        MapFormatRequirement<IndexedPixelConverter>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.RgbIndexed8Bpp);
        MapFormatRequirement<IndexedPixelConverter>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.RgbIndexed4Bpp);
        MapFormatRequirement<IndexedPixelConverter>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.RgbIndexed8Bpp);
        MapFormatRequirement<IndexedPixelConverter>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.RgbIndexed8Bpp);
        // From here each non-indexed destination is registered once for each source index width,
        // 1, 2, 4 and 8.
        MapFormatRequirement<LookupTableBuilder>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.GrayscaleAlpha);
        MapFormatRequirement<LookupTableBuilder>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.GrayscaleAlpha);
        MapFormatRequirement<LookupTableBuilder>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.GrayscaleAlpha);
        MapFormatRequirement<LookupTableBuilder>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.GrayscaleAlpha);
        MapFormatRequirement<Rgb555PaletteBuilder>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<Rgb555PaletteBuilder>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<Rgb555PaletteBuilder>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<Rgb555PaletteBuilder>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.Rgb16Bpp555);
        MapFormatRequirement<PaletteIndexTable>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<PaletteIndexTable>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<PaletteIndexTable>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<PaletteIndexTable>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.Rgb24Bpp);
        MapFormatRequirement<PaletteTableBuilder>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<PaletteTableBuilder>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<PaletteTableBuilder>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<PaletteTableBuilder>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.Rgb24BppPng);
        MapFormatRequirement<Rgb32PackedConverter>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<Rgb32PackedConverter>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<Rgb32PackedConverter>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<Rgb32PackedConverter>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.Rgb32Bpp);
        MapFormatRequirement<ColorLookupTableBuilder>(PixelFormat.Indexed, new[] {1}, PixelDataFormat.Rgba32Bpp);
        MapFormatRequirement<ColorLookupTableBuilder>(PixelFormat.Indexed, new[] {2}, PixelDataFormat.Rgba32Bpp);
        MapFormatRequirement<ColorLookupTableBuilder>(PixelFormat.Indexed, new[] {4}, PixelDataFormat.Rgba32Bpp);
        MapFormatRequirement<ColorLookupTableBuilder>(PixelFormat.Indexed, new[] {8}, PixelDataFormat.Rgba32Bpp);

        MapFormatRequirement<ChannelCopier>(
            PixelFormat.Rgb, new[] {8, 8, 8}, PixelDataFormat.Rgb24Bpp);
        // Bgr 5-5-5-1 to Rgba32Bpp is registered only here, and the 5-6-5 layout has no Rgba32Bpp
        // entry at all.
        MapFormatRequirement<Rgb555Decoder>(
            PixelFormat.Bgr, new[] {5, 5, 5, 1}, PixelDataFormat.Rgba32Bpp);
    }

    /// <summary>
    /// Returns an initialized converter, not converted pixels. The selection order is: a custom
    /// color converter, then a row copier for compatible formats, then a color-count check for Bgr
    /// sources going to 8 bits or fewer, then the table lookup. If nothing is found, it throws.
    /// </summary>
    public static PixelConverterBase ConvertPixels(
        int pixelWidth,
        int pixelHeight,
        int objDepth,
        IColorPalette rawColorPalette,
        PixelDataFormat sourcePixelDataFormat,
        Rectangle sourceBounds,
        IColorPalette destinationColorPalette,
        PixelDataFormat destinationPixelDataFormat,
        int sourceStride,
        DitheringMethods ditheringMethod,
        IIndexedColorConverter indexedColorConverter,
        IColorConverter colorConverter,
        int visitedByteCount,
        object transformParams)
    {
        // Both depths feed the palette comparison and the color-count limit below.
        var srcPixelBits = sourcePixelDataFormat.BitsPerPixel;
        var destPixelBits = destinationPixelDataFormat.BitsPerPixel;

        PixelConverterBase converter = null;

        // A custom converter bypasses every format and palette check. If colorConverter is null,
        // the call falls through, and IsValidColorPalette then returns false for CustomConverter,
        // so the table decides.
        if (ditheringMethod == DitheringMethods.CustomConverter && colorConverter != null)
        {
            converter = new PixelConversionTask();
        }
        else if (sourcePixelDataFormat.PixelFormat == destinationPixelDataFormat.PixelFormat
                 && IsValidColorPalette(rawColorPalette, destinationColorPalette, ditheringMethod, srcPixelBits, destPixelBits))
        {
            // Same pixel format plus a palette or bit-depth match lets the rows be copied without
            // conversion.
            converter = new PixelRowCopier();
        }
        else if (sourcePixelDataFormat.PixelFormat == PixelFormat.Bgr)
        {
            // The destination must be Bgr here, just as the source is.
            if (destinationPixelDataFormat.PixelFormat == PixelFormat.Bgr
                && IsValidColorPalette(
                    rawColorPalette, destinationColorPalette, ditheringMethod, srcPixelBits, destPixelBits))
            {
                converter = new PixelRowCopier();
            }
            else if (ditheringMethod != DitheringMethods.CustomConverter
                     && destPixelBits <= 8)
            {
                // Example: a 4-bit destination gives 2^4 = 16 colors, so a visitedByteCount of 16
                // or more throws, while 15 passes. Math.Pow is exact for these small powers of
                // two.
                var maxColors = (int) Math.Pow(2, destPixelBits);
                if (visitedByteCount >= maxColors)
                {
                    throw new ArgumentOutOfRangeException(
                        StringTable.DecodeString(2109579214),
                        StringTable.DecodeString(2109579253) + destinationPixelDataFormat + StringTable.DecodeString(2109579044));
                }
            }
        }

        // Reached for every case the special branches did not settle, including Bgr sources that
        // passed the count check.
        if (converter == null)
        {
            converter = CreateConverter(sourcePixelDataFormat, destinationPixelDataFormat);
        }

        // A null here means either that no key exists for the two pixel formats or that none of
        // its entries matched the channel layout and bit depth.
        if (converter == null)
        {
            throw new NotImplementedException(
                string.Format(StringTable.DecodeString(2109579095), sourcePixelDataFormat, destinationPixelDataFormat));
        }

        // Every path, including the special-case converters, receives the same full parameter set,
        // so the caller never has to initialize the result again.
        converter.Initialize(
            pixelWidth,
            pixelHeight,
            objDepth,
            rawColorPalette,
            sourcePixelDataFormat,
            sourceBounds,
            destinationColorPalette,
            destinationPixelDataFormat,
            sourceStride,
            ditheringMethod,
            indexedColorConverter,
            colorConverter,
            visitedByteCount,
            transformParams);
        return converter;
    }

    /// <summary>
    /// Decides whether source and destination are close enough for a plain row copy. Under
    /// PaletteConversion the palettes must agree index for index. Under any other method, equal bit
    /// depths are enough unless the method is CustomConverter.
    /// </summary>
    private static bool IsValidColorPalette(
        IColorPalette srcColorPalette,
        IColorPalette destColorPalette,
        DitheringMethods ditheringMethod,
        int srcPixelBits,
        int destPixelBits)
    {
        bool isEqual;
        if (ditheringMethod == DitheringMethods.PaletteConversion)
        {
            // An indexed side of 8 bits or fewer must bring a palette for palette conversion.
            // Wider sides may pass null, because IsEqualColorPalettes reads palettes only when
            // both depths are equal and 8 or less.
            if (srcPixelBits <= 8 && srcColorPalette == null)
            {
                throw new ArgumentNullException(
                    StringTable.DecodeString(2109579119),
                    StringTable.DecodeString(2109578906));
            }

            if (destPixelBits <= 8 && destColorPalette == null)
            {
                throw new ArgumentNullException(
                    StringTable.DecodeString(2109578963),
                    StringTable.DecodeString(2109578974));
            }

            isEqual = IsEqualColorPalettes(srcColorPalette, destColorPalette, srcPixelBits, destPixelBits);
        }
        else
        {
            // Palettes are ignored here, so two 8-bit formats with different palettes still count
            // as valid for copying.
            isEqual = srcPixelBits == destPixelBits
                      && (ditheringMethod != DitheringMethods.CustomConverter);
        }

        return isEqual;
    }

    /// <summary>
    /// For depths above 8 bits, equal depth alone counts as equal. For indexed depths, the
    /// destination palette must map each usable source entry back to the same index.
    /// </summary>
    private static bool IsEqualColorPalettes(
        IColorPalette srcColorPalette,
        IColorPalette destColorPalette,
        int srcPixelBits,
        int destPixelBits)
    {
        // Different depths are never equal. Depths above 8 skip the palette comparison and return
        // true.
        var isEqual = srcPixelBits == destPixelBits;
        if (isEqual && srcPixelBits <= 8)
        {
            //Checking that palettes are not the same objects
            isEqual = ReferenceEquals(srcColorPalette, destColorPalette);
            if (!isEqual)
            {
                int minSrcColorCount, minDestColorCount;
                //Checking that palettes have the same content
                var srcEntries = srcColorPalette.Argb32Entries;
                var destEntries = destColorPalette.Argb32Entries;
                // Only the first 2^bits entries can be addressed by an index of that width.
                // Example: at 4 bits the cap is 16, so a 20-entry palette compares 16 entries and
                // a 10-entry palette compares 10.
                var maxSrcLength = (int)Math.Pow(2, srcPixelBits);
                var maxDestLength = (int)Math.Pow(2, destPixelBits);
                minSrcColorCount = Math.Min(srcEntries.Length, maxSrcLength);
                minDestColorCount = Math.Min(destEntries.Length, maxDestLength);
                // Depths are equal here, so both caps are equal. A destination with fewer usable
                // entries cannot hold every source index.
                if (minDestColorCount < minSrcColorCount)
                {
                    isEqual = false;
                }
                else
                {
                    isEqual = true;
                    // Because the branch above rules out a shorter destination, this equals
                    // minSrcColorCount.
                    var paletteEndPos = Math.Min(minSrcColorCount, minDestColorCount);
                    // The destination palette is wrapped for the repeated nearest-color lookups in
                    // the loop.
                    var cachedDestColorPalette = new CachedColorPalette(destColorPalette);
                    for (var index = 0; index < paletteEndPos; index++)
                    {
                        var color = srcEntries[index];
                        // Each source color must resolve to its own index in the destination. A
                        // lookup that lands on another slot, which can happen when the same color
                        // sits at two destination slots, makes the palettes unequal.
                        if (cachedDestColorPalette.GetNearestColorIndex(color) != index)
                        {
                            isEqual = false;
                            break;
                        }
                    }
                }
            }
        }

        return isEqual;
    }

    /// <summary>
    /// Gets or creates the entry list for a source/destination pair. Only the registration
    /// overloads call it, so lists exist only for registered pairs.
    /// </summary>
    private static List<ConverterEntry> GetSiutableMappingItems(PixelFormat sourceFormat, PixelFormat destinationFormat)
    {
        // Example: a source value of 3 and a destination value of 5 give 0x0000000300000005.
        // CreateConverter must build its key the same way.
        var key = ((long)(int)sourceFormat << 32) | (int)destinationFormat;
        List<ConverterEntry> mappingItems;
        if (Mapping.ContainsKey(key))
        {
            mappingItems = Mapping[key];
        }
        else
        {
            mappingItems = new List<ConverterEntry>();
            Mapping[key] = mappingItems;
        }

        return mappingItems;
    }

    /// <summary>
    /// The entry matches every destination with this pixel format, so inside its key it matches
    /// every request.
    /// </summary>
    private static void MapFormatRequirement<T>(PixelFormat sourceFormat, PixelFormat destinationFormat)
        where T : PixelConverterBase, new()
    {
        List<ConverterEntry> mappingItems = GetSiutableMappingItems(sourceFormat, destinationFormat);
        mappingItems.Add(new FormatConverterEntry<T>(destinationFormat));
    }

    /// <summary>
    /// The entry matches on destination bits per pixel alone, ignoring the source layout.
    /// </summary>
    private static void MapFormatRequirement<T>(
        PixelFormat sourceFormat, PixelFormat destinationFormat, int bitsForIndexedColor)
        where T : PixelConverterBase, new()
    {
        List<ConverterEntry> mappingItems = GetSiutableMappingItems(sourceFormat, destinationFormat);
        mappingItems.Add(new BitDepthConverterEntry<T>(bitsForIndexedColor));
    }

    /// <summary>
    /// The entry matches destination pixel format and bits per pixel, ignoring the source layout.
    /// </summary>
    private static void MapFormatRequirement<T>(
        PixelFormat sourceFormat, PixelDataFormat destinationPixelDataFormat)
        where T : PixelConverterBase, new()
    {
        List<ConverterEntry> mappingItems = GetSiutableMappingItems(sourceFormat, destinationPixelDataFormat.PixelFormat);
        mappingItems.Add(new DataFormatConverterEntry<T>(destinationPixelDataFormat));
    }

    /// <summary>
    /// The entry matches destination format and bits, plus the exact per-channel bit layout of the
    /// source.
    /// </summary>
    private static void MapFormatRequirement<T>(
        PixelFormat sourceFormat, int[] bitsForChannelBits, PixelDataFormat destinationFormat)
        where T : PixelConverterBase, new()
    {
        List<ConverterEntry> mappingItems = GetSiutableMappingItems(sourceFormat, destinationFormat.PixelFormat);
        mappingItems.Add(new ChannelLayoutConverterEntry<T>(destinationFormat, bitsForChannelBits));
    }

    /// <summary>
    /// Looks a key up without creating it. Entries are tested in registration order and the first
    /// match builds the converter. It returns null when the key is absent or no entry matches.
    /// </summary>
    private static PixelConverterBase CreateConverter(PixelDataFormat source, PixelDataFormat destination)
    {
        var key = ((long)(int)source.PixelFormat << 32) | (int)destination.PixelFormat;
        PixelConverterBase converter = null;
        if (Mapping.ContainsKey(key))
        {
            var items = Mapping[key];
            foreach (var item in items)
            {
                if (item.Matches(source, destination))
                {
                    converter = item.CreateConverter();
                    break;
                }
            }
        }

        return converter;
    }

    /// <summary>
    /// Pairs a match test with a factory for one converter type. Each call to CreateConverter
    /// yields a new instance.
    /// </summary>
    private abstract class ConverterEntry
    {
        public abstract bool Matches(PixelDataFormat source, PixelDataFormat destination);

        public abstract PixelConverterBase CreateConverter();
    }

    private sealed class FormatConverterEntry<T> : ConverterEntry where T : PixelConverterBase, new()
    {
        private readonly PixelFormat _destinationFormat;

        public FormatConverterEntry(PixelFormat destinationFormat)
        {
            _destinationFormat = destinationFormat;
        }

        public override bool Matches(PixelDataFormat source, PixelDataFormat destination)
        {
            return destination.PixelFormat == _destinationFormat;
        }

        public override PixelConverterBase CreateConverter()
        {
            return new T();
        }
    }

    private sealed class DataFormatConverterEntry<T> : ConverterEntry where T : PixelConverterBase, new()
    {
        private readonly PixelDataFormat _destinationFormat;

        public DataFormatConverterEntry(PixelDataFormat destinationFormat)
        {
            _destinationFormat = destinationFormat;
        }

        public override bool Matches(PixelDataFormat source, PixelDataFormat destination)
        {
            return (destination.PixelFormat == _destinationFormat.PixelFormat)
                   && (destination.BitsPerPixel == _destinationFormat.BitsPerPixel);
        }

        public override PixelConverterBase CreateConverter()
        {
            return new T();
        }
    }

    private sealed class BitDepthConverterEntry<T> : ConverterEntry where T : PixelConverterBase, new()
    {
        private readonly int _bitsForIndexedColor;

        public BitDepthConverterEntry(int bitsForIndexedColor)
        {
            _bitsForIndexedColor = bitsForIndexedColor;
        }

        public override bool Matches(PixelDataFormat source, PixelDataFormat destination)
        {
            // Only the destination width is compared. Example: for bitsForIndexedColor 8, an 8-bit
            // destination matches, while a 4-bit one does not.
            return destination.BitsPerPixel == _bitsForIndexedColor;
        }

        public override PixelConverterBase CreateConverter()
        {
            return new T();
        }
    }

    private sealed class ChannelLayoutConverterEntry<T> : ConverterEntry where T : PixelConverterBase, new()
    {
        private readonly PixelDataFormat _destinationFormat;
        private readonly int[] _bitsForChannelBits;
        /// <summary>
        /// Sum of the channel widths, computed once. Example: {5, 6, 5} gives 16. It lets Matches
        /// reject a source by total bits before comparing channels.
        /// </summary>
        private readonly int _totalSourceBitsLength;

        public ChannelLayoutConverterEntry(PixelDataFormat destinationFormat, int[] bitsForChannelBits)
        {
            _destinationFormat = destinationFormat;
            // The caller's array is kept by reference, so changing it after registration would
            // change what this entry matches.
            _bitsForChannelBits = bitsForChannelBits;
            foreach (var bitsForChannelBit in bitsForChannelBits)
            {
                _totalSourceBitsLength += bitsForChannelBit;
            }
        }

        public override bool Matches(PixelDataFormat source, PixelDataFormat destination)
        {
            // Both the total width and the per-channel widths must agree. Example: a {5, 5, 5, 1}
            // source also totals 16, which passes against {5, 6, 5}, but it fails CompareBits.
            return destination.PixelFormat == _destinationFormat.PixelFormat
                   && destination.BitsPerPixel == _destinationFormat.BitsPerPixel
                   && _totalSourceBitsLength == source.BitsPerPixel
                   && CompareBits(source.ChannelBits);
        }

        public override PixelConverterBase CreateConverter()
        {
            return new T();
        }

        private bool CompareBits(int[] sourceBits)
        {
            // Channel counts must match first. Example: four source channels against three
            // expected ones fail here before any width is compared.
            if (sourceBits.Length != _bitsForChannelBits.Length)
            {
                return false;
            }

            for (int i = 0; i < _bitsForChannelBits.Length; i++)
            {
                if (sourceBits[i] != _bitsForChannelBits[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
