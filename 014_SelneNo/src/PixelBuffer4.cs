/*
 * Holds a one-byte-per-pixel plane whose size is fixed by its bounds, and refills that plane by
 * bilinear resampling. Resize reads the source data as a row-major plane of the given rectangle's
 * size. It scales that plane to the bounds' size and replaces the pixel array instead of writing
 * into it.
 */
using SelneNo;
using System;

[Tag]
internal sealed class PixelBuffer4
{
	private int width;
	private int height;
	private byte[] pixels;
	private Rectangle bounds;

	public PixelBuffer4(int imageWidth, int imageHeight, int size, int colorComponentsCount)
	{
		width = imageWidth;
		height = imageHeight;
		// The bounds' width is size and their height is colorComponentsCount, so 8 and 3 allocate
		// 24 bytes.
		SetBounds(new Rectangle(0, 0, size, colorComponentsCount));
		SetPixels(new byte[GetBounds().Width * GetBounds().Height]);
	}

	public byte[] GetPixels()
	{
		return pixels;
	}

	public void SetPixels(byte[] value)
	{
		pixels = value;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	private void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	private byte[] ResizeBilinear(byte[] originalImage, int img_width, int img_height, int crop_width, int crop_height)
	{
		byte[] result = new byte[crop_width * crop_height];
		// Scaling by (width - 1) over the target width keeps the +1 neighbours inside the source.
		// For example, 9 source columns and 4 target columns give 2.0, which samples columns 0, 2,
		// 4 and 6.
		float num = (float)(img_width - 1) / (float)crop_width;
		float num2 = (float)(img_height - 1) / (float)crop_height;
		int num3 = 0;
		for (int i = 0; i < crop_height; i++)
		{
			for (int j = 0; j < crop_width; j++)
			{
				int num4 = (int)(num * (float)j);
				int num5 = (int)(num2 * (float)i);
				// The fractional parts num6 and num7 are the horizontal and vertical weights of
				// the right and lower neighbours.
				float num6 = (float)((double)num * (double)j) - (float)num4;
				float num7 = (float)((double)num2 * (double)i) - (float)num5;
				int num8 = num5 * img_width + num4;
				double val = (double)(int)originalImage[num8] / 255.0 - 0.5;
				double val2 = (double)(int)originalImage[num8 + 1] / 255.0 - 0.5;
				double val3 = (double)(int)originalImage[num8 + img_width] / 255.0 - 0.5;
				double val4 = (double)(int)originalImage[num8 + img_width + 1] / 255.0 - 0.5;
				double num9 = val * (1f - num6) * (1f - num7) + val2 * num6 * (1f - num7) + val3 * num7 * (1f - num6) + val4 * (num6 * num7);
				// The 0.5 offset removed on read is added back. The result is clamped to 0–255 and
				// truncated by the byte cast.
				result[num3++] = (byte)Math.Max(0.0, Math.Min(255.0, (num9 + 0.5) * 255.0));
			}
		}
		return result;
	}

	public void Resize(Rectangle rectangle, byte[] mcusData)
	{
		Rectangle rectangle2 = GetBounds();
		byte[] value = ResizeBilinear(mcusData, rectangle.Width, rectangle.Height, rectangle2.Width, rectangle2.Height);
		SetPixels(value);
	}
}
