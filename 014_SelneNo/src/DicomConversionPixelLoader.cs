/*
 * Turns DICOM pixel data into 32-bit ARGB for a downstream loader. DecodePixels hands itself, the
 * image, the region, the sample count and the loader to a call routed through BridgeInvoker. The
 * nested PhotometricPixelLoader sits in front of an inner ARGB loader. Byte buffers may be
 * inverted, are converted to ARGB by a numeric mode, and are then forwarded. Int buffers may be
 * re-rendered through DicomWindowedPixels before they are forwarded.
 */
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dicom;
using System;

internal sealed class DicomConversionPixelLoader : DicomPixelLoader
{
	protected override void DecodePixels(DicomImage im, Rectangle interest, int samplesCount, IPartialArgb32PixelLoader loader)
	{
		(new BridgeInvoker()).cxyk(Resources.OpenResource(), "dk`g<1,CWR", new object[] { this, im, interest, samplesCount, loader });
	}

	private sealed class PhotometricPixelLoader : IPartialArgb32PixelLoader, IPartialRawDataLoader, INormalizer
	{
		private readonly byte[] reds;

		private readonly byte[] greens;

		private readonly byte[] blues;

		private readonly IPartialArgb32PixelLoader innerLoader;

		private readonly DicomImageInfo imageInfo;

		/// <summary>
		/// Selects the byte conversion in ConvertPixels: 0 and 1 mean grayscale windowing, 2 means
		/// palette lookup, and 3 is unsupported.
		/// </summary>
		private readonly int conversionMode;

		public PhotometricPixelLoader(int num, DicomImageInfo imageInfo, IPartialArgb32PixelLoader loader)
		{
			this.reds = imageInfo.Reds;
			this.greens = imageInfo.Greens;
			this.blues = imageInfo.Blues;
			this.innerLoader = loader;
			this.conversionMode = num;
			this.imageInfo = imageInfo;
		}

		private string GetPhotoInterpretation()
		{
			DicomImageInfo dicomImageInfo = this.imageInfo;
			string photoInterpretation = null;
			if (dicomImageInfo != null)
			{
				photoInterpretation = dicomImageInfo.PhotoInterpretation;
			}
			// A missing info object or a missing interpretation becomes an empty string, so the
			// comparison in Process simply fails.
			return photoInterpretation ?? string.Empty;
		}

		public void Process(Rectangle interest, byte[] sourceBuffer, Point destPoint, Point srcPoint)
		{
			if (sourceBuffer == null)
			{
				throw new ImageLoadException(StringDecoder.DecodeString(312670524));
			}
			// The inversion happens in place, so the caller's buffer is changed. For example, 0
			// becomes 255 and 200 becomes 55.
			if (this.GetPhotoInterpretation() == StringDecoder.DecodeString(312610390))
			{
				for (int i = 0; i < (int)sourceBuffer.Length; i++)
				{
					sourceBuffer[i] = (byte)(255 - sourceBuffer[i]);
				}
			}
			int[] pixels = this.ConvertPixels(interest.Width, interest.Height, sourceBuffer);
			// The destPoint and srcPoint arguments are not used. The inner loader always receives
			// the region's top-left corner and its right-bottom corner.
			this.innerLoader.Process(interest, pixels, interest.Location, new Point(interest.Right, interest.Bottom));
		}

		public void Process(Rectangle interest, byte[] buffer, Point destPoint, Point srcPoint, LoadOptions options)
		{
			this.Process(interest, buffer, destPoint, srcPoint);
		}

		public void Process(Rectangle interest, int[] pixelsArgb, Point destPoint, Point srcPoint)
		{
			if (this.imageInfo.PhotoInterpretation == StringDecoder.DecodeString(312610390) || this.imageInfo.PhotoInterpretation == StringDecoder.DecodeString(312610404))
			{
				DicomWindowedPixels windowedPixels = new DicomWindowedPixels(this.imageInfo, pixelsArgb, false);
				pixelsArgb = windowedPixels.RenderPixels();
			}
			this.innerLoader.Process(interest, pixelsArgb, interest.Location, new Point(interest.Right, interest.Bottom));
		}

		public long Normalize(long count)
		{
			// Reports 4 bytes per pixel for the ARGB array, plus whatever the inner loader
			// reports. For example, count 100 gives 400 plus the inner amount.
			long size = count * 4L;
			INormalizer length = this.innerLoader as INormalizer;
			if (length != null)
			{
				size += length.Normalize(count);
			}
			return size;
		}

		private int[] ConvertGrayscale(byte[] buf)
		{
			return (new DicomWindowedPixels(this.imageInfo, buf, false)).RenderPixels();
		}

		private int[] ConvertPalette(int width, int height, byte[] buf)
		{
			int[] pixels = new int[height * width];
			for (int i = 0; i < (int)buf.Length; i++)
			{
				// Each index byte picks one entry from each colour table, and alpha is forced to
				// 255. For example, an index whose entries are red 255, green 0 and blue 128 gives
				// 0xFFFF0080.
				pixels[i] = (((255 << 24) | (this.reds[buf[i]] << 16)) | (this.greens[buf[i]] << 8)) | this.blues[buf[i]];
			}
			return pixels;
		}

		private int[] ConvertPixels(int width, int height, byte[] buf)
		{
			int[] pixels = null;
			// A mode outside 0..3 leaves pixels null.
			switch (this.conversionMode)
			{
				case 0:
				case 1:
				{
					pixels = this.ConvertGrayscale(buf);
					break;
				}
				case 2:
				{
					pixels = this.ConvertPalette(width, height, buf);
					break;
				}
				case 3:
				{
					throw new NotSupportedException(StringDecoder.DecodeString(312670416));
				}
			}
			return pixels;
		}
	}
}
