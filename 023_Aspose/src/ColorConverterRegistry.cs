/*
 * Chooses and configures a converter from one pixel format to another. A static table, filled once
 * in the static constructor, maps each pair of source color space and target color model to an
 * ordered list of entries, and each entry tests a format pair and creates a new converter. Convert
 * works out byte strides and forwards to ConvertCore. ConvertCore first tries a few special cases
 * (proofing in CMYK mode, a direct copy, a palette-size check) and only then asks FindConverter to
 * scan the table. The converter it returns has already had Configure called with every argument.
 */
using System;
using System.Collections.Generic;

internal static class ColorConverterRegistry
{
	/// <summary>
	/// The key holds the source space in its upper 32 bits and the target color model in its lower
	/// 32 bits. Each list keeps registration order, and FindConverter takes the first entry in it
	/// that matches.
	/// </summary>
	private static readonly Dictionary<long, List<ConverterEntry>> converters;

	/// <summary>
	/// Registration order matters: within one key, the first entry whose Matches returns true is
	/// the one used. Every call here goes through GetEntries, and nothing outside this constructor
	/// adds to the table. Once the runtime has run this type initializer, the dictionary is only
	/// read by FindConverter.
	/// </summary>
	static ColorConverterRegistry()
	{
		converters = new Dictionary<long, List<ConverterEntry>>();
		// YCbCr sources with three 12-bit components (36 bits per pixel) go to a 24-bit BGR or RGB
		// target. The per-component check keeps any other 36-bit layout from matching.
		RegisterChannelLayout<p0>(ColorSpace3.YCbCr, new int[3] { 12, 12, 12 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<p0>(ColorSpace3.YCbCr, new int[3] { 12, 12, 12 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<RowCopier>(ColorSpace3.Rgb, new int[3] { 12, 12, 12 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<ti>(ColorSpace3.Grayscale, new int[1] { 8 }, PixelFormat2.GetCmyk32());
		RegisterChannelLayout<Bi>(ColorSpace3.Grayscale, new int[1] { 8 }, PixelFormat2.GetGrayAlpha8());
		RegisterChannelLayout<ni>(ColorSpace3.Grayscale, new int[1] { 8 }, PixelFormat2.GetGray32());
		RegisterChannelLayout<ui>(ColorSpace3.Grayscale, new int[1] { 8 }, PixelFormat2.GetYCbCr24());
		RegisterChannelLayout<bi>(ColorSpace3.Grayscale, new int[1] { 8 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<bi>(ColorSpace3.Grayscale, new int[1] { 8 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<ByteQuadExpander>(ColorSpace3.Grayscale, new int[1] { 8 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<Oi>(ColorSpace3.Grayscale, new int[1] { 8 }, PixelFormat2.GetArgb32());
		// A gray source with two 8-bit components totals 16 bits, so the single-component 8-bit
		// entries above never match it, and these never match an 8-bit source.
		RegisterChannelLayout<ci>(ColorSpace3.Grayscale, new int[2] { 8, 8 }, PixelFormat2.GetYCbCr24());
		RegisterChannelLayout<GrayRowExpander>(ColorSpace3.Grayscale, new int[2] { 8, 8 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<ZQ>(ColorSpace3.Grayscale, new int[2] { 8, 8 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<PQ>(ColorSpace3.Grayscale, new int[2] { 8, 8 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<qQ>(ColorSpace3.Grayscale, new int[2] { 8, 8 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<vi>(ColorSpace3.Grayscale, new int[2] { 8, 8 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<di>(ColorSpace3.Grayscale, new int[2] { 8, 8 }, PixelFormat2.Gray8);
		// A single 32-bit gray component matches only a source whose component array is exactly {
		// 32 }.
		RegisterChannelLayout<WQ>(ColorSpace3.Grayscale, new int[1] { 32 }, PixelFormat2.Gray8);
		RegisterChannelLayout<oQ>(ColorSpace3.Grayscale, new int[1] { 32 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<oQ>(ColorSpace3.Grayscale, new int[1] { 32 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<JQ>(ColorSpace3.Grayscale, new int[1] { 32 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<JQ>(ColorSpace3.Grayscale, new int[1] { 32 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<CQ>(ColorSpace3.Grayscale, new int[1] { 32 }, PixelFormat2.GetCmyk32());
		RegisterChannelLayout<GQ>(ColorSpace3.Grayscale, new int[1] { 32 }, PixelFormat2.GetYCbCr24());
		// Pixel-format entries ignore the source's layout. Any YCbCr source matches as long as the
		// target has the same color model and bits per pixel as the registered format.
		RegisterPixelFormat<j0>(ColorSpace3.YCbCr, PixelFormat2.GetBgr555());
		RegisterPixelFormat<YccToCmykConverter>(ColorSpace3.YCbCr, PixelFormat2.GetCmyk32());
		RegisterPixelFormat<U0>(ColorSpace3.YCbCr, PixelFormat2.Gray8);
		RegisterPixelFormat<ByteExpander>(ColorSpace3.YCbCr, PixelFormat2.GetGrayAlpha8());
		// Bit-depth entries check only the target's bits per pixel. Any YCbCr source going to any
		// of these six color models at 8 bits per pixel therefore gets the same converter type.
		RegisterBitDepth<IndexedPixelUnpacker>(ColorSpace3.YCbCr, ColorSpace3.Rgb, 8);
		RegisterBitDepth<IndexedPixelUnpacker>(ColorSpace3.YCbCr, ColorSpace3.Bgr, 8);
		RegisterBitDepth<IndexedPixelUnpacker>(ColorSpace3.YCbCr, ColorSpace3.Cmyk, 8);
		RegisterBitDepth<IndexedPixelUnpacker>(ColorSpace3.YCbCr, ColorSpace3.Grayscale, 8);
		RegisterBitDepth<IndexedPixelUnpacker>(ColorSpace3.YCbCr, ColorSpace3.YCbCr, 8);
		RegisterBitDepth<IndexedPixelUnpacker>(ColorSpace3.YCbCr, ColorSpace3.Ycck, 8);
		RegisterChannelLayout<iQ>(ColorSpace3.Cmyk, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<LQ>(ColorSpace3.Cmyk, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<QQ>(ColorSpace3.Cmyk, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<wQ>(ColorSpace3.Cmyk, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<fQ>(ColorSpace3.Cmyk, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<AQ>(ColorSpace3.Cmyk, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetGrayAlpha8());
		RegisterChannelLayout<CmykToGrayscaleConverter>(ColorSpace3.Cmyk, new int[4] { 8, 8, 8, 8 }, PixelFormat2.Gray8);
		RegisterChannelLayout<lQ>(ColorSpace3.Cmyk, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetYCbCr24());
		// Under this key the target's color model always equals the stored one, so the entry
		// accepts any Ycck source layout going to Cmyk.
		RegisterColorModel<YuvToInvertedRgb>(ColorSpace3.Ycck, ColorSpace3.Cmyk);
		RegisterChannelLayout<li>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetBgr555());
		// The 5-5-5-1 and 5-6-5 layouts both total 16 bits, so only the per-component comparison
		// tells them apart. Each layout needs its own registration even when the converter type is
		// the same.
		RegisterChannelLayout<ii>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<ii>(ColorSpace3.Bgr, new int[3] { 5, 6, 5 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<xi>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<ki>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<Si>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<ai>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetCmyk32());
		RegisterChannelLayout<zi>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.Gray8);
		RegisterChannelLayout<wi>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetGrayAlpha8());
		RegisterChannelLayout<Hi>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetGray32());
		RegisterChannelLayout<Ri>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetYCbCr24());
		RegisterChannelLayout<e0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<N0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<Y0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<PixelChannelSwapper>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<M0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<m0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetCmyk32());
		RegisterChannelLayout<u0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.Gray8);
		RegisterChannelLayout<O0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetGrayAlpha8());
		RegisterChannelLayout<g0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetGray32());
		RegisterChannelLayout<K0>(ColorSpace3.Rgb, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetYCbCr24());
		RegisterChannelLayout<ri>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetIndexed1());
		RegisterChannelLayout<ri>(ColorSpace3.Bgr, new int[3] { 5, 6, 5 }, PixelFormat2.GetIndexed1());
		RegisterChannelLayout<ri>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetIndexed2());
		RegisterChannelLayout<ri>(ColorSpace3.Bgr, new int[3] { 5, 6, 5 }, PixelFormat2.GetIndexed2());
		RegisterChannelLayout<ri>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetIndexed4());
		RegisterChannelLayout<ri>(ColorSpace3.Bgr, new int[3] { 5, 6, 5 }, PixelFormat2.GetIndexed4());
		RegisterChannelLayout<ri>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<ri>(ColorSpace3.Bgr, new int[3] { 5, 6, 5 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<Li>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<Li>(ColorSpace3.Bgr, new int[3] { 5, 6, 5 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<fi>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<fi>(ColorSpace3.Bgr, new int[3] { 5, 6, 5 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<pi>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetCmyk32());
		RegisterChannelLayout<pi>(ColorSpace3.Bgr, new int[3] { 5, 6, 5 }, PixelFormat2.GetCmyk32());
		RegisterChannelLayout<qi>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetIndexed1());
		RegisterChannelLayout<qi>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetIndexed2());
		RegisterChannelLayout<qi>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetIndexed4());
		RegisterChannelLayout<qi>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<PixelPacker555>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<Ci>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<oi>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetYCbCr24());
		RegisterChannelLayout<B0>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetCmyk32());
		RegisterChannelLayout<Ei>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.Gray8);
		RegisterChannelLayout<Pi>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetGray32());
		RegisterChannelLayout<hi>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<Wi>(ColorSpace3.Bgr, new int[3] { 8, 8, 8 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<v0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetIndexed1());
		RegisterChannelLayout<v0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetIndexed2());
		RegisterChannelLayout<v0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetIndexed4());
		RegisterChannelLayout<v0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<c0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<t0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<LookupPixelConverter>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetYCbCr24());
		RegisterChannelLayout<B0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetCmyk32());
		RegisterChannelLayout<d0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.Gray8);
		RegisterChannelLayout<GrayscaleConverter>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetGray32());
		RegisterChannelLayout<Y0>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<PixelChannelSwapper>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<Ji>(ColorSpace3.Bgr, new int[4] { 8, 8, 8, 8 }, PixelFormat2.GetArgb32());
		// For each of these four color formats, the loop adds three kinds of entries. It registers
		// conversions into the format from the GrayAlpha8 layout and from 12-bit and 16-bit gray,
		// conversions from the format back into those gray layouts, and a pixel-format entry from
		// YCbCr.
		foreach (PixelFormat2 format in new PixelFormat2[4]
		{
			PixelFormat2.GetBgr24(),
			PixelFormat2.GetRgb24(),
			PixelFormat2.GetBgra32(),
			PixelFormat2.GetArgb32()
		})
		{
			RegisterChannelLayout<hQ>(PixelFormat2.GrayAlpha8.GetColorModel(), PixelFormat2.GrayAlpha8.GetComponentBits(), format);
			RegisterChannelLayout<hQ>(ColorSpace3.Grayscale, new int[1] { 12 }, format);
			RegisterChannelLayout<hQ>(ColorSpace3.Grayscale, new int[1] { 16 }, format);
			RegisterChannelLayout<b0>(format.GetColorModel(), format.GetComponentBits(), PixelFormat2.GrayAlpha8);
			// These 12-bit and 16-bit gray targets are built directly instead of coming from a
			// getter. ChannelLayoutEntry compares only their color model and bits per pixel, so
			// any target with those two values matches.
			RegisterChannelLayout<b0>(format.GetColorModel(), format.GetComponentBits(), new PixelFormat2(new int[1] { 12 }, ColorSpace3.Grayscale, null, false));
			RegisterChannelLayout<b0>(format.GetColorModel(), format.GetComponentBits(), new PixelFormat2(new int[1] { 16 }, ColorSpace3.Grayscale, null, false));
			RegisterPixelFormat<p0>(ColorSpace3.YCbCr, format);
		}
		// Single-component Bgr sources of 1, 2, 4 or 8 bits follow. Each one-element array must
		// equal the source's component bits exactly.
		RegisterChannelLayout<gi>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<gi>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetIndexed4());
		RegisterChannelLayout<gi>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetIndexed2());
		RegisterChannelLayout<gi>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetIndexed1());
		RegisterChannelLayout<ei>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.Gray8);
		RegisterChannelLayout<ei>(ColorSpace3.Rgb, new int[1] { 1 }, PixelFormat2.Gray8);
		RegisterChannelLayout<ei>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.Gray8);
		RegisterChannelLayout<ei>(ColorSpace3.Rgb, new int[1] { 2 }, PixelFormat2.Gray8);
		RegisterChannelLayout<ei>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.Gray8);
		RegisterChannelLayout<ei>(ColorSpace3.Rgb, new int[1] { 4 }, PixelFormat2.Gray8);
		RegisterChannelLayout<ei>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.Gray8);
		RegisterChannelLayout<ei>(ColorSpace3.Rgb, new int[1] { 8 }, PixelFormat2.Gray8);
		RegisterChannelLayout<Xi>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetIndexed4());
		RegisterChannelLayout<Xi>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetIndexed2());
		RegisterChannelLayout<Xi>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetIndexed1());
		RegisterChannelLayout<Xi>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetIndexed2());
		RegisterChannelLayout<Xi>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetIndexed1());
		RegisterChannelLayout<Xi>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetIndexed1());
		RegisterChannelLayout<Ui>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetIndexed2());
		RegisterChannelLayout<Ui>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetIndexed4());
		RegisterChannelLayout<Ui>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<Ui>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetIndexed4());
		RegisterChannelLayout<Ui>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<Ui>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetIndexed8());
		RegisterChannelLayout<Yi>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetGrayAlpha8());
		RegisterChannelLayout<Yi>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetGrayAlpha8());
		RegisterChannelLayout<Yi>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetGrayAlpha8());
		RegisterChannelLayout<Yi>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetGrayAlpha8());
		RegisterChannelLayout<Mi>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<Mi>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<Mi>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<Mi>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetBgr555());
		RegisterChannelLayout<Ti>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<Ti>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<Ti>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<Ti>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<RgbLookupBuilder>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<RgbLookupBuilder>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<RgbLookupBuilder>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<RgbLookupBuilder>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetRgb24());
		RegisterChannelLayout<Ii>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<Ii>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<Ii>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<Ii>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetBgra32());
		RegisterChannelLayout<Vi>(ColorSpace3.Bgr, new int[1] { 1 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<Vi>(ColorSpace3.Bgr, new int[1] { 2 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<Vi>(ColorSpace3.Bgr, new int[1] { 4 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<Vi>(ColorSpace3.Bgr, new int[1] { 8 }, PixelFormat2.GetArgb32());
		RegisterChannelLayout<RowCopier>(ColorSpace3.Rgb, new int[3] { 8, 8, 8 }, PixelFormat2.GetBgr24());
		RegisterChannelLayout<Rgb555Decoder>(ColorSpace3.Bgr, new int[4] { 5, 5, 5, 1 }, PixelFormat2.GetArgb32());
	}

	/// <summary>
	/// Rounds bits up to whole bytes for each stride. For example, 10 pixels at 1 bit per pixel
	/// give (10 + 7) / 8 = 2 bytes, and 3 pixels at 24 bits give (72 + 7) / 8 = 9. The source
	/// stride uses width, while the target stride uses the value region.c() returns. When options
	/// is null, state is passed as null and the intent as default(RenderingIntent).
	/// </summary>
	public static BitPackedCodecBase Convert(int width, int height, CallContext source, ImageRegion region, CallContext target, DecodeOptions options)
	{
		return ConvertCore(width, height, (width * source.d().GetBitsPerPixel() + 7) / 8, source.jtn(), source.d(), region, target.jtn(), target.d(), (region.c() * target.d().GetBitsPerPixel() + 7) / 8, target.jto(), target.jtp(), target.jtq(), target.jtr(), options?.n, options?.B ?? default(RenderingIntent));
	}

	/// <summary>
	/// Selection runs in a fixed order and stops once a converter is set. The steps are proofing in
	/// CMYK mode, then a direct copy for the same color model, then the Bgr-source checks, then the
	/// table. If nothing is found it throws NotImplementedException; otherwise the chosen converter
	/// gets every argument through Configure before it is returned.
	/// </summary>
	public static BitPackedCodecBase ConvertCore(int width, int height, int sourceStride, ColorPalette3 sourcePalette, PixelFormat2 sourceFormat, ImageRegion region, ColorPalette3 targetPalette, PixelFormat2 targetFormat, int targetStride, ScanMode mode, IBlockProcessor processor, ProofingFlags proofing, int paletteCount, object state, RenderingIntent intent)
	{
		int sourceBits = sourceFormat.GetBitsPerPixel();
		int targetBits = targetFormat.GetBitsPerPixel();
		BitPackedCodecBase converter = null;
		// CMYK mode with a proofing object takes this converter before any format comparison is
		// made.
		if (mode == ScanMode.CMYK && proofing != null)
		{
			converter = new kQ();
		}
		else if (sourceFormat.GetColorModel() == targetFormat.GetColorModel() && CanCopyDirectly(sourcePalette, targetPalette, mode, sourceBits, targetBits))
		{
			// CanCopyDirectly can throw ArgumentNullException here in Black mode when a side of 8
			// bits or less has no palette.
			converter = new RQ();
		}
		else if (sourceFormat.GetColorModel() == ColorSpace3.Bgr)
		{
			if (targetFormat.GetColorModel() == ColorSpace3.Bgr && CanCopyDirectly(sourcePalette, targetPalette, mode, sourceBits, targetBits))
			{
				converter = new RQ();
			}
			else if (mode != ScanMode.CMYK && targetBits <= 8)
			{
				// The palette-size check applies only to targets of 8 bits or less outside CMYK
				// mode. With 4 target bits the limit is 2^4 = 16, so a paletteCount of 17 throws.
				// Passing the check leaves converter null, so the table lookup still runs.
				int maxPaletteCount = (int)Math.Pow(2.0, targetBits);
				if (paletteCount > maxPaletteCount)
				{
					throw new ArgumentOutOfRangeException(nameof(targetFormat), "Number of palette items should be less then or equal to 2^" + targetFormat?.ToString() + ", but actually is " + paletteCount + ".");
				}
			}
		}
		if (converter == null)
		{
			// Reached whenever no special case set a converter, including Bgr sources that passed
			// the palette check.
			converter = FindConverter(sourceFormat, targetFormat);
		}
		if (converter == null)
		{
			throw new NotImplementedException(string.Format("No converter found for source {0} to target {1}.", sourceFormat, targetFormat));
		}
		converter.Configure(width, height, sourceStride, sourcePalette, sourceFormat, region, targetPalette, targetFormat, targetStride, mode, processor, proofing, paletteCount, state, intent);
		return converter;
	}

	/// <summary>
	/// In Black mode, a palette is required on each side of 8 bits or less, and the answer comes
	/// from PalettesMatch. In any other mode the answer is true only when the bits per pixel are
	/// equal and the mode is not CMYK. For example, 24 bits to 24 bits copies directly, but 24 bits
	/// to 32 bits does not.
	/// </summary>
	private static bool CanCopyDirectly(ColorPalette3 sourcePalette, ColorPalette3 targetPalette, ScanMode mode, int sourceBits, int targetBits)
	{
		bool canCopy;
		if (mode == ScanMode.Black)
		{
			if (sourceBits <= 8 && sourcePalette == null)
			{
				throw new ArgumentNullException("srcColorTable", ResourceStrings.GetString(-1405630942));
			}
			if (targetBits <= 8 && targetPalette == null)
			{
				throw new ArgumentNullException("targetColorTable", ResourceStrings.GetString(-1405630866));
			}
			canCopy = PalettesMatch(sourcePalette, targetPalette, sourceBits, targetBits);
		}
		else
		{
			canCopy = sourceBits == targetBits && !(mode == ScanMode.CMYK);
		}
		return canCopy;
	}

	/// <summary>
	/// Requires equal bits per pixel. For depths of 8 bits or less, the palettes must also be the
	/// same object, or each counted source color must map to its own index in the target palette.
	/// Depths above 8 bits need only the equal bit count.
	/// </summary>
	private static bool PalettesMatch(ColorPalette3 sourcePalette, ColorPalette3 targetPalette, int sourceBits, int targetBits)
	{
		bool matches = sourceBits == targetBits;
		if (matches && sourceBits <= 8)
		{
			matches = ReferenceEquals(sourcePalette, targetPalette);
			if (!matches)
			{
				matches = true;
				int index;
				int[] sourceColors = sourcePalette.w0iFd();
				int[] targetColors = targetPalette.w0iFd();
				// Only the first 2^bits entries count, so a 2-bit palette holding 6 colors
				// contributes 4. If the target has fewer counted entries than the source, the
				// palettes cannot match.
				int sourceMax = (int)Math.Pow(2.0, sourceBits);
				int targetMax = (int)Math.Pow(2.0, targetBits);
				int sourceCount = Math.Min(sourceColors.Length, sourceMax);
				int targetCount = Math.Min(targetColors.Length, targetMax);
				if (targetCount < sourceCount)
				{
					matches = false;
				}
				else
				{
					// Here targetCount is at least sourceCount, so count equals sourceCount and
					// every counted source color is checked.
					int count = Math.Min(sourceCount, targetCount);
					ColorIndexMapper mapper = new ColorIndexMapper(targetPalette);
					for (index = 0; index < count; index++)
					{
						int color = sourceColors[index];
						// Stops at the first source color whose mapped index in the target palette
						// differs from its own position.
						if (mapper.w0iFd(color) != index)
						{
							matches = false;
							break;
						}
					}
				}
			}
		}
		return matches;
	}

	/// <summary>
	/// Returns the list under the key, creating and storing an empty one if the key is absent. Only
	/// the Register methods call it, so a lookup never adds an empty list.
	/// </summary>
	private static List<ConverterEntry> GetEntries(ColorSpace3 sourceSpace, ColorSpace3 targetSpace)
	{
		// For example, enum values 2 and 3 would give the key 0x0000000200000003.
		long key = (((long)(int)sourceSpace) << 32) | (int)targetSpace;
		List<ConverterEntry> value;
		if (converters.ContainsKey(key))
		{
			value = converters[key];
		}
		else
		{
			value = new List<ConverterEntry>();
			converters[key] = value;
		}
		return value;
	}

	/// <summary>
	/// Stores the target space in both the key and the entry, so the entry matches every lookup
	/// made under that key.
	/// </summary>
	private static void RegisterColorModel<T>(ColorSpace3 sourceSpace, ColorSpace3 targetSpace) where T : BitPackedCodecBase, new()
	{
		GetEntries(sourceSpace, targetSpace).Add(new ColorModelEntry<T>(targetSpace));
	}

	/// <summary>
	/// Adds an entry that tests only the target's bits per pixel and ignores the source's layout.
	/// </summary>
	private static void RegisterBitDepth<T>(ColorSpace3 sourceSpace, ColorSpace3 targetSpace, int bitsPerPixel) where T : BitPackedCodecBase, new()
	{
		GetEntries(sourceSpace, targetSpace).Add(new BitDepthEntry<T>(bitsPerPixel));
	}

	/// <summary>
	/// Keyed by the target format's color model, so the entry's own model check always agrees with
	/// the key. What it adds is the comparison of target bits per pixel.
	/// </summary>
	private static void RegisterPixelFormat<T>(ColorSpace3 sourceSpace, PixelFormat2 targetFormat) where T : BitPackedCodecBase, new()
	{
		GetEntries(sourceSpace, targetFormat.GetColorModel()).Add(new PixelFormatEntry<T>(targetFormat));
	}

	/// <summary>
	/// Keyed by the target format's color model. The entry adds checks on the target's bits per
	/// pixel, the source's total bits and each source component width.
	/// </summary>
	private static void RegisterChannelLayout<T>(ColorSpace3 sourceSpace, int[] componentBits, PixelFormat2 targetFormat) where T : BitPackedCodecBase, new()
	{
		GetEntries(sourceSpace, targetFormat.GetColorModel()).Add(new ChannelLayoutEntry<T>(targetFormat, componentBits));
	}

	/// <summary>
	/// Builds the same key from the two formats' color models and scans that list in registration
	/// order. It returns a new instance from the first entry that matches, or null when the key is
	/// absent or no entry matches. Each call creates a fresh converter, so no converter is shared
	/// between calls.
	/// </summary>
	private static BitPackedCodecBase FindConverter(PixelFormat2 sourceFormat, PixelFormat2 targetFormat)
	{
		long key = (((long)(int)sourceFormat.GetColorModel()) << 32) | (int)targetFormat.GetColorModel();
		BitPackedCodecBase result = null;
		if (converters.ContainsKey(key))
		{
			foreach (ConverterEntry entry in converters[key])
			{
				if (entry.Matches(sourceFormat, targetFormat))
				{
					result = entry.CreateConverter();
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Matches when the target has the registered format's color model and bits per pixel. The
	/// source's component layout plays no part.
	/// </summary>
	private sealed class PixelFormatEntry<TConverter> : ConverterEntry where TConverter : BitPackedCodecBase, new()
	{
		private readonly PixelFormat2 format;

		public PixelFormatEntry(PixelFormat2 format)
		{
			this.format = format;
		}

		public override bool Matches(PixelFormat2 source, PixelFormat2 target)
		{
			if (target.GetColorModel() == format.GetColorModel())
			{
				return target.GetBitsPerPixel() == format.GetBitsPerPixel();
			}
			return false;
		}

		public override BitPackedCodecBase CreateConverter()
		{
			return new TConverter();
		}
	}

	/// <summary>
	/// Base for table rows. Matches tests a format pair that has already been narrowed by its
	/// color-model key, and CreateConverter returns a new converter of the row's type through its
	/// parameterless constructor.
	/// </summary>
	private abstract class ConverterEntry
	{
		public abstract bool Matches(PixelFormat2 source, PixelFormat2 target);

		public abstract BitPackedCodecBase CreateConverter();
	}

	/// <summary>
	/// Matches on the target's color model alone, so any source layout and target depth under its
	/// key is accepted.
	/// </summary>
	private sealed class ColorModelEntry<TConverter> : ConverterEntry where TConverter : BitPackedCodecBase, new()
	{
		private readonly ColorSpace3 colorModel;

		public ColorModelEntry(ColorSpace3 colorModel)
		{
			this.colorModel = colorModel;
		}

		public override bool Matches(PixelFormat2 source, PixelFormat2 target)
		{
			return target.GetColorModel() == colorModel;
		}

		public override BitPackedCodecBase CreateConverter()
		{
			return new TConverter();
		}
	}

	/// <summary>
	/// Matches on the target's bits per pixel alone. For example, an entry for 8 bits accepts an
	/// 8-bit target and rejects a 24-bit one, whatever the source is.
	/// </summary>
	private sealed class BitDepthEntry<TConverter> : ConverterEntry where TConverter : BitPackedCodecBase, new()
	{
		private readonly int bitsPerPixel;

		public BitDepthEntry(int bitsPerPixel)
		{
			this.bitsPerPixel = bitsPerPixel;
		}

		public override bool Matches(PixelFormat2 source, PixelFormat2 target)
		{
			return target.GetBitsPerPixel() == bitsPerPixel;
		}

		public override BitPackedCodecBase CreateConverter()
		{
			return new TConverter();
		}
	}

	/// <summary>
	/// Matches when the target's color model and bits per pixel equal the stored format's, and the
	/// source's component widths equal the stored array element by element.
	/// </summary>
	private sealed class ChannelLayoutEntry<TConverter> : ConverterEntry where TConverter : BitPackedCodecBase, new()
	{
		private readonly PixelFormat2 format;

		private readonly int[] componentBits;

		/// <summary>
		/// Computed once in the constructor and compared with the source's bits per pixel before
		/// the per-component loop runs. For example, { 5, 6, 5 } gives 16.
		/// </summary>
		private readonly int totalBits;

		public ChannelLayoutEntry(PixelFormat2 format, int[] componentBits)
		{
			this.format = format;
			this.componentBits = componentBits;
			foreach (int bits in componentBits)
			{
				totalBits += bits;
			}
		}

		/// <summary>
		/// Runs the cheap scalar checks before the array check. A { 5, 5, 5, 1 } source tested
		/// against { 5, 6, 5 } passes the totals (16 = 16) but fails on length, 4 against 3.
		/// </summary>
		public override bool Matches(PixelFormat2 source, PixelFormat2 target)
		{
			if (target.GetColorModel() == format.GetColorModel() && target.GetBitsPerPixel() == format.GetBitsPerPixel() && totalBits == source.GetBitsPerPixel())
			{
				return ComponentBitsMatch(source.GetComponentBits());
			}
			return false;
		}

		public override BitPackedCodecBase CreateConverter()
		{
			return new TConverter();
		}

		/// <summary>
		/// Requires the same number of components in the same order. For example, { 8, 8, 8 }
		/// against { 8, 8, 8, 8 } fails on length.
		/// </summary>
		private bool ComponentBitsMatch(int[] bits)
		{
			if (bits.Length != componentBits.Length)
			{
				return false;
			}
			for (int i = 0; i < componentBits.Length; i++)
			{
				if (bits[i] != componentBits[i])
				{
					return false;
				}
			}
			return true;
		}
	}
}
