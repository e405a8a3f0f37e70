/*
 * Saves images through the installed GDI+ encoders, either as JPEG at a given quality or as TIFF
 * with a chosen compression. A multi-page TIFF is written by calling SaveTiff with multiFrame
 * true, then AppendFrame once for each further page, then FinishAppend once; all three share the
 * MultiFrameState that SaveTiff returns. For Rle and the CCITT compressions, any image that is not
 * already 1bpp indexed is first passed through ImageConverter.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

internal static class ImageSaver
{
	/// <summary>
	/// Maps each TiffCompression to its GDI+ EncoderValue; a value missing here makes the cast in
	/// GetEncoderValue fail.
	/// </summary>
	private static readonly Hashtable compressionValues;
	static ImageSaver()
	{
		compressionValues = new Hashtable();
		compressionValues.Add(TiffCompression.None, EncoderValue.CompressionNone);
		compressionValues.Add(TiffCompression.Rle, EncoderValue.CompressionRle);
		compressionValues.Add(TiffCompression.Lzw, EncoderValue.CompressionLZW);
		compressionValues.Add(TiffCompression.Ccitt3, EncoderValue.CompressionCCITT3);
		compressionValues.Add(TiffCompression.Ccitt4, EncoderValue.CompressionCCITT4);
	}
	public static void SaveJpeg(Image image, Stream stream, int quality)
	{
		ImageCodecInfo codec = GetEncoder(ImageFormat.Jpeg);
		// The parameterless EncoderParameters has exactly one slot, which is filled here with the
		// quality.
		EncoderParameters parameters = new EncoderParameters();
		parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
		try
		{
			image.Save(stream, codec, parameters);
		}
		catch (ExternalException)
		{
			// When GDI+ refuses to save this image, the stream is rewound and a fresh Bitmap copy
			// is saved instead, so the stream must be seekable.
			stream.Position = 0L;
			using (Bitmap copy = new Bitmap(image))
			{
				copy.Save(stream, codec, parameters);
			}
		}
	}
	public static MultiFrameState SaveTiff(Image image, Stream stream, TiffCompression compression, bool multiFrame)
	{
		if (RequiresBilevel(compression) && image.PixelFormat != PixelFormat.Format1bppIndexed)
		{
			image = new ImageConverter().lfj((Bitmap)image);
		}
		EncoderParameters parameters = CreateParameters(compression, multiFrame);
		ImageCodecInfo codec = GetEncoder(ImageFormat.Tiff);
		image.Save(stream, codec, parameters);
		MultiFrameState state = default(MultiFrameState);
		state.d(image);
		state.d(compression);
		state.d(parameters);
		return state;
	}
	public static void AppendFrame(Image image, MultiFrameState state)
	{
		Image source = image;
		if (RequiresBilevel(state.Empty()) && image.PixelFormat != PixelFormat.Format1bppIndexed)
		{
			image = new ImageConverter().lfj((Bitmap)image);
		}
		// Param[0] holds the SaveFlag only when SaveTiff ran with multiFrame true; here its value
		// becomes FrameDimensionPage so that SaveAdd adds a page.
		state.GetLocation().Param[0] = new EncoderParameter(state.GetLocation().Param[0].Encoder, (long)EncoderValue.FrameDimensionPage);
		state.d().SaveAdd(image, state.GetLocation());
		if (!object.ReferenceEquals(image, source))
		{
			image.Dispose();
		}
	}
	public static void FinishAppend(MultiFrameState state)
	{
		// The Flush value ends the multi-page file, so this call belongs after the last
		// AppendFrame.
		state.GetLocation().Param[0] = new EncoderParameter(state.GetLocation().Param[0].Encoder, (long)EncoderValue.Flush);
		state.d().SaveAdd(state.GetLocation());
	}
	private static EncoderParameters CreateParameters(TiffCompression compression, bool multiFrame)
	{
		EncoderParameter compressionParameter = new EncoderParameter(Encoder.Compression, (long)GetEncoderValue(compression));
		if (multiFrame)
		{
			// SaveFlag sits in slot 0 because AppendFrame and FinishAppend overwrite that slot.
			EncoderParameters parameters = new EncoderParameters(2);
			parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
			parameters.Param[1] = compressionParameter;
			return parameters;
		}
		EncoderParameters single = new EncoderParameters();
		single.Param[0] = compressionParameter;
		return single;
	}
	private static EncoderValue GetEncoderValue(TiffCompression compression)
	{
		return (EncoderValue)compressionValues[compression];
	}
	private static ImageCodecInfo GetEncoder(ImageFormat format)
	{
		// Encoders are matched by FormatID; when none matches, an ArgumentException naming the
		// format is thrown.
		ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
		for (int i = 0; i < encoders.Length; i++)
		{
			if (encoders[i].FormatID == format.Guid)
			{
				return encoders[i];
			}
		}
		string prefix = ResourceCache.Lookup(596708433);
		string formatName;
		if (format == null)
		{
			formatName = null;
		}
		else
		{
			formatName = format.ToString();
		}
		throw new ArgumentException(prefix + formatName + ResourceCache.Lookup(596694476));
	}
	private static bool RequiresBilevel(TiffCompression compression)
	{
		return compression == TiffCompression.Rle
			|| compression == TiffCompression.Ccitt3
			|| compression == TiffCompression.Ccitt4;
	}
}
