using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>
/// Writes bitmaps to a stream as TIFF through the System.Drawing encoder. SaveFirstFrame must run
/// first: it stores the compression, the image and the encoder parameters that AppendFrame and
/// CommitFrames reuse. With multiple frames requested, Param[0] holds the save flag, which
/// AppendFrame switches to FrameDimensionPage per added page and CommitFrames to Flush. Bitmaps the
/// compression cannot take are thresholded into copies, and only those copies are disposed here.
/// </summary>
internal sealed class TiffSaver : IDisposable
{
	private bool disposed;
	private static readonly Hashtable compressionMap = new Hashtable();
	private ImageCompression compression;
	private Image image;
	private EncoderParameters encoderParameters;
	private bool ownsImage;
	public TiffSaver()
	{
	}

	static TiffSaver()
	{
		compressionMap.Add(ImageCompression.None, EncoderValue.CompressionNone);
		compressionMap.Add(ImageCompression.Rle, EncoderValue.CompressionRle);
		compressionMap.Add(ImageCompression.Lzw, EncoderValue.CompressionLZW);
		compressionMap.Add(ImageCompression.Ccitt3, EncoderValue.CompressionCCITT3);
		compressionMap.Add(ImageCompression.Ccitt4, EncoderValue.CompressionCCITT4);
	}

	public void Dispose()
	{
		this.ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Runs once, guarded by disposed. The image is disposed only when it is a copy made by
	/// PrepareBitmap, so a caller's bitmap stays usable.
	/// </summary>
	protected void ReleaseResources(bool a)
	{
		if (this.disposed)
		{
			return;
		}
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
		this.disposed = true;
	}

	public void SaveFirstFrame(Bitmap a, Stream b, ImageCompression c, bool g)
	{
		this.compression = c;
		this.image = TiffSaver.PrepareBitmap(a, c);
		this.ownsImage = !object.ReferenceEquals(this.image, a);
		ImageCodecInfo l = CodecLocator.apcw(System.Drawing.Imaging.ImageFormat.Tiff);
		this.encoderParameters = TiffSaver.CreateEncoderParameters(c, g);
		this.image.Save(b, l, this.encoderParameters);
	}

	public void AppendFrame(ImageWrapper a)
	{
		Bitmap source = a.GetBitmap();
		Bitmap bitmap = TiffSaver.PrepareBitmap(source, this.compression);
		// Param[0] is replaced and the old parameter disposed; the compression parameter in
		// Param[1] stays for the new page.
		EncoderParameter previous = this.encoderParameters.Param[0];
		this.encoderParameters.Param[0] = new EncoderParameter(previous.Encoder, (long)EncoderValue.FrameDimensionPage);
		previous.Dispose();
		this.image.SaveAdd(bitmap, this.encoderParameters);
		// Only a thresholded copy is disposed; the bitmap from the wrapper is left to its owner.
		if (!object.ReferenceEquals(bitmap, source))
		{
			bitmap.Dispose();
		}
	}

	public void CommitFrames()
	{
		EncoderParameter previous = this.encoderParameters.Param[0];
		this.encoderParameters.Param[0] = new 
			EncoderParameter(previous.Encoder, (long)EncoderValue.Flush);
		previous.Dispose();
		this.image.SaveAdd(this.encoderParameters);
	}

	private static Bitmap PrepareBitmap(Bitmap a, ImageCompression b)
	{
		// For RLE, CCITT3 and CCITT4, a bitmap that is not 1 bpp indexed is thresholded into a new
		// bitmap; other compressions use the bitmap as given.
		if ((b == ImageCompression.Rle || b == ImageCompression.Ccitt3 || b == ImageCompression.Ccitt4)
			&& a.PixelFormat != PixelFormat.Format1bppIndexed)
		{
			a = new BitmapThresholder().Threshold(a);
		}
		return a;
	}

	private static EncoderParameters CreateEncoderParameters(ImageCompression a, bool b)
	{
		EncoderParameter val = new 
			EncoderParameter(Encoder.Compression, (long)TiffSaver.GetEncoderValue(a));
		if (b)
		{
			EncoderParameters val2 = new EncoderParameters(2);
			val2.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
			val2.Param[1] = val;
			return val2;
		}
		EncoderParameters val3 = new EncoderParameters();
		val3.Param[0] = val;
		return val3;
	}

	private static EncoderValue GetEncoderValue(ImageCompression a)
	{
		// Unboxes the mapped EncoderValue; a compression missing from the table yields null, and
		// the unboxing cast then throws.
		return (EncoderValue)compressionMap[a];
	}

}
