/*
 * Reduces interleaved pixels of 3 + Flags bytes each into blocks of HorizontalSubsampling by
 * VerticalSubsampling pixels, one block per SubsampledWidth by SubsampledHeight cell. Each block
 * keeps every pixel's first byte, then one average of the second bytes and one of the third bytes,
 * then every pixel's extra bytes channel by channel. SampleLengthInBytes gives the size of one
 * block and RowsLengthInBytes the size of the whole output.
 */
using System;

internal sealed class ImageBlockReducer : ChromaTileConverter, IBitmapEncoder
{
	public ImageBlockReducer(CompressionOptions options) : base(options)
	{
	}
	public ImageBlockReducer(CompressionOptions options, int width, int height) : base(options, width, height)
	{
	}
	public byte[] Reduce(byte[]
	 data)
	{
		int position;
		byte[]
		 result;
		int
		 blockRow, blockColumn, channel;
		short
		 count;
		int
		 y, x, py, px;
		int
		 pixelSize = 3 + Flags;
		short
		 sumFirst, sumSecond;
		int
		 required = Width * Height * pixelSize;
		int
		 blockArea = HorizontalSubsampling * VerticalSubsampling;
		if (data == null)
		{
			throw new ArgumentNullException(ResourceCache.Lookup(596811576));
		}
		if (data.Length < required)
		{
			throw new DetailedException(string.Format(ResourceCache.Lookup(596811749), data.Length, required));
		}
		position = 0;
		result = new byte[SampleLengthInBytes * SubsampledWidth * SubsampledHeight];
		for (blockRow = 0; blockRow < SubsampledHeight; blockRow++)
		{
			for (blockColumn = 0; blockColumn < SubsampledWidth; blockColumn++)
			{
				sumFirst = 0;
				sumSecond = 0;
				count = 0;
				int column, row, offset;
				for (y = 0; y < VerticalSubsampling; y++)
				{
					for (x = 0; x < HorizontalSubsampling; x++)
					{
						column = HorizontalSubsampling * blockColumn + x;
						row = VerticalSubsampling * blockRow + y;
						// Pixels past the right or bottom edge are left out of the averages, so an
						// edge block averages only the pixels that exist.
						if (row < Height && column < Width)
						{
							count++;
							offset = pixelSize * (column + Width * row);
							sumFirst += data[offset + 1];
							sumSecond += data[offset + 2];
						}
					}
				}
				int source;
				byte	 averageFirst = (byte) (sumFirst / count);
				byte	 averageSecond = (byte) (sumSecond / count);
				for (py = 0; py < VerticalSubsampling; py++)
				{
					for (px = 0; px < HorizontalSubsampling; px++)
					{
						int pixelColumn = HorizontalSubsampling * 
						blockColumn + px;
						int pixelRow = VerticalSubsampling * 
						blockRow + py;
						// Cells past the image edge keep zero bytes but still take their slot.
						if (pixelRow >= Height || pixelColumn >= Width)
						{
							position++;
							continue;
						}
						source = pixelSize * (pixelColumn + Width * pixelRow);
						result[position] = data[source];
						for (channel = 0; channel < Flags; channel++)
						{
							// With 2 by 2 blocks and Flags 1, a block's bytes 0 to 3 hold the
							// first bytes, 4 and 5 hold the averages, and 6 to 9 hold the extra
							// channel, so pixel k's extra byte lands at k + 4 + 2.
							result[position + ((channel + 1) * blockArea) + 2] = data[source + 3 + channel];
						}
						position++;
					}
				}
				result[position++] = averageFirst;
				result[position++] = averageSecond;
				position += Flags * blockArea;
			}
		}
		return result;
	}
	public int SampleLengthInBytes
	{
		get
		{
			return (HorizontalSubsampling * VerticalSubsampling * (1 + Flags)) + 2;
		}
	}
	public long RowsLengthInBytes
	{
		get
		{
			return SubsampledWidth * SubsampledHeight * SampleLengthInBytes;
		}
	}
}
