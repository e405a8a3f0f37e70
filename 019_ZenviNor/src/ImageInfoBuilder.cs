/*
 * Builds a metadata entry list for a raster image: its format, its page count and, for TIFF images
 * whose active frame has a directory, a scan-state entry describing that frame's sample layout.
 * Page counting for TIFF leaves out reduced-resolution subfiles through FilterVisiblePages, which
 * callers can also use on its own.
 */
using System;
using ZenviNor.FileFormats.Tiff.Enums;

internal static class ImageInfoBuilder
{
	public static EntryList BuildMetadata(CadRasterImage2 image)
	{
		EntryList entries = new EntryList();
		entries.GetEntries().Add(new KeyedPayload(InterfaceIds.First, ToImageFormat(image.GetFormat())));
		entries.GetEntries().Add(new KeyedPayload(InterfaceIds.Second, GetPageCount(image)));
		if (image is TiffImage tiffImage)
		{
			if (tiffImage.ActiveFrame()?.GetDirectory() != null)
			{
				TiffImageOptions options = tiffImage.ActiveFrame().GetDirectory();
				bool isSeparated;
				// The enabled flag is set only for separated photometrics with exactly four
				// samples of equal depth, 8 or 16 bits, and no, LZW, JPEG or PackBits compression.
				// For example, 8,8,8,8 with LZW qualifies, while 8,8,8,16 does not.
				if (options.GetPhotometric() == TiffPhotometrics.Separated && options.GetBitsPerSample() != null && options.GetBitsPerSample().Length == 4 && options.GetBitsPerSample()[1] == options.GetBitsPerSample()[0] && options.GetBitsPerSample()[2] == options.GetBitsPerSample()[0] && options.GetBitsPerSample()[3] == options.GetBitsPerSample()[0] && (options.GetBitsPerSample()[0] == 8 || options.GetBitsPerSample()[0] == 16) && (options.GetCompression() == TiffCompressions.None || options.GetCompression() == TiffCompressions.Lzw || options.GetCompression() == TiffCompressions.Jpeg || options.GetCompression() == TiffCompressions.Packbits))
				{
					isSeparated = true;
				}
				else
				{
					isSeparated = false;
				}
				bool enabled = isSeparated;
				// Counts as visible when there are no extra samples or when the first extra-sample
				// value is 1.
				bool visible = options.GetExtraSamples() == null || options.GetExtraSamples().Length == 0 || options.GetExtraSamples()[0] == 1;
				ScanState state = new ScanState();
				state.SetEnabled(enabled);
				state.SetVisible(visible);
				state.SetIndex((ushort)options.GetPhotometric());
				// A directory without a bits-per-sample array leaves the width unset.
				if (options.GetBitsPerSample() != null)
				{
					state.SetWidth(options.GetBitsPerSample()[0]);
				}
				state.SetLimit(options.GetSamplesPerPixel());
				entries.GetEntries().Add(new KeyedPayload(InterfaceIds.Fourth, state));
			}
		}
		return entries;
	}

	public static TiffRasterImage[] FilterVisiblePages(TiffRasterImage[] pages)
	{
		TiffRasterImage[] array = pages;
		// Frames without a directory are kept, and frames whose subfile type has the reduced-image
		// bit set are dropped.
		return Array.FindAll(array, (TiffRasterImage i) => i.GetDirectory() == null || (i.GetDirectory().GetSubFileType() & TiffNewSubFileTypes.FileTypeReducedImage) == 0);
	}

	private static ImageFormat3 ToImageFormat(ImageFormat5 format)
	{
		// Flags are tested in the order Bmp, Png, Jpeg, Gif, Tiff, and the first one fully present
		// wins; if none matches, the result is Unsupported.
		if ((format & ImageFormat5.Bmp) == ImageFormat5.Bmp)
		{
			return ImageFormat3.Bmp;
		}
		if ((format & ImageFormat5.Png) == ImageFormat5.Png)
		{
			return ImageFormat3.Png;
		}
		if ((format & ImageFormat5.Jpeg) == ImageFormat5.Jpeg)
		{
			return ImageFormat3.Jpeg;
		}
		if ((format & ImageFormat5.Gif) == ImageFormat5.Gif)
		{
			return ImageFormat3.Gif;
		}
		if ((format & ImageFormat5.Tiff) == ImageFormat5.Tiff)
		{
			return ImageFormat3.Tiff;
		}
		return ImageFormat3.Unsupported;
	}

	private static int GetPageCount(CadRasterImage2 image)
	{
		if (image is GifImage2 gifImage)
		{
			// A GIF counts only those blocks in its block array that are GifImage instances.
			return Array.FindAll(gifImage.GetBlockArray(), (IStreamWriter i) => i is GifImage).Length;
		}
		if (image is TiffImage tiffImage)
		{
			return FilterVisiblePages(tiffImage.GetFrames()).Length;
		}
		// Any other image counts as one page.
		return 1;
	}
}
