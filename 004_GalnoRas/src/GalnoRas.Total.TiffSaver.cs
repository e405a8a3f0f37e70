/*
 * Writes one or more bitmaps into a TIFF stream through the GDI+ encoder. Calls must come in
 * order. SaveTiff stores the compression and binarization settings, the first prepared image and
 * the encoder parameters; AddPage then appends each further frame with those settings, and
 * CompleteSave finishes the file. Dispose releases the image only when this class created it.
 * CCITT compression needs black-and-white input, so those modes binarize each bitmap first.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

[Metadata("Manual porting by design.")]
internal sealed class TiffSaver : IDisposable
{
	public void Dispose()
	{
		// The first image is disposed only when PrepareBitmap made a new bitmap; the caller's
		// bitmap is left alone.
		if (this.ownsImage && this.image != null)
		{
			this.image.Dispose();
			this.image = null;
		}
		if (this.encoderParameters != null)
		{
			this.encoderParameters.Dispose();
			this.encoderParameters = null;
		}
	}

	public void SaveTiff(BitmapCanvas bitmap, Stream stream, CompressionType2 compression, BinarizationMethod binarizationMethod, byte threshold, bool storeInSingleFile)
	{
		Bitmap bitmap2 = bitmap.GetBitmap();
		this.compression = compression;
		this.binarizationMethod = binarizationMethod;
		this.threshold = threshold;
		this.image = TiffSaver.PrepareBitmap(bitmap2, compression, binarizationMethod, threshold);
		// PrepareBitmap returns its input unchanged for non-CCITT compression, so the reference
		// comparison shows whether a new bitmap was made.
		this.ownsImage = !object.ReferenceEquals(this.image, bitmap2);
		ImageCodecInfo encoder = ImageCodecLookup.FindEncoder(ImageFormat.Tiff);
		this.encoderParameters = TiffSaver.CreateEncoderParameters(compression, storeInSingleFile);
		this.image.Save(stream, encoder, this.encoderParameters);
	}

	public void AddPage(BitmapCanvas bitmap)
	{
		Bitmap source = bitmap.GetBitmap();
		Bitmap value = TiffSaver.PrepareBitmap(source, this.compression, this.binarizationMethod, this.threshold);
		// The first encoder parameter keeps its Encoder but gets a new value before each append.
		// The replaced parameter is disposed, since the collection no longer refers to it.
		EncoderParameter previous = this.encoderParameters.Param[0];
		this.encoderParameters.Param[0] = new EncoderParameter(previous.Encoder, 23L);
		previous.Dispose();
		this.image.SaveAdd(value, this.encoderParameters);
		// A binarized copy has been encoded by SaveAdd and can be disposed at once, while an
		// unchanged caller bitmap is kept.
		if (!object.ReferenceEquals(value, source))
		{
			value.Dispose();
		}
	}

	public void CompleteSave()
	{
		EncoderParameter previous = this.encoderParameters.Param[0];
		this.encoderParameters.Param[0] = new EncoderParameter(previous.Encoder, 20L);
		previous.Dispose();
		// This SaveAdd overload takes no image and only passes the final parameter value to the
		// encoder.
		this.image.SaveAdd(this.encoderParameters);
	}

	private static Bitmap PrepareBitmap(Bitmap bitmap, CompressionType2 compression, BinarizationMethod binarizationMethod, byte threshold)
	{
		if (compression == CompressionType2.Ccitt3 || compression == CompressionType2.Ccitt4)
		{
			bitmap = TiffSaver.Binarize(binarizationMethod, bitmap, threshold);
		}
		return bitmap;
	}

	private static Bitmap Binarize(BinarizationMethod method, Bitmap bitmap, byte threshold)
	{
		switch (method)
		{
		case BinarizationMethod.Fax:
			// On Windows Vista or later, or for input already at 1 bit per pixel, the bitmap goes
			// to the encoder unchanged.
			if (!PlatformUtils.IsWindowsVistaOrLater() && bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
			{
				bitmap = new ImageBinarizer().ToBinaryBitmap(bitmap);
			}
			break;
		case BinarizationMethod.Bradley:
			bitmap = TiffSaver.ApplyBradleyThreshold(bitmap, threshold);
			break;
		default:
			// Any other method is rejected, but only when CCITT compression triggered
			// binarization; other compressions never reach this switch.
			throw new ArgumentOutOfRangeException("binarizationMethod");
		}
		return bitmap;
	}

	private static Bitmap ApplyBradleyThreshold(Bitmap bitmap, byte threshold)
	{
		Bitmap rgb = TiffSaver.EnsureRgb(bitmap);
		Bitmap gray = GrayscaleConverter.CreateDefault().ToGrayscale(rgb);
		BradleyThresholdBinarizationProcessor bradleyThresholdBinarizationProcessor = new BradleyThresholdBinarizationProcessor();
		bradleyThresholdBinarizationProcessor.SetThreshold(threshold);
		Bitmap result = bradleyThresholdBinarizationProcessor.Binarize(gray);
		// Intermediate bitmaps are disposed unless they are the input or the result, because the
		// input belongs to the caller and the result is returned. For 24-bit RGB input, rgb is the
		// input itself, so only gray can be freed.
		if (!object.ReferenceEquals(gray, bitmap) && !object.ReferenceEquals(gray, result))
		{
			gray.Dispose();
		}
		if (!object.ReferenceEquals(rgb, bitmap) && !object.ReferenceEquals(rgb, gray) && !object.ReferenceEquals(rgb, result))
		{
			rgb.Dispose();
		}
		return result;
	}

	private static Bitmap EnsureRgb(Bitmap bitmap)
	{
		// These three formats are used as they are. Any other format, such as 8-bit indexed, is
		// copied onto a new 32-bit ARGB bitmap of the same size and resolution.
		if (bitmap.PixelFormat == PixelFormat.Format24bppRgb || bitmap.PixelFormat == PixelFormat.Format32bppArgb || bitmap.PixelFormat == PixelFormat.Format32bppRgb)
		{
			return bitmap;
		}
		Bitmap value = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
		value.SetResolution(bitmap.HorizontalResolution, bitmap.VerticalResolution);
		using (Graphics graphics = ImageDownscaler.CreateGraphics(value))
		{
			graphics.DrawImageUnscaled(bitmap, 0, 0);
		}
		return value;
	}

	private static EncoderParameters CreateEncoderParameters(CompressionType2 compression, bool storeInSingleFile)
	{
		EncoderParameter encoderParameter = new EncoderParameter(Encoder.Compression, (long)((int)TiffSaver.ToEncoderValue(compression)));
		if (storeInSingleFile)
		{
			// Single-file output puts the save flag first so that AddPage and CompleteSave can
			// replace Param[0]. Otherwise the one slot holds only the compression.
			EncoderParameters encoderParameters = new EncoderParameters(2);
			encoderParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, 18L);
			encoderParameters.Param[1] = encoderParameter;
			return encoderParameters;
		}
		EncoderParameters encoderParameters2 = new EncoderParameters();
		encoderParameters2.Param[0] = encoderParameter;
		return encoderParameters2;
	}

	private static EncoderValue ToEncoderValue(CompressionType2 compression)
	{
		switch (compression)
		{
		case CompressionType2.None:
			return EncoderValue.CompressionNone;
		case CompressionType2.Rle:
			return EncoderValue.CompressionRle;
		case CompressionType2.Lzw:
			return EncoderValue.CompressionLZW;
		case CompressionType2.Ccitt3:
			return EncoderValue.CompressionCCITT3;
		case CompressionType2.Ccitt4:
			return EncoderValue.CompressionCCITT4;
		default:
			// Unknown compression values are rejected rather than mapped to a default.
			throw new ArgumentOutOfRangeException("compression");
		}
	}

	private CompressionType2 compression;

	private BinarizationMethod binarizationMethod;

	private byte threshold;

	private Image image;

	private EncoderParameters encoderParameters;

	private bool ownsImage;
}
