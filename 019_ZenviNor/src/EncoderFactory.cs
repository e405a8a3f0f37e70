/*
 * Maps an output image format to a freshly built encoder options object, reading optional integer
 * settings from a chunk collection. BMP is fixed to uncompressed RGB at 32 bits per pixel. JPEG
 * takes its quality and PNG its compression level from the entry whose Guid matches the matching
 * key. GIF and TIFF use fixed settings, and any other format throws ArgumentException.
 */
using System;
using ZenviNor.FileFormats.Bmp;
using ZenviNor.FileFormats.Png;
using ZenviNor.FileFormats.Tiff.Enums;

internal static class EncoderFactory
{
	private static readonly Guid jpegQualityKey;

	private static readonly Guid pngCompressionKey;

	public static ImageBase CreateEncoder(ImageFormat3 format, ChunkCollection2 chunks)
	{
		switch (format)
		{
		case ImageFormat3.Bmp:
		{
			BitmapSaveOptions bitmapOptions = new BitmapSaveOptions();
			bitmapOptions.SetCompression(BitmapCompression.Rgb);
			bitmapOptions.SetBitsPerPixel(32);
			return bitmapOptions;
		}
		case ImageFormat3.Jpeg:
		{
			GuidIntPair qualityEntry = FindEntry(jpegQualityKey, chunks);
			JpegSettings jpegSettings = new JpegSettings();
			// With no matching entry, the JPEG settings keep whatever quality their constructor
			// sets.
			if (qualityEntry != null)
			{
				jpegSettings.SetQuality(qualityEntry.GetNumber());
			}
			return jpegSettings;
		}
		case ImageFormat3.Png:
		{
			GuidIntPair compressionEntry = FindEntry(pngCompressionKey, chunks);
			PngOptions pngOptions = new PngOptions();
			// PNG output is always truecolor with alpha, whether or not a compression level is
			// found.
			pngOptions.SetColorType(PngColorType.TruecolorWithAlpha);
			if (compressionEntry != null)
			{
				pngOptions.SetCompressionLevel(compressionEntry.GetNumber());
			}
			return pngOptions;
		}
		case ImageFormat3.Gif:
			return new RenderSettings8();
		case ImageFormat3.Tiff:
			return new TiffImageOptions(TiffExpectedFormat.TiffLzwRgba);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923565219));
		}
	}

	/// <summary>
	/// Returns the first entry whose Guid equals id, or null when chunks, its list or any match is
	/// absent; null items in the list are skipped rather than dereferenced.
	/// </summary>
	private static GuidIntPair FindEntry(Guid id, ChunkCollection2 chunks)
	{
		if (chunks == null)
		{
			return null;
		}
		if (chunks.GetChunks() == null)
		{
			return null;
		}
		return chunks.GetChunks().Find((GuidIntPair entry) => entry != null && entry.GetGuid() == id);
	}
}
