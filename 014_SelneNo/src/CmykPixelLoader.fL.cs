/*
 * Converts RGB pixels into four CMYK bytes per pixel for a wrapped raw-data loader. When both an
 * RGB and a CMYK profile stream are given, a ColorTransformPipeline is loaded with them and every
 * pixel goes through it; otherwise a closed-form formula is used. Both paths write each channel
 * inverted, as 255 × (1 − value), clamped to 0–255. Byte rows hold three bytes per pixel, while
 * int pixels carry red, green and blue in bits 16–23, 8–15 and 0–7.
 */
using System;

internal sealed class CmykConverter : JpegPixelLoader
{
	/// <summary>
	/// Null when either profile stream was missing; both ConvertRow overloads test it to pick the
	/// transform or the formula.
	/// </summary>
	private readonly ColorTransformPipeline colorTransform;

	public CmykConverter(SelneNo.IPartialRawDataLoader loader, System.IO.Stream rgbProfile, System.IO.Stream cmykProfile)
	{
		InnerLoader = loader;
		PixelFormat = SelneNo.PixelDataFormat.Cmyk;
		if (rgbProfile != null && cmykProfile != null)
		{
			colorTransform = new ColorTransformPipeline();
			try
			{
				colorTransform.Load(rgbProfile);
			}
			catch (RecordParseException)
			{
				// A RecordParseException from the supplied RGB profile falls back to an embedded
				// profile stream; other exceptions propagate, and the CMYK profile below gets the
				// same treatment.
				colorTransform.Load(EmbeddedResources3.OpenOutputProfileSource().Stream);
			}
			try
			{
				colorTransform.Load(cmykProfile);
			}
			catch (RecordParseException)
			{
				colorTransform.Load(EmbeddedResources3.OpenInputProfileSource().Stream);
			}
		}
	}

	protected override byte GetComponentCount()
	{
		return 4;
	}

	protected override void ConvertRow(byte[] source, byte[] destination)
	{
		if (colorTransform != null)
		{
			TransformRow(source, destination, colorTransform);
		}
		else
		{
			ComputeRow(source, destination);
		}
	}

	protected override void ConvertRow(int[] pixels, int start, int count, byte[] destination, int offset = 0)
	{
		if (colorTransform != null)
		{
			TransformPixels(pixels, start, count, destination, offset);
		}
		else
		{
			ComputePixels(pixels, start, count, destination, offset);
		}
	}

	private void TransformRow(byte[] source, byte[] destination, ColorTransformPipeline transform)
	{
		int index = 0;
		// Throws when the source length is not a multiple of 3, so the loop never reads past its
		// end.
		if (source.Length % 3 != 0)
		{
			throw new ProcessingException4();
		}
		// The buffers are reused for every pixel; destination needs 4 bytes per 3 source bytes, so
		// a 30-byte row needs 40.
		float[] rgb = new float[3];
		float[] cmyk = new float[4];
		for (int i = 0; i < source.Length; i += 3)
		{
			rgb[0] = (float)(int)source[i] / 255f;
			rgb[1] = (float)(int)source[i + 1] / 255f;
			rgb[2] = (float)(int)source[i + 2] / 255f;
			transform.Transform(rgb, cmyk);
			float cyan = cmyk[0];
			float magenta = cmyk[1];
			float yellow = cmyk[2];
			float black = cmyk[3];
			destination[index++] = (byte)GeometryMath.Clamp(255f * (1f - cyan), 0f, 255f);
			destination[index++] = (byte)GeometryMath.Clamp(255f * (1f - magenta), 0f, 255f);
			destination[index++] = (byte)GeometryMath.Clamp(255f * (1f - yellow), 0f, 255f);
			destination[index++] = (byte)GeometryMath.Clamp(255f * (1f - black), 0f, 255f);
		}
	}

	private unsafe void TransformPixels(int[] pixels, int start, int count, byte[] destination, int offset)
	{
		// With no pipeline the formula path handles the pixels, so this method also works when
		// called directly.
		if (colorTransform == null)
		{
			ComputePixels(pixels, start, count, destination, offset);
			return;
		}
		float[] rgb = new float[3];
		float[] cmyk = new float[4];
		using (PinnedArray<byte> pinned = new PinnedArray<byte>(destination))
		{
			// Output starts at offset and each pixel takes four bytes, so pixel i lands at offset
			// + 4i; the array stays pinned for the whole loop so the pointer remains valid.
			byte* basePointer = ((byte*)pinned.GetPointer() + offset);
			PixelCache cache = new PixelCache(256, 4);
			for (int i = 0; i < count; i++)
			{
				int pixel = pixels[start + i];
				int hash = cache.Hash(pixel);
				byte* target = basePointer + i * 4;
				// A cache hit skips the transform for a repeated color; a miss computes the four
				// bytes and stores them under the same hash.
				if (!cache.TryGet(pixel, hash, target))
				{
					rgb[0] = (float)(pixel >> 16 & 0xFF) / 255f;
					rgb[1] = (float)(pixel >> 8 & 0xFF) / 255f;
					rgb[2] = (float)(pixel & 0xFF) / 255f;
					colorTransform.Transform(rgb, cmyk);
					*target = (byte)GeometryMath.Clamp(255f * (1f - cmyk[0]), 0f, 255f);
					target[1] = (byte)GeometryMath.Clamp(255f * (1f - cmyk[1]), 0f, 255f);
					target[2] = (byte)GeometryMath.Clamp(255f * (1f - cmyk[2]), 0f, 255f);
					target[3] = (byte)GeometryMath.Clamp(255f * (1f - cmyk[3]), 0f, 255f);
					cache.Store(pixel, hash, target);
				}
			}
		}
	}

	private void ComputeRow(byte[] source, byte[] destination)
	{
		int index = 0;
		for (int i = 0; i < source.Length; i += 3)
		{
			double red = (double)(int)source[i] / 255.0;
			double green = (double)(int)source[i + 1] / 255.0;
			double blue = (double)(int)source[i + 2] / 255.0;
			// Black is 1 minus the brightest channel. For RGB (255, 128, 0): black 0, cyan 0,
			// magenta about 0.498, yellow 1, written as bytes 255, 128, 0, 255.
			double black = 1.0 - Math.Max(blue, Math.Max(red, green));
			double cyan = 0.0;
			double magenta = 0.0;
			double yellow = 0.0;
			// Near pure black the division by 1 − black would approach zero, so cyan, magenta and
			// yellow are zeroed; pure black is written as 255, 255, 255, 0.
			if (Math.Abs(black - 1.0) < 0.001)
			{
				yellow = (magenta = (cyan = 0.0));
			}
			else
			{
				cyan = (1.0 - red - black) / (1.0 - black);
				magenta = (1.0 - green - black) / (1.0 - black);
				yellow = (1.0 - blue - black) / (1.0 - black);
			}
			destination[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - cyan), 0.0, 255.0);
			destination[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - magenta), 0.0, 255.0);
			destination[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - yellow), 0.0, 255.0);
			destination[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - black), 0.0, 255.0);
		}
	}

	private static void ComputePixels(int[] pixels, int start, int count, byte[] destination, int offset)
	{
		int index = offset;
		byte[] target = destination;
		for (int i = 0; i < count; i++)
		{
			int pixel = pixels[start++];
			double red = (double)(byte)(pixel >> 16) / 255.0;
			double green = (double)(byte)(pixel >> 8) / 255.0;
			double blue = (double)(byte)pixel / 255.0;
			double black = 1.0 - Math.Max(blue, Math.Max(red, green));
			double cyan;
			double magenta;
			double yellow;
			// Same near-black guard as ComputeRow: within 0.001 of 1 the chromatic channels are
			// zeroed instead of divided.
			if (Math.Abs(black - 1.0) < 0.001)
			{
				yellow = (magenta = (cyan = 0.0));
			}
			else
			{
				cyan = (1.0 - red - black) / (1.0 - black);
				magenta = (1.0 - green - black) / (1.0 - black);
				yellow = (1.0 - blue - black) / (1.0 - black);
			}
			target[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - cyan), 0.0, 255.0);
			target[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - magenta), 0.0, 255.0);
			target[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - yellow), 0.0, 255.0);
			target[index++] = (byte)GeometryMath.Clamp(255.0 * (1.0 - black), 0.0, 255.0);
		}
	}
}
