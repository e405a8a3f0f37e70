/*
 * Stores an image as one flat double array of interleaved channel values, row by row, with width,
 * height, channel count and stride (values per row, width × channels) kept beside it. The copy
 * constructor and Clone give independent arrays. InsertChannels and Downsample replace the array
 * and dimensions in place and return the same instance. BlitRegion moves values between two
 * buffers inside clipped rectangles. GetColor and SetColor address one pixel and convert between
 * 0..1 doubles and 0..255 bytes for four channels.
 */
using System;
using System.Collections.Generic;

internal sealed class PixelBuffer5
{
	private int stride;
	private int width;
	private int height;
	private double[] pixels;
	private byte channels;

	/// <summary>
	/// Copies the values into a new array, so the two buffers share no pixel storage. Dimensions,
	/// channel count and stride are taken as they are, without the length check of the other
	/// constructor.
	/// </summary>
	internal PixelBuffer5(PixelBuffer5 dataBlock)
	{
		this.SetPixels(new double[dataBlock.GetPixels().Length]);
		dataBlock.GetPixels().CopyTo(this.GetPixels(), 0);

		this.SetWidth(dataBlock.GetWidth());
		this.SetHeight(dataBlock.GetHeight());
		this.SetChannels(dataBlock.GetChannels());

		this.SetStride(dataBlock.GetStride());
	}

	internal PixelBuffer5(double[] points, int width, int height, byte colorNumber)
	{
		if (points == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312824171));
		}

		// The array must hold exactly width × height × channels values. For example, 4×2 pixels
		// with 3 channels needs 24 values, and the stride becomes 12.
		int expectedWidth = width * height * (int)colorNumber;
		if (points.Length != expectedWidth)
		{
			throw new ArgumentException(StringDecoder.DecodeString(312824069) + expectedWidth + StringDecoder.DecodeString(312824098) + points.Length);
		}

		this.SetPixels(points);
		this.SetWidth(width);
		this.SetHeight(height);
		this.SetChannels(colorNumber);

		this.SetStride(width * colorNumber);
	}

	internal int GetStride()
	{
		return this.stride;
	}

	private void SetStride(int value)
	{
		this.stride = value;
	}

	internal int GetWidth()
	{
		return this.width;
	}

	private void SetWidth(int value)
	{
		this.width = value;
	}

	internal int GetHeight()
	{
		return this.height;
	}

	private void SetHeight(int value)
	{
		this.height = value;
	}

	internal double[] GetPixels()
	{
		return this.pixels;
	}

	private void SetPixels(double[] value)
	{
		this.pixels = value;
	}

	internal byte GetChannels()
	{
		return this.channels;
	}

	private void SetChannels(byte value)
	{
		this.channels = value;
	}

	internal PixelBuffer5 Clone()
	{
		// The constructor check passes because the length equals width * height *
		// channels.
		double[] points = new double[this.GetPixels().Length];
		this.GetPixels().CopyTo(points, 0);
		return new PixelBuffer5(points, this.GetWidth(), this.GetHeight(), this.GetChannels());
	}

	/// <summary>
	/// Throws unless both buffers have the same channel count. It returns dataBlock, whose array is
	/// modified in place.
	/// </summary>
	internal static PixelBuffer5 BlitRegion(PixelBuffer5 dataBlock, PixelRegion sourceDataBlockRect, PixelBuffer5 resultDataBlock, PixelRegion resultDataBlockRect)
	{
		if (dataBlock.GetChannels() != resultDataBlock.GetChannels())
		{
			throw new Exception(StringDecoder.DecodeString(312824304));
		}

		int blockId = 0;
		PixelRegion srcBlockRect = PixelRegion.Create(0, 0, dataBlock.GetWidth(), dataBlock.GetHeight());
		PixelRegion resBlockRect = PixelRegion.Create(0, 0, resultDataBlock.GetWidth(), resultDataBlock.GetHeight());

		// Each rectangle is clipped to its own buffer's bounds and moved to coordinates relative
		// to its own origin. Intersecting the two then leaves the part of the offset area that is
		// valid in both buffers.
		PixelRegion boundingDataBlockRect = sourceDataBlockRect.Intersect(srcBlockRect);
		System.Drawing.Rectangle sourceDataBlockRectangle = sourceDataBlockRect.Bounds();
		PixelRegion newBlockRectSrc = boundingDataBlockRect.Translate(-sourceDataBlockRectangle.X, -sourceDataBlockRectangle.Y);
		PixelRegion newBlockRectResDB = resultDataBlockRect.Intersect(resBlockRect);
		System.Drawing.Rectangle resDBRectangle = resultDataBlockRect.Bounds();
		PixelRegion newBoundingDataBlockRectResDB = newBlockRectResDB.Translate(-resDBRectangle.X, -resDBRectangle.Y);
		PixelRegion boundingRectForCopy = newBlockRectSrc.Intersect(newBoundingDataBlockRectResDB);

		// Shifting the common area back by each rectangle's origin gives two regions of equal
		// size. As a result, srSrc and resDb have the same length and pair pixels by position.
		sourceDataBlockRectangle = sourceDataBlockRect.Bounds();
		sourceDataBlockRect = boundingRectForCopy.Translate(sourceDataBlockRectangle.X, sourceDataBlockRectangle.Y);
		resDBRectangle = resultDataBlockRect.Bounds();
		resultDataBlockRect = boundingRectForCopy.Translate(resDBRectangle.X, resDBRectangle.Y);

		int[] srSrc = new int[sourceDataBlockRect.Count()];
		int[] resDb = new int[resultDataBlockRect.Count()];

		sourceDataBlockRect.FillLinearIndices(srSrc, dataBlock.GetWidth(), false);
		resultDataBlockRect.FillLinearIndices(resDb, resultDataBlock.GetWidth(), false);
		double[] normalData = dataBlock.GetPixels();
		double[] resultData = resultDataBlock.GetPixels();
		// For each paired pixel, each channel value read from resultDataBlock is written into
		// dataBlock. The flat position is pixel index × channels + channel.
		for (int dataBlockId = 0; dataBlockId < srSrc.Length; dataBlockId++)
		{
			blockId = srSrc[dataBlockId];
			int resultId = resDb[dataBlockId];
			for (int colorId = 0; colorId < dataBlock.GetChannels(); colorId++)
			{
				normalData[(blockId * dataBlock.GetChannels() + colorId)] = resultData[(resultId * dataBlock.GetChannels() + colorId)];
			}
		}

		return dataBlock;
	}

	/// <summary>
	/// Adds the same points values to every pixel. They go before channel offset, or after the last
	/// channel when offset equals the channel count. A larger offset throws.
	/// </summary>
	internal PixelBuffer5 InsertChannels(double[] points, byte offset)
	{
		if (points == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312824013));
		}

		if (points.Length < 1)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312824000));
		}

		if (this.GetChannels() < offset)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312824023));
		}

		byte newDimensionValue = (byte)(this.GetChannels() + points.Length);

		int j;
		int lenDim = this.GetWidth() * newDimensionValue;
		double[] resultDataBlock = new double[this.GetHeight() * lenDim];

		// For example, with 3 channels, points {v} and offset 1, pixel [a,b,c] becomes [a,v,b,c].
		// At i == offset the points fill from j + i, and dOffset shifts the remaining channels by
		// points.Length. When offset equals the channel count, i never reaches it, and the block
		// after the loop appends the points instead.
		for (int x = 0; x < this.GetHeight() * this.GetWidth(); x++)
		{
			j = x * newDimensionValue;
			int addI = x * this.GetChannels();

			int dOffset = 0;
			for (int i = 0; i < this.GetChannels(); i++)
			{
				if (i == offset)
				{
					dOffset = points.Length;
					for (int y = 0; y < points.Length; y++)
					{
						resultDataBlock[j + i + y] = points[y];
					}
				}

				resultDataBlock[j + i + dOffset] = this.GetPixels()[addI + i];
			}

			if (offset == this.GetChannels())
			{
				for (int y = 0; y < points.Length; y++)
				{
					resultDataBlock[j + this.GetChannels() + y] = points[y];
				}
			}
		}

		// Width and height stay the same; only the channel count, stride and array change.
		this.SetChannels(newDimensionValue);
		this.SetStride(lenDim);
		this.SetPixels(resultDataBlock);
		return this;
	}

	/// <summary>
	/// Keeps the top-left pixel of each 2×2 block without averaging. An odd last row or column is
	/// dropped: a 5×3 buffer becomes 2×1, keeping columns 0 and 2 of row 0.
	/// </summary>
	internal PixelBuffer5 Downsample()
	{
		double[] normalData = this.GetPixels();
		byte colorNumber = this.GetChannels();
		int width = this.GetWidth();
		int height = this.GetHeight();

		double[] resultDataBlock = new double[(width / 2) * (height / 2) * colorNumber];
		for (int blockRow = 0, newIndex = 0; blockRow < height - 1; blockRow += 2)
		{
			for (int blockColumn = 0; blockColumn < width - 1; blockColumn += 2)
			{
				int indexRecalc = (blockRow * width + blockColumn) * colorNumber;
				for (int colorNumberId = 0; colorNumberId < colorNumber; colorNumberId++)
				{
					resultDataBlock[newIndex + colorNumberId] = normalData[indexRecalc + colorNumberId];
				}

				newIndex += colorNumber;
			}
		}

		this.SetPixels(resultDataBlock);
		this.SetWidth(this.GetWidth() / 2);
		this.SetHeight(this.GetHeight() / 2);
		this.SetStride(this.GetWidth() * colorNumber);

		return this;
	}

	/// <summary>
	/// Returns each byte value of items once, using the dictionary keys as a set.
	/// </summary>
	private static byte[] GetDistinct(byte[] items)
	{
		Dictionary<byte, bool> dictionary = new Dictionary<byte, bool>();
		foreach (byte item in items)
		{
			if (!dictionary.ContainsKey(item))
			{
				dictionary[item] = true;
			}
		}

		byte[] res = new byte[dictionary.Count];
		dictionary.Keys.CopyTo(res, 0);
		return res;
	}

	private static bool ContainsValue(byte[] items, byte result)
	{
		foreach (byte item in items)
		{
			if (item == result)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Here i is the column and j the row, at offset i × channels + j × stride. This needs at least
	/// four channels. Each value is scaled by 255 and cast to byte, which truncates, so 0.5 gives
	/// 127.
	/// </summary>
	internal SelneNo.Color GetColor(int i, int j)
	{
		byte firstChannel = (byte)(this.GetPixels()[i * this.GetChannels() + j * this.GetStride() + 0] * 255);
		byte secondChannel = (byte)(this.GetPixels()[i * this.GetChannels() + j * this.GetStride() + 1] * 255);
		byte thirdChannel = (byte)(this.GetPixels()[i * this.GetChannels() + j * this.GetStride() + 2] * 255);
		byte fourthChannel = (byte)(this.GetPixels()[i * this.GetChannels() + j * this.GetStride() + 3] * 255);
		return SelneNo.Color.FromArgb(firstChannel, secondChannel, thirdChannel, fourthChannel);
	}

	/// <summary>
	/// Stores A, R, G and B in channels 0 to 3 as value / 255, the same order GetColor reads them
	/// back.
	/// </summary>
	internal void SetColor(int i, int j, SelneNo.Color color)
	{
		this.GetPixels()[i * this.GetChannels() + j * this.GetStride() + 0] = color.A * (1.0 / 255);
		this.GetPixels()[i * this.GetChannels() + j * this.GetStride() + 1] = color.R * (1.0 / 255);
		this.GetPixels()[i * this.GetChannels() + j * this.GetStride() + 2] = color.G * (1.0 / 255);
		this.GetPixels()[i * this.GetChannels() + j * this.GetStride() + 3] = color.B * (1.0 / 255);
	}

	/// <summary>
	/// True when channel is not an index below the channel count.
	/// </summary>
	private bool IsChannelOutOfRange(byte channel)
	{
		return channel >= this.GetChannels();
	}
}
