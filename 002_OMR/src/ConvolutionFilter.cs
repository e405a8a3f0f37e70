/*
 * Builds new pooled byte matrices from a source matrix: a 3x3 sharpening pass that adds the kernel
 * response on top of each original pixel, and a 3x3 maximum filter. Both read only from the source
 * and write into a separate matrix taken from the byte pool of the factory given to the
 * constructor.
 */
using System;
using Aspose.OMR.Buffers;
using CommunityToolkit.HighPerformance.Buffers;

internal sealed class ConvolutionFilter
{
	private PoolFactory _pools;

	internal ConvolutionFilter(PoolFactory pools)
	{
		_pools = pools;
	}

	/// <summary>
	/// The weights sum to 1 and Convolve adds the source pixel again, so a flat area of 100 gives
	/// 300 - 4*50 = 100, plus 100 = 200.
	/// </summary>
	private static readonly double[,] SharpenKernel = new double[,]
	{
		{ 0.0, -0.5, 0.0 },
		{ -0.5, 3.0, -0.5 },
		{ 0.0, -0.5, 0.0 }
	};

	internal PooledByteMatrix Sharpen(PooledByteMatrix source)
	{
		return Convolve(source, SharpenKernel);
	}

	public PooledByteMatrix Dilate(PooledByteMatrix source)
	{
		int height = source.Height;
		int width = source.Width;
		// Cloning keeps the one-pixel border at its source values because the loops skip the outer
		// rows and columns; matrices under three pixels wide or high come back as plain copies.
		PooledByteMatrix result = PooledByteMatrix.Clone(source, _pools.bytePool);
		for (int row = 1; row < height - 1; row++)
		{
			Span<byte> targetRow = result.GetRowSpan(row);
			for (int column = 1; column < width - 1; column++)
			{
				byte maximum = 0;
				for (int rowOffset = -1; rowOffset <= 1; rowOffset++)
				{
					Span<byte> sourceRow = source.GetRowSpan(row + rowOffset);
					for (int columnOffset = -1; columnOffset <= 1; columnOffset++)
					{
						byte value = sourceRow[column + columnOffset];
						if (value > maximum)
						{
							maximum = value;
						}
					}
				}
				targetRow[column] = maximum;
			}
		}
		return result;
	}

	private PooledByteMatrix Convolve(PooledByteMatrix source, double[,] kernel)
	{
		int height = source.Height;
		int width = source.Width;
		PooledByteMatrix result = PooledByteMatrix.Create(width, height, _pools.bytePool, AllocationMode.Clear);
		for (int row = 0; row < height; row++)
		{
			Span<byte> sourceRow = source.GetRowSpan(row);
			Span<byte> targetRow = result.GetRowSpan(row);
			for (int column = 0; column < width; column++)
			{
				int sum = 0;
				for (int rowOffset = -1; rowOffset <= 1; rowOffset++)
				{
					int neighbourRow = row + rowOffset;
					if (neighbourRow >= 0 && neighbourRow < height)
					{
						Span<byte> neighbourSpan = source.GetRowSpan(neighbourRow);
						for (int columnOffset = -1; columnOffset <= 1; columnOffset++)
						{
							int neighbourColumn = column + columnOffset;
							if (neighbourColumn >= 0 && neighbourColumn < width)
							{
								// Neighbours outside the matrix add nothing, and Math.Ceiling
								// rounds negative products upward, so 101 * -0.5 gives -50.
								sum += (int)Math.Ceiling(neighbourSpan[neighbourColumn] * kernel[rowOffset + 1, columnOffset + 1]);
							}
						}
					}
				}
				int value = sourceRow[column] + sum;
				targetRow[column] = (byte)Math.Max(0, Math.Min(255, value));
			}
		}
		return result;
	}
}
