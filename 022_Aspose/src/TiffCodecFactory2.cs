/*
 * Chooses the TIFF frame writer for a save, rejecting null options: TiffRasterLoader by default,
 * replaced only for Baseline files by an encoding-specific writer picked via TiffImageClassifier.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

internal static class TiffCodecFactory2
{
	public static TiffFrameWriter2 CreateCodec(TiffOptions options, RasterImage image, Rectangle srcRect)
	{
		if (options == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109697990));
		}
		TiffFrameWriter2 result = new TiffRasterLoader(image, options, srcRect);
		if (options.FileStandard == TiffFileStandards.Baseline)
		{
			// Unlisted encodings keep the default; e.g. Baseline with Lzw yields
			// TiffBitsPerSampleBlock, while a non-Baseline file gets TiffRasterLoader whatever its
			// encoding.
			switch (TiffImageClassifier.ResolveImageKind(options))
			{
			case TiffEncoding.ModifiedHuffman:
				result = new TiffExporter(image, options, srcRect);
				break;
			case TiffEncoding.Lzw:
				result = new TiffBitsPerSampleBlock(image, options, srcRect);
				break;
			case TiffEncoding.PackBits:
				result = new TiffTagFilter(image, options, srcRect);
				break;
			case TiffEncoding.Ccitt:
				result = new TiffRgbExporter(image, options, srcRect);
				break;
			}
		}
		return result;
	}
}
