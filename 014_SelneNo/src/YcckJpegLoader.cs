/*
 * Loads JPEG pixels as four-component YCCK. Each input RGB pixel goes through the ICC colour
 * pipeline to CMYK. Cyan, magenta and yellow are then inverted into RGB and converted to YCbCr
 * with the JFIF coefficients, and all four output components are inverted before they are stored.
 * Both ConvertRow overloads use the same arithmetic and differ only in how input pixels are
 * packed.
 */
using System.IO;
using SelneNo;

internal sealed class YcckJpegLoader : JpegPixelLoader
{
	/// <summary>
	/// Loads the source profile and then the target profile into the pipeline, each paired with an
	/// embedded profile passed as its fallback.
	/// </summary>
	public YcckJpegLoader(IPartialRawDataLoader rawDataLoader, Stream sourceProfileStream, Stream targetProfileStream)
	{
		this.InnerLoader = rawDataLoader;
		this.PixelFormat = PixelDataFormat.Ycck;
		this.colorTransform = new ColorTransformPipeline();
		IccProfile sourceProfile = new IccProfile(sourceProfileStream);
		this.colorTransform.LoadWithFallback(sourceProfile, new IccProfile(EmbeddedResources3.OpenOutputProfileSource().Stream));
		IccProfile targetProfile = new IccProfile(targetProfileStream);
		this.colorTransform.LoadWithFallback(targetProfile, new IccProfile(EmbeddedResources3.OpenInputProfileSource().Stream));
	}

	/// <summary>
	/// Four bytes are written per pixel: Y, Cb, Cr and K.
	/// </summary>
	protected override byte GetComponentCount()
	{
		return 4;
	}

	/// <summary>
	/// Source rows pack 3 bytes per pixel, and a length not divisible by 3 throws
	/// ProcessingException4. The destination needs source.Length / 3 * 4 bytes.
	/// </summary>
	protected override void ConvertRow(byte[] source, byte[] destination)
	{
		int offset = 0;
		if (source.Length % 3 != 0)
		{
			throw new ProcessingException4();
		}
		float[] rgb = new float[3];
		float[] cmyk = new float[4];
		for (int i = 0; i < source.Length; i += 3)
		{
			rgb[0] = (float)source[i] / 255f;
			rgb[1] = (float)source[i + 1] / 255f;
			rgb[2] = (float)source[i + 2] / 255f;
			this.colorTransform.Transform(rgb, cmyk);
			double cyan = (double)(cmyk[0] * 255f);
			double magenta = (double)(cmyk[1] * 255f);
			double yellow = (double)(cmyk[2] * 255f);
			double black = (double)(cmyk[3] * 255f);
			// Clamped CMY turns back into RGB as 255 minus each ink, so CMYK (0,0,0,0) gives RGB
			// 255,255,255.
			double red = 255.0 - GeometryMath.Clamp(cyan, 0.0, 255.0);
			double green = 255.0 - GeometryMath.Clamp(magenta, 0.0, 255.0);
			double blue = 255.0 - GeometryMath.Clamp(yellow, 0.0, 255.0);
			// Continuing that example gives Y 255, and both Cb and Cr come out to 128 because
			// their coefficients sum to zero.
			double luma = red * 0.299 + green * 0.587 + blue * 0.114;
			double chromaBlue = 128.0 - 0.16874 * red - 0.33126 * green + 0.5 * blue;
			double chromaRed = 128.0 + 0.5 * red - 0.41869 * green - 0.08131 * blue;
			// Each component is stored inverted and truncated by the byte cast, so the example
			// writes 0, 127, 127 and 255.
			destination[offset] = (byte)(255.0 - GeometryMath.Clamp(luma, 0.0, 255.0));
			destination[offset + 1] = (byte)(255.0 - GeometryMath.Clamp(chromaBlue, 0.0, 255.0));
			destination[offset + 2] = (byte)(255.0 - GeometryMath.Clamp(chromaRed, 0.0, 255.0));
			destination[offset + 3] = (byte)(255.0 - GeometryMath.Clamp(black, 0.0, 255.0));
			offset += 4;
		}
	}

	/// <summary>
	/// Reads count packed ints starting at index start, with red in bits 16-23, green in bits 8-15
	/// and blue in bits 0-7; higher bits are ignored. Output starts at destinationOffset and takes
	/// 4 bytes per pixel.
	/// </summary>
	protected override void ConvertRow(int[] pixels, int start, int count, byte[] destination, int destinationOffset = 0)
	{
		int offset = destinationOffset;
		byte[] output = destination;
		float[] rgb = new float[3];
		float[] cmyk = new float[4];
		for (int i = start; i < start + count; i++)
		{
			int pixel = pixels[i];
			rgb[0] = (float)(pixel >> 16 & 255) / 255f;
			rgb[1] = (float)(pixel >> 8 & 255) / 255f;
			rgb[2] = (float)(pixel & 255) / 255f;
			this.colorTransform.Transform(rgb, cmyk);
			double cyan = (double)(cmyk[0] * 255f);
			double magenta = (double)(cmyk[1] * 255f);
			double yellow = (double)(cmyk[2] * 255f);
			double black = (double)(cmyk[3] * 255f);
			double red = 255.0 - GeometryMath.Clamp(cyan, 0.0, 255.0);
			double green = 255.0 - GeometryMath.Clamp(magenta, 0.0, 255.0);
			double blue = 255.0 - GeometryMath.Clamp(yellow, 0.0, 255.0);
			double luma = red * 0.299 + green * 0.587 + blue * 0.114;
			double chromaBlue = 128.0 - 0.16874 * red - 0.33126 * green + 0.5 * blue;
			double chromaRed = 128.0 + 0.5 * red - 0.41869 * green - 0.08131 * blue;
			output[offset] = (byte)(255.0 - GeometryMath.Clamp(luma, 0.0, 255.0));
			output[offset + 1] = (byte)(255.0 - GeometryMath.Clamp(chromaBlue, 0.0, 255.0));
			output[offset + 2] = (byte)(255.0 - GeometryMath.Clamp(chromaRed, 0.0, 255.0));
			output[offset + 3] = (byte)(255.0 - GeometryMath.Clamp(black, 0.0, 255.0));
			offset += 4;
		}
	}

	private readonly ColorTransformPipeline colorTransform;
}
