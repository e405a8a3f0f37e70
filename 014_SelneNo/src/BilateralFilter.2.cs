/*
 * Smooths packed ARGB pixels with a bilateral filter, where each output channel is a weighted mean
 * of the neighbours in a square window. A neighbour's weight is a distance weight times a weight
 * for how far its channel value lies from the centre pixel's value. The constructor precomputes
 * both weight tables once, so ProcessRows only does lookups. ProcessRows spreads the rows over
 * ParallelRunner; each row writes only its own output indices and only reads the tables.
 */
using System;
using System.Collections.Generic;
using SelneNo.ImageFilters.FilterOptions;

internal sealed class BilateralFilter : RegionCachingFilter
{
	private sealed class FilterState
	{
		public int Size;
	
		public IList<int> Source;
	
		public int Width;
	
		public int Height;
	
		public double Sigma;
	
		public double[,] SpatialKernel;
	
		public double[,] ColorKernel;

		public IList<int> Target;
	}

	private readonly double[,] spatialWeightTable;

	private readonly double[,] colorWeightTable;

	private readonly int kernelSize;

	/// <summary>
	/// Initializes a new instance of the <see cref="BilateralFilter"/> class.
	/// </summary>
	/// <param name="filterOptions">The filter options.</param>
	public BilateralFilter(FilterOptionsBase filterOptions ) : base( filterOptions )
	{
		var filterParams = GetOptions() as BilateralSmoothingFilterOptions;
		if( filterParams == null )
		{
			throw new ArgumentException(StringTable.GetString(1522772294));
		}

		kernelSize = filterParams.Size;
		spatialWeightTable = CreateSpatialWeights( kernelSize, filterParams.SpatialFactor, filterParams.SpatialPower );
		colorWeightTable = CreateColorWeights( filterParams.ColorFactor, filterParams.ColorPower );
	}

	protected override void ProcessRows(IList<int> scanLine, IList<int> resultScanLine)
	{
		var input = scanLine;
		var output = resultScanLine;
		
		var bounds = GetBounds();
		var radius = kernelSize / 2;

		// Rows actually present in the buffer; neighbours in rows at or past this count are
		// skipped even when the bounds are taller.
		var height = input.Count / bounds.Width;
		var originalHeight = bounds.Height;
		var originalWidth = bounds.Width;
		var colorWeights = this.colorWeightTable;
		var areaWeights = this.spatialWeightTable;

		ParallelRunner.ParallelForRange(
			0, 
			originalHeight, 
			y =>
			{
				for (var x = 0; x < originalWidth; x++)
				{
					var index = y * originalWidth + x;
					double rW = 0, gW = 0, bW = 0, rD = 0, gD = 0, bD = 0;

					var pixel = input[index];
					var currentR = (byte) (pixel >> 16);
					var currentG = (byte) (pixel >> 8);
					var currentB = (byte) pixel;

					// The window spans 2*radius+1 rows and columns; kernelSize 5 gives radius 2
					// and offsets -2..2, so the table indices l+radius and k+radius run 0..4.
					for (var k = -radius; k <= radius; k++)
					{
						var plI = k * originalWidth;
						for (var l = -radius; l <= radius; l++)
						{
							var i = index + l + plI;
							// Neighbours past the left or right edge, above the first row or past
							// the buffer's last row are skipped.
							if (i < 0 || x + l < 0 || x + l >= originalWidth || y + k >= height) continue;

							// Each channel is weighted separately: the spatial weight is
							// multiplied by the table entry for this neighbour's and the centre's
							// value of that channel, so rD/gD/bD collect the normalising sums and
							// rW/gW/bW the weighted value sums.
							var pix = input[i];
							var pixR = (byte) (pix >> 16);
							var pixG = (byte) (pix >> 8);
							var pixB = (byte) pix;

							// Area weight
							var areaW = areaWeights[l + radius, k + radius];

							// Color weight
							var rColorW = areaW * colorWeights[pixR, currentR];
							var gColorW = areaW * colorWeights[pixG, currentG];
							var bColorW = areaW * colorWeights[pixB, currentB];

							// Distance
							rD += rColorW;
							gD += gColorW;
							bD += bColorW;

							// Value 
							rW += rColorW * pixR;
							gW += gColorW * pixG;
							bW += bColorW * pixB;
						}
					}

					// Alpha is copied from the centre pixel, and each channel is its weighted sum
					// divided by its total weight, truncated to a byte.
					output[index] = (pixel >> 24) << 24 
						| (byte) (rW / rD) << 16 
						| (byte) (gW / gD) << 8 
						| (byte) (bW / bD);
				}
			});
	}

	private double[,] CreateColorWeights( double colorFactor, double colorPower )
	{
		var colorWeights = new double[256,256];
		for (var i = 0; i < 256; i++ )
		{
			for (var j = 0; j < 256; j++ )
			{
				// The weight depends only on the value difference: with colorFactor 10 and
				// colorPower 2, a difference of 10 gives exp(-0.5), about 0.61.
				colorWeights[i, j] = Math.Exp(-0.5 * Math.Pow(Math.Abs(i - j) / colorFactor, colorPower));
			}
		}

		return colorWeights;
	}

	private double[,] CreateSpatialWeights( int size, double spatialFactor, double spatialPower )
	{
		var radius = size >> 1;
		// The table is (size+1) square, and both loops fill every entry.
		var areaWeights = new double[size + 1, size + 1];
		for( var i = 0; i < size + 1; i++ )
		{
			// Squared offset from the centre; with k, (j+k)/spatialFactor is the squared distance
			// over the factor, so offset (1,1) with factor 2 gives sqrt(1)=1 and weight exp(-0.5).
			var j = (i - radius) * ( i - radius );
			for (var l = 0; l < size + 1; l++ )
			{
				var k = (l - radius) * (l - radius);
				areaWeights[i, l] = Math.Exp(-0.5 * Math.Pow(Math.Sqrt((j + k) / spatialFactor), spatialPower));
			}
		}

		return areaWeights;
	}
}
