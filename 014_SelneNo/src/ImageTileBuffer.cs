/*
 * Splits a raster image into horizontal bands, turns each band's pixels into integer luma, chroma
 * and alpha arrays, and writes a band back as ARGB pixels after the caller supplies new luma
 * values. The constructor caches the image, sets the band height from the level count and
 * allocates one band's worth of arrays. LoadBlock (or EnumerateBlocks) fills those arrays and
 * points blockRect at the band. SaveYValues then recombines the new luma with the chroma and alpha
 * kept from the last load, so it must follow the load of the same band.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions;

internal sealed class ImageTileBuffer
{
	internal readonly int BlockHeight;

	internal RasterImage image;

	/// <summary>
	/// Scale of the integer color weights: a converted luma value is a 0–255 channel times this,
	/// and the reverse conversion multiplies by it again, so ClampChannel divides by its square.
	/// </summary>
	internal static readonly float ScaleFactor = 1000f;

	internal static readonly int IntScaleFactor = (int)ScaleFactor;

	private static readonly float SquaredScaleFactor = ScaleFactor * ScaleFactor;

	private Rectangle blockRect;

	private int width;

	private int height;

	private int[,] yValues = new int[0, 0];

	private int[,] cbValues = new int[0, 0];

	private int[,] crValues = new int[0, 0];

	private byte[,] alphaValues = new byte[0, 0];

	internal int[,] GetYValues()
	{
		return yValues;
	}

	internal int GetBlockRowCount()
	{
		// Integer division, so rows below the last full band are not counted; EnumerateBlocks
		// skips them as well.
		return GetHeight() / BlockHeight;
	}

	internal int GetWidth()
	{
		// Zero means the size has not been read yet, so it is taken from the image on first use
		// and reused afterwards.
		if (width == 0)
		{
			width = image.Width;
		}
		return width;
	}

	internal int GetHeight()
	{
		if (height == 0)
		{
			height = image.Height;
		}
		return height;
	}

	internal IEnumerable<int[,]> EnumerateBlocks()
	{
		blockRect = new Rectangle(0, 0, GetWidth(), BlockHeight);
		// Only full bands are visited: with height 100 and BlockHeight 32, bands start at 0, 32
		// and 64, and rows 96–99 are left untouched. Each yield hands back the same yValues array,
		// which the next load refills.
		for (int y = 0; y + BlockHeight <= GetHeight(); y += BlockHeight)
		{
			LoadBlock(y);
			yield return yValues;
		}
	}

	internal void LoadBlock(int y)
	{
		blockRect.Y = y;
		int[] row = image.LoadArgb32Pixels(blockRect);
		// The returned pixel count must match one full band, or the loop below would index outside
		// the row or the buffers.
		if (row.Length != GetWidth() * BlockHeight)
		{
			throw new DigitalSignatureException(ResourceStrings.abpd(-1713422665));
		}
		for (int i = 0; i < BlockHeight; i++)
		{
			int num = i * GetWidth();
			for (int j = 0; j < GetWidth(); j++)
			{
				RgbToYCbCr(row[j + num], out yValues[i, j], out cbValues[i, j], out crValues[i, j], out alphaValues[i, j]);
			}
		}
	}

	internal void SaveYValues(int[,] value)
	{
		if (value.GetLength(0) != yValues.GetLength(0) || value.GetLength(1) != yValues.GetLength(1))
		{
			throw new DigitalSignatureException(ResourceStrings.abpd(-1713422740));
		}
		// The caller's array itself becomes the buffer, so the next load writes into it.
		yValues = value;
		int[] row = ComposePixels();
		image.SaveArgb32Pixels(blockRect, row);
	}

	private void AllocateBuffers()
	{
		yValues = new int[BlockHeight, GetWidth()];
		cbValues = new int[BlockHeight, GetWidth()];
		crValues = new int[BlockHeight, GetWidth()];
		alphaValues = new byte[BlockHeight, GetWidth()];
		blockRect = new Rectangle(0, 0, GetWidth(), BlockHeight);
	}

	internal ImageTileBuffer(RasterImage image)
	{
		this.image = image;
		image.CacheData();
		int num = dje_zSANN7S3T4TQ6NCAG4F52EV5A78Y9LF7C8249Z47D4GY66ALAPWJUW2H4NT5PCVFPES_ejd.ComputeLevelCount();
		BlockHeight = Math.Max(ComputeBlockHeight(), num);
		// Rejects images narrower or shorter than the level count, and images shorter than one
		// band.
		if (GetWidth() < num || GetHeight() < num || BlockHeight > GetHeight())
		{
			throw new DigitalSignatureException(ResourceStrings.abpd(-1713422618));
		}
		AllocateBuffers();
	}

	private int ComputeBlockHeight()
	{
		int num = dje_zSANN7S3T4TQ6NCAG4F52EV5A78Y9LF7C8249Z47D4GY66ALAPWJUW2H4NT5PCVFPES_ejd.ComputeLevelCount();
		int num2 = (int)((double)GetWidth() / (double)num);
		// Rounding up and multiplying by the level count makes the band height a whole multiple of
		// it.
		return (int)Math.Ceiling((double)CodecConstants.ccqo / (double)num2) * num;
	}

	private int[] ComposePixels()
	{
		if (yValues == null || cbValues == null || crValues == null)
		{
			throw new DigitalSignatureException(ResourceStrings.abpd(-1713422834));
		}
		int[] array = new int[GetWidth() * BlockHeight];
		for (int i = 0; i < BlockHeight; i++)
		{
			int num = i * GetWidth();
			for (int j = 0; j < GetWidth(); j++)
			{
				array[j + num] = YCbCrToArgb(yValues[i, j], cbValues[i, j], crValues[i, j], alphaValues[i, j]);
			}
		}
		return array;
	}

	private void RgbToYCbCr(int pixel, out int y, out int cb, out int cr, out byte alpha)
	{
		byte b = (byte)pixel;
		byte b2 = (byte)(pixel >> 8);
		byte b3 = (byte)(pixel >> 16);
		alpha = (byte)(pixel >> 24);
		// Standard luma and chroma weights scaled by 1000; white (255, 255, 255) gives y = 255000
		// and cb = cr = 255.
		y = 299 * b3 + 587 * b2 + 114 * b;
		cb = -168 * b3 - 331 * b2 + 500 * b;
		cr = 500 * b3 - 418 * b2 - 81 * b;
	}

	private int YCbCrToArgb(int y, int cb, int cr, byte alpha)
	{
		int num = y * IntScaleFactor;
		int num2 = num + 1402 * cr;
		int num3 = num - 344 * cb - 713 * cr;
		int num4 = num + 1772 * cb;
		int remainder;
		// Channels are clamped in the order blue, red, green, and whatever a channel over- or
		// undershoots is carried into the next, doubled from blue into red.
		byte b = ClampChannel(num4, out remainder);
		byte b2 = ClampChannel(num2 + remainder * 2, out remainder);
		byte b3 = ClampChannel(num3 + remainder, out _);
		return (alpha << 24) | (b2 << 16) | (b3 << 8) | b;
	}

	private byte ClampChannel(int value, out int remainder)
	{
		// The float division truncates toward zero, so a value just below zero gives 0 through the
		// in-range branch, with no remainder carried.
		int num = (int)(value / SquaredScaleFactor);
		byte result;
		if (num < 0)
		{
			remainder = value;
			result = 0;
		}
		else if (num > 255)
		{
			remainder = value - (int)(255f * SquaredScaleFactor);
			result = byte.MaxValue;
		}
		else
		{
			remainder = 0;
			result = (byte)num;
		}
		return result;
	}
}
