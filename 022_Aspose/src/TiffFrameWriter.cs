/*
 * Writes Bitmaps to a TIFF stream through the System.Drawing TIFF encoder, using a table that maps
 * five FrameCompression values to EncoderValue. SaveTiff must be called first, because it stores
 * the compression, the prepared first image and the encoder parameters that AddFrame and
 * FlushFrame reuse. In multi-page mode, later pages go through AddFrame and FlushFrame ends the
 * sequence; each swaps the value of the first encoder parameter before calling SaveAdd. For RLE
 * and CCITT compression, bitmaps are converted to 1 bpp, and Dispose frees the stored image only
 * when that conversion created it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

internal sealed class TiffFrameWriter : IDisposable
{
	private bool disposed;

	private static readonly Hashtable encoderValues;

	private FrameCompression compression;

	private Image image;

	private EncoderParameters encoderParameters;

	/// <summary>
	/// True when image was made by PrepareBitmap rather than passed in, so that Dispose does not
	/// free the caller's bitmap.
	/// </summary>
	private bool ownsImage;

	static TiffFrameWriter()
	{
		encoderValues = new Hashtable();
		encoderValues.Add(FrameCompression.None, EncoderValue.CompressionNone);
		encoderValues.Add(FrameCompression.Rle, EncoderValue.CompressionRle);
		encoderValues.Add(FrameCompression.Lzw, EncoderValue.CompressionLZW);
		encoderValues.Add(FrameCompression.Ccitt3, EncoderValue.CompressionCCITT3);
		encoderValues.Add(FrameCompression.Ccitt4, EncoderValue.CompressionCCITT4);
	}

	public void Dispose()
	{
		DisposeResources(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected void DisposeResources(bool disposing)
	{
		if (disposed)
		{
			return;
		}
		if (ownsImage && image != null)
		{
			image.Dispose();
			image = null;
		}
		if (encoderParameters != null)
		{
			encoderParameters.Dispose();
			encoderParameters = null;
		}
		disposed = true;
	}

	/// <param name="bitmap">image to be written</param>
	/// <param name="stream">the output stream</param>
	public void SaveTiff(Bitmap bitmap, Stream stream, FrameCompression compression, bool multiPageMode)
	{
		this.compression = compression;
		image = PrepareBitmap(bitmap, compression);
		ownsImage = (object)image != bitmap;
		ImageCodecInfo encoderInfo = EncoderLookup.GetEncoderInfo(ImageFormat.Tiff);
		encoderParameters = CreateEncoderParameters(compression, multiPageMode);
		image.Save(stream, encoderInfo, encoderParameters);
	}

	/// <summary>
	/// Adds the frame.
	/// </summary>
	/// <param name="frame">The frame.</param>
	public void AddFrame(BitMatrix frame)
	{
		Bitmap source = frame.GetBitmap();
		Bitmap bitmap = PrepareBitmap(source, compression);
		// Reuses the Encoder of the first parameter, which is SaveFlag when SaveTiff ran in
		// multi-page mode, and disposes the parameter it replaces.
		EncoderParameter previous = encoderParameters.Param[0];
		encoderParameters.Param[0] = new EncoderParameter(previous.Encoder, (long)EncoderValue.FrameDimensionPage);
		previous.Dispose();
		image.SaveAdd(bitmap, encoderParameters);
		if ((object)bitmap != source)
		{
			// Only a bitmap made by PrepareBitmap is disposed here; the frame's own bitmap is left
			// alone.
			bitmap.Dispose();
		}
	}

	public void FlushFrame()
	{
		EncoderParameter previous = encoderParameters.Param[0];
		encoderParameters.Param[0] = new EncoderParameter(previous.Encoder, (long)EncoderValue.Flush);
		previous.Dispose();
		image.SaveAdd(encoderParameters);
	}

	/// <summary>
	/// Prepares the image.
	/// </summary>
	/// <param name="bitmap">The bitmap.</param>
	/// <param name="compression">The compression.</param>
	/// <returns></returns>
	private static Bitmap PrepareBitmap(Bitmap bitmap, FrameCompression compression)
	{
		switch (compression)
		{
		case FrameCompression.Rle:
		case FrameCompression.Ccitt3:
		case FrameCompression.Ccitt4:
			// For these three compressions, a bitmap that is not already 1 bpp indexed is replaced
			// by a binarized one; other compressions keep the input bitmap.
			if (bitmap.PixelFormat != PixelFormat.Format1bppIndexed)
			{
				bitmap = new BitmapBinarizer().Binarize(bitmap);
			}
			break;
		}
		return bitmap;
	}

	private static EncoderParameters CreateEncoderParameters(FrameCompression compression, bool multiPageMode)
	{
		EncoderParameter encoderParameter = new EncoderParameter(Encoder.Compression, (long)GetEncoderValue(compression));
		EncoderParameters encoderParameters;
		if (multiPageMode)
		{
			// The SaveFlag parameter sits at index 0 because AddFrame and FlushFrame overwrite
			// that slot.
			encoderParameters = new EncoderParameters(2);
			encoderParameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
			encoderParameters.Param[1] = encoderParameter;
		}
		else
		{
			// The parameterless constructor holds one slot, which is filled with the compression.
			encoderParameters = new EncoderParameters();
			encoderParameters.Param[0] = encoderParameter;
		}
		return encoderParameters;
	}

	private static EncoderValue GetEncoderValue(FrameCompression compression)
	{
		// A compression missing from the table yields null, and the unboxing cast then throws.
		return (EncoderValue)encoderValues[compression];
	}
}
