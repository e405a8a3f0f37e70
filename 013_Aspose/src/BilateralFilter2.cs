/*
 * Convolves an image held as packed 64-bit pixels with a weight kernel taken from FilterSettings.
 * Red sits in bits 48–63, green in 32–47 and blue in 0–15. Each weighted sum is scaled by the
 * settings factor, offset by the bias and clamped to 0..65535. Pixels whose whole window fits
 * inside the image are handled first, without bounds checks. The tiles from
 * ImageTileFilter.SplitIntoTiles are then filtered with out-of-range reads reflected back into the
 * image.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Aspose.Drawing;

internal sealed class BilateralFilter2 : ProcessorBase, IKernelFilter, IKernelSource<double[,]>
{
	public BilateralFilter2(ColorSpaceOptions options)
		: base(options)
	{
	}

	[SpecialName]
	public double[,] GetKernel()
	{
		return (nxh() as FilterSettings).bsiFd();
	}

	protected override void ApplyFilter(IList<long> source, IList<long> target)
	{
		FilterPixels(source, target);
	}

	private void FilterPixels(IList<long> source, IList<long> target)
	{
		FilterSettings settings = nxh() as FilterSettings;
		double factor = settings.d();
		int bias = settings.idl();
		BlockRegion region = ((ContextSource)this).d();
		region.d(ColorBuffer.Empty());
		int width = region.c();
		int height = region.t();
		// The kernel must have 2*halfRows+1 rows and 2*halfCols+1 columns, because offsets k and l
		// index it as k + halfRows and l + halfCols.
		double[,] kernel = GetKernel();
		Bitmap3 halfSize = ImageTileFilter.ComputeHalfSize(kernel);
		int halfRows = halfSize.v();
		int halfCols = halfSize.GetWidth();
		// The margins keep every window inside the image: with halfRows 2 and height 10, i runs
		// over rows 2..7.
		for (int i = halfRows; i < height - halfRows; i++)
		{
			for (int j = halfCols; j < width - halfCols; j++)
			{
				double red = 0.0;
				double green = 0.0;
				double blue = 0.0;
				for (int k = -halfRows; k <= halfRows; k++)
				{
					for (int l = -halfCols; l <= halfCols; l++)
					{
						int row = i + k;
						int column = j + l;
						long pixel = source[row * width + column];
						long pixelRed = (pixel >> 48) & 0xFFFF;
						long pixelGreen = (pixel >> 32) & 0xFFFF;
						long pixelBlue = pixel & 0xFFFF;
						double weight = kernel[k + halfRows, l + halfCols];
						red += (double)pixelRed * weight;
						green += (double)pixelGreen * weight;
						blue += (double)pixelBlue * weight;
					}
				}
				red = factor * red + (double)bias;
				green = factor * green + (double)bias;
				blue = factor * blue + (double)bias;
				// The sum is clamped before the ushort cast so it cannot wrap: -3 becomes 0, and
				// 70000 becomes 65535.
				long newRed = (ushort)((red > 65535.0) ? 65535.0 : ((red < 0.0) ? 0.0 : red));
				long newGreen = (ushort)((green > 65535.0) ? 65535.0 : ((green < 0.0) ? 0.0 : green));
				long newBlue = (ushort)((blue > 65535.0) ? 65535.0 : ((blue < 0.0) ? 0.0 : blue));
				int index = i * width + j;
				// The mask copies bits 16–31 unchanged from the source pixel, and the three
				// filtered channels are placed back in their bit positions.
				target[index] = (source[index] & 0xFFFF0000L) | (newRed << 48) | (newGreen << 32) | newBlue;
			}
		}
		foreach (BlockRegion tile in ImageTileFilter.SplitIntoTiles(region, kernel))
		{
			for (int m = tile.GetTop(); m < tile.m(); m++)
			{
				for (int n = tile.GetLeft(); n < tile.b(); n++)
				{
					double red = 0.0;
					double green = 0.0;
					double blue = 0.0;
					for (int k = -halfRows; k <= halfRows; k++)
					{
						for (int l = -halfCols; l <= halfCols; l++)
						{
							int row = m + k;
							if (row < 0 || row >= height)
							{
								// Reflects the offset about the centre pixel: m=0 and k=-2 reads
								// row 2 instead of row -2.
								row = m - k;
							}
							int column = n + l;
							if (column < 0 || column >= width)
							{
								column = n - l;
							}
							long pixel = source[row * width + column];
							long pixelRed = (pixel >> 48) & 0xFFFF;
							long pixelGreen = (pixel >> 32) & 0xFFFF;
							long pixelBlue = pixel & 0xFFFF;
							double weight = kernel[k + halfRows, l + halfCols];
							red += (double)pixelRed * weight;
							green += (double)pixelGreen * weight;
							blue += (double)pixelBlue * weight;
						}
					}
					red = factor * red + (double)bias;
					green = factor * green + (double)bias;
					blue = factor * blue + (double)bias;
					long newRed = (ushort)((red > 65535.0) ? 65535.0 : ((red < 0.0) ? 0.0 : red));
					long newGreen = (ushort)((green > 65535.0) ? 65535.0 : ((green < 0.0) ? 0.0 : green));
					long newBlue = (ushort)((blue > 65535.0) ? 65535.0 : ((blue < 0.0) ? 0.0 : blue));
					int index = m * width + n;
					target[index] = (source[index] & 0xFFFF0000L) | (newRed << 48) | (newGreen << 32) | newBlue;
				}
			}
		}
	}
}
