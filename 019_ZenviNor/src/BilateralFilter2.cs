/*
 * Smooths an image after resampling. Remap scales the pixels with a Lanczos-kernel ImageResampler,
 * then ApplyFilter slides a window across a copy of the result and writes the filtered pixels back
 * into the resampled array. For each window, BuildGrid samples a 7x7 grid of pixels spaced two
 * apart into a BicubicGrid, and FilterPixel blends four interpolated samples taken around the
 * grid's centre cell (3,3). ComputeBlendWeights makes the blend weights by multiplying spatial,
 * gradient-based colour and second-difference texture weights over the 3x3 cells around the
 * centre. Each int's four channel bytes are stored in a node's ExtentX, ExtentY, OriginZ and
 * ExtentZ and are packed back in the same order. The static weights and the BicubicGrid constants
 * are shared by every instance and can be changed through their setters.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZenviNor.CadExceptions;

internal sealed partial class BilateralFilter2 : IArrayRemapper
{
	/// <summary>
	/// Signature of the PatchSampler methods: it takes a point in pixel coordinates and returns
	/// four channel values.
	/// </summary>
	public delegate double[] SampleFunction(double x, double y);

	/// <summary>
	/// Holds everything WriteRows needs, so that WriteRows can be passed as a pointer callback;
	/// ApplyFilter fills it in before the call.
	/// </summary>
	private sealed class RowWriter
	{
		/// <summary>
		/// Filter whose BuildGrid and FilterPixel produce each output pixel.
		/// </summary>
		public BilateralFilter2 Owner;

		/// <summary>
		/// Copy of the resampled pixels. Windows read from here while results go to the destination
		/// pointer, so a pixel written earlier never feeds a later window.
		/// </summary>
		public int[] Source;

		/// <summary>
		/// Row stride used both for reading Source and for indexing the destination.
		/// </summary>
		public int Width;

		public int InnerLimit;

		public int OuterLimit;

		/// <summary>
		/// Each window yields one output pixel, written at the coordinates FilterPixel returns
		/// rather than at (column, row). Destination pixels that no window writes keep their
		/// resampled values.
		/// </summary>
		internal unsafe void WriteRows(int* destination, int* secondary)
		{
			// The last row start is height-13 for the same reason: rows up to row+12 are read.
			for (int row = 0; row < OuterLimit; row++)
			{
				int column = 0;
				// The last column start is width-13 because BuildGrid reads up to column+12 (a 7x7
				// grid spaced every second pixel).
				while (column < InnerLimit)
				{
					BicubicGrid grid = Owner.BuildGrid(Source, Width, column, row);
					ChannelState pixel = Owner.FilterPixel(grid);
					// Packs the channel bytes in the order BuildGrid unpacked them: first byte
					// into bits 24-31, then 16-23, 8-15 and 0-7.
					destination[pixel.GetSecondInt() * Width + pixel.GetFirstInt()] = pixel.GetFirstByte() << 24 | pixel.GetSecondByte() << 16 | pixel.GetThirdByte() << 8 | pixel.GetFourthByte();
					column++;
				}
			}
		}
	}

	/// <summary>
	/// Binds a grid so that the four sample methods can serve as SampleFunction delegates. Each one
	/// interpolates from cell (3,3) and moves the point left, up, or both by one unit.
	/// </summary>
	private sealed class PatchSampler
	{
		public BicubicGrid Grid;

		internal double[] SampleSelf(double x, double y)
		{
			return Grid.InterpolateColor(3, 3, x, y);
		}

		internal double[] SamplePrevious(double x, double y)
		{
			// Moving the point left gives a negative offset from the cell origin. InterpolateColor
			// accepts this because it rejects only points beyond the far edge.
			return Grid.InterpolateColor(3, 3, x - 1.0, y);
		}

		internal double[] SampleDiagonal(double x, double y)
		{
			return Grid.InterpolateColor(3, 3, x - 1.0, y - 1.0);
		}

		internal double[] SampleAbove(double x, double y)
		{
			return Grid.InterpolateColor(3, 3, x, y - 1.0);
		}
	}

	[DefaultMember("Item")]
	private sealed partial class BicubicGrid
	{
		/// <summary>
		/// Weight of one node in a 3x3 block, given the fractional position (u, v) inside the cell.
		/// </summary>
		internal delegate double BasisFunction(double u, double v);

		/// <summary>
		/// Divides x offsets into u in InterpolateColor; half of it locates cell centres.
		/// </summary>
		private readonly double cellWidth;

		private readonly double cellHeight;

		/// <summary>
		/// Indexed [x, y]: ValidateNodes requires origins to rise in X along the first index and in
		/// Y along the second. Each node carries four channel values in ExtentX, ExtentY, OriginZ
		/// and ExtentZ.
		/// </summary>
		private BoundingBox8[,] nodes;

		/// <summary>
		/// Weights applied in ComputeGradientMagnitude to the cell averages around a cell; kernelY
		/// plays the same role for the second sum.
		/// </summary>
		private double[,] kernelX;

		private double[,] kernelY;

		/// <summary>
		/// Laid out like a 3x3 block: InterpolateColor uses entry [i, j] for nodes[column + i, row
		/// + j].
		/// </summary>
		private readonly BasisFunction[,] basisFunctions;

		/// <summary>
		/// These four statics are shared by every grid and set in the static constructor, so
		/// changing one affects all interpolation and cell averages.
		/// </summary>
		private static double tolerance;

		private static double modulus;

		private static double exponent;

		private static double gain;

		static BicubicGrid()
		{
			SetTolerance(1E-09);
			SetModulus(24688.140000001);
			SetExponent(2.958360001);
			SetGain(0.03);
		}

		/// <summary>
		/// Averages each channel over the four corner nodes of cell (column, row) and scales the
		/// result by the gain. With the default 0.03, a cell whose corners all hold 200 gives 6.
		/// column + 1 and row + 1 must lie inside the grid.
		/// </summary>
		public double[] SampleCellColor(int column, int row)
		{
			double[] color = new double[4];
			BoundingBox8 node = nodes[column, row];
			color[0] = (node.GetExtentX() + nodes[column + 1, row].GetExtentX() + nodes[column, row + 1].GetExtentX() + nodes[column + 1, row + 1].GetExtentX()) / 4.0 * GetGain();
			color[1] = (nodes[column, row].GetExtentY() + nodes[column + 1, row].GetExtentY() + nodes[column, row + 1].GetExtentY() + nodes[column + 1, row + 1].GetExtentY()) / 4.0 * GetGain();
			color[2] = (nodes[column, row].GetOriginZ() + nodes[column + 1, row].GetOriginZ() + nodes[column, row + 1].GetOriginZ() + nodes[column + 1, row + 1].GetOriginZ()) / 4.0 * GetGain();
			color[3] = (nodes[column, row].GetExtentZ() + nodes[column + 1, row].GetExtentZ() + nodes[column, row + 1].GetExtentZ() + nodes[column + 1, row + 1].GetExtentZ()) / 4.0 * GetGain();
			return color;
		}

		/// <summary>
		/// Adds half a cell to the cell's first node origin. In grids from BuildGrid, origins lie
		/// two pixels apart, so neighbouring centres are two units apart.
		/// </summary>
		public void GetCellCenter(int column, int row, out double x, out double y)
		{
			x = nodes[column, row].GetOriginX() + cellWidth / 2.0;
			y = nodes[column, row].GetOriginY() + cellHeight / 2.0;
		}

		/// <summary>
		/// Convolves the cell averages around (column, row) with kernelX and kernelY and returns
		/// sqrt(gx² + gy²) per channel. Cells too near the edge return all zeros; in a 7x7 node
		/// grid only columns and rows 2 to 4 are computed. GetMaxRowIndex measures the first (x)
		/// dimension, which is why it bounds column.
		/// </summary>
		public double[] ComputeGradientMagnitude(int column, int row)
		{
			double[] magnitude = new double[4];
			if (column < 2 || row < 2 || column >= GetMaxRowIndex() || row >= GetMaxColumnIndex())
			{
				return magnitude;
			}
			double[] sumX = new double[4];
			double[] sumY = new double[4];
			// Both kernels are walked over kernelX's first dimension, and each cell sample feeds
			// both sums.
			for (int i = 0; i < kernelX.GetLength(0); i++)
			{
				for (int j = 0; j < kernelX.GetLength(0); j++)
				{
					double[] sampleX = SampleCellColor(j + column - 1, i + row - 1);
					double[] sampleY = SampleCellColor(j + column - 1, i + row - 1);
					double weightX = kernelX[j, i];
					double weightY = kernelY[j, i];
					for (int k = 0; k < 4; k++)
					{
						sumX[k] += sampleX[k] * weightX;
						sumY[k] += sampleY[k] * weightY;
					}
				}
			}
			for (int l = 0; l < 4; l++)
			{
				magnitude[l] = Math.Sqrt(sumX[l] * sumX[l] + sumY[l] * sumY[l]);
			}
			return magnitude;
		}

		/// <summary>
		/// Throws ImageException unless the grid is at least 3x3 and every step follows the same
		/// pattern. A step along the first index must raise X strictly while keeping Y within 1e-8.
		/// A step along the second index must raise Y while keeping X fixed, and the diagonal step
		/// must raise both.
		/// </summary>
		private void ValidateNodes(BoundingBox8[,] grid)
		{
			int rows = grid.GetLength(0);
			int columns = grid.GetLength(1);
			if (rows < 3 || columns < 3)
			{
				throw new ImageException(string.Format(ResourceStrings2.GetString(-923413199), 3));
			}
			for (int i = 0; i < rows - 1; i++)
			{
				for (int j = 0; j < columns - 1; j++)
				{
					if (!(grid[i, j].GetOriginX() < grid[i + 1, j].GetOriginX()) || !(Math.Abs(grid[i, j].GetOriginY() - grid[i + 1, j].GetOriginY()) <= 1E-08) || !(Math.Abs(grid[i, j].GetOriginX() - grid[i, j + 1].GetOriginX()) <= 1E-08) || !(grid[i, j].GetOriginY() < grid[i, j + 1].GetOriginY()) || !(grid[i, j].GetOriginX() < grid[i + 1, j + 1].GetOriginX()) || !(grid[i, j].GetOriginY() < grid[i + 1, j + 1].GetOriginY()))
					{
						throw new ImageException(ResourceStrings2.GetString(-923412750));
					}
				}
			}
		}

		/// <summary>
		/// Each basis mixes two rational terms, weighted by exponent and by 1 - exponent, with
		/// denominators (1 - u) * tolerance + u and (1 - v) * modulus + v. At u = v = 0 this one
		/// equals exponent + (1 - exponent) = 1. Every other basis has a u or v factor there and is
		/// 0.
		/// </summary>
		private static double Basis00(double u, double v)
		{
			return (1.0 - u) * (1.0 - u) * (u + GetTolerance()) * (1.0 - v) * (1.0 - v) * (1.0 + v) * GetExponent() / ((1.0 - u) * GetTolerance() + u) + (1.0 + u) * (1.0 - u) * (1.0 - u) * (1.0 - v) * (1.0 - v) * (v + GetModulus()) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		private static double Basis01(double u, double v)
		{
			return (1.0 - u) * (1.0 - u) * (u + GetTolerance()) * v * (1.0 + 2.0 * v - 2.0 * v * v) * GetExponent() / ((1.0 - u) * GetTolerance() + u) + (1.0 - u) * (1.0 - u) * (1.0 + u) * v * (3.0 * v - 2.0 * v * v + (1.0 - v) * GetModulus()) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		private static double Basis02(double u, double v)
		{
			return (0.0 - ((1.0 - u) * (1.0 - u) * (u + GetTolerance()) * v * v * (1.0 - v) * GetExponent())) / ((1.0 - u) * GetTolerance() + u) - (1.0 - u) * (1.0 - u) * (1.0 + u) * v * v * (1.0 - v) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		private static double Basis10(double u, double v)
		{
			return u * (3.0 * u - 2.0 * u * u + (1.0 - u) * GetTolerance()) * (1.0 - v) * (1.0 - v) * (1.0 + v) * GetExponent() / ((1.0 - u) * GetTolerance() + u) + u * (1.0 + 2.0 * u - 2.0 * u * u) * (1.0 - v) * (1.0 - v) * (v + GetModulus()) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		private static double Basis11(double u, double v)
		{
			return u * (3.0 * u - 2.0 * u * u + (1.0 - u) * GetTolerance()) * v * (1.0 + 2.0 * v - 2.0 * v * v) * GetExponent() / ((1.0 - u) * GetTolerance() + u) + u * (1.0 + 2.0 * u - 2.0 * u * u) * v * (3.0 * v - 2.0 * v * v + (1.0 - v) * GetModulus()) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		private static double Basis12(double u, double v)
		{
			return (0.0 - u * (3.0 * u - 2.0 * u * u + (1.0 - u) * GetTolerance()) * v * v * (1.0 - v) * GetExponent()) / ((1.0 - u) * GetTolerance() + u) - u * (1.0 + 2.0 * u - 2.0 * u * u) * v * v * (1.0 - v) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		private static double Basis20(double u, double v)
		{
			return (0.0 - u * u * (1.0 - u) * (1.0 - v) * (1.0 - v) * (1.0 + v) * GetExponent()) / ((1.0 - u) * GetTolerance() + u) - u * u * (1.0 - u) * (1.0 - v) * (1.0 - v) * (v + GetModulus()) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		private static double Basis21(double u, double v)
		{
			return (0.0 - u * u * (1.0 - u) * v * (1.0 + 2.0 * v - 2.0 * v * v) * GetExponent()) / ((1.0 - u) * GetTolerance() + u) - u * u * (1.0 - u) * v * (3.0 * v - 2.0 * v * v + (1.0 - v) * GetModulus()) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		/// <summary>
		/// Both terms share the factor u²(1 - u)v²(1 - v), so this weight is 0 on every cell edge,
		/// where u or v is 0 or 1.
		/// </summary>
		private static double Basis22(double u, double v)
		{
			return u * u * (1.0 - u) * v * v * (1.0 - v) * GetExponent() / ((1.0 - u) * GetTolerance() + u) + u * u * (1.0 - u) * v * v * (1.0 - v) * (1.0 - GetExponent()) / ((1.0 - v) * GetModulus() + v);
		}

		public static double GetTolerance()
		{
			return tolerance;
		}

		public static void SetTolerance(double value)
		{
			tolerance = value;
		}

		public static double GetModulus()
		{
			return modulus;
		}

		public static void SetModulus(double value)
		{
			modulus = value;
		}

		public static double GetExponent()
		{
			return exponent;
		}

		public static void SetExponent(double value)
		{
			exponent = value;
		}

		public static double GetGain()
		{
			return gain;
		}

		public static void SetGain(double value)
		{
			gain = value;
		}

		/// <summary>
		/// Evaluates the nine basis weights at the point's fractional position in cell (column,
		/// row) and sums them over the 3x3 nodes starting there, per channel. Each channel is then
		/// clamped to 0..255. column and row must be at least 1 with three nodes available from
		/// them; otherwise InvalidRegionException is thrown.
		/// </summary>
		public double[] InterpolateColor(int column, int row, double x, double y)
		{
			if (column < 1 || row < 1 || column + 3 > nodes.GetLength(0) || row + 3 > nodes.GetLength(1))
			{
				throw new InvalidRegionException(string.Format(ResourceStrings2.GetString(-923412781), column, row));
			}
			// Only the far side is checked: a point before the cell origin gives a negative u or v
			// and is still evaluated.
			if (x - nodes[column, row].GetOriginX() > cellWidth || y - nodes[column, row].GetOriginY() > cellHeight)
			{
				throw new ImageException(ResourceStrings2.GetString(-923412861));
			}
			// Example: with the origin at 6.5 and a cell width of 2, x = 7.5 gives u = 0.5.
			double u = (x - nodes[column, row].GetOriginX()) / cellWidth;
			double v = (y - nodes[column, row].GetOriginY()) / cellHeight;
			double[] color = new double[4];
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					BoundingBox8 node = nodes[column + i, row + j];
					double weight = basisFunctions[i, j](u, v);
					color[0] += weight * node.GetExtentX();
					color[1] += weight * node.GetExtentY();
					color[2] += weight * node.GetOriginZ();
					color[3] += weight * node.GetExtentZ();
				}
			}
			for (int k = 0; k < 4; k++)
			{
				color[k] = Math.Max(Math.Min(color[k], 255.0), 0.0);
			}
			return color;
		}

		/// <summary>
		/// Length of the first (x) dimension minus 2; this is 5 for a 7x7 grid.
		/// </summary>
		public int GetMaxRowIndex()
		{
			return nodes.GetLength(0) - 2;
		}

		public int GetMaxColumnIndex()
		{
			return nodes.GetLength(1) - 2;
		}
	}

	/// <summary>
	/// These are the divisors w in exp(-d²/w) for the spatial, colour and texture weights; larger
	/// values push those weights toward 1. They are static, so every filter shares them.
	/// </summary>
	private static double spatialWeight;

	private static double colorWeight;

	private static double textureWeight;

	static BilateralFilter2()
	{
		SetSpatialWeight(1981.000000001);
		SetColorWeight(127.500000001);
		SetTextureWeight(46.000000001);
	}

	public static double GetSpatialWeight()
	{
		return spatialWeight;
	}

	public static void SetSpatialWeight(double value)
	{
		spatialWeight = value;
	}

	public static double GetColorWeight()
	{
		return colorWeight;
	}

	public static void SetColorWeight(double value)
	{
		colorWeight = value;
	}

	public static double GetTextureWeight()
	{
		return textureWeight;
	}

	public static void SetTextureWeight(double value)
	{
		textureWeight = value;
	}

	/// <summary>
	/// Resampling to width x height comes first. The filter then runs in place on the resampled
	/// array, which is returned.
	/// </summary>
	public int[] Remap(int[] pixels, int sourceWidth, int width, int height)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738433));
		}
		ImageResampler resampler = new ImageResampler(new LanczosKernel());
		int[] result = resampler.Remap(pixels, sourceWidth, width, height);
		ApplyFilter(result, width, height);
		return result;
	}

	/// <summary>
	/// Copies pixels into the writer's Source before handing pixels and WriteRows to ProcessPinned.
	/// Windows therefore read unfiltered values while the results go into pixels.
	/// </summary>
	private unsafe void ApplyFilter(int[] pixels, int width, int height)
	{
		RowWriter writer = new RowWriter();
		writer.Owner = this;
		writer.Width = width;
		// A window reaches 12 pixels past its start in each direction. An image 12 pixels or
		// smaller in either direction therefore gets no windows and is left unchanged.
		writer.OuterLimit = height - 12;
		writer.InnerLimit = writer.Width - 12;
		writer.Source = new int[pixels.Length];
		Array.Copy(pixels, writer.Source, pixels.Length);
		UnmanagedMemoryHelper.ProcessPinned(pixels, null, new UnmanagedMemoryHelper.IntPointerCallback(writer.WriteRows));
	}

	/// <summary>
	/// Reads every second pixel, so the 7 samples per row cover offsets 0 to 12 from (left, top).
	/// grid[j, i] puts x in the first index, as ValidateNodes expects, and each origin is the pixel
	/// centre (x + 0.5, y + 0.5). Each int is split into four channel bytes, highest first.
	/// </summary>
	private BicubicGrid BuildGrid(int[] pixels, int width, int left, int top)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738492));
		}
		BoundingBox8[,] grid = new BoundingBox8[7, 7];
		for (int i = 0; i < 7; i++)
		{
			int y = top + i + i;
			for (int j = 0; j < 7; j++)
			{
				int x = left + j + j;
				int pixel = pixels[y * width + x];
				BoundingBox8 node = new BoundingBox8();
				node.SetOriginX((double)x + 0.5);
				node.SetOriginY((double)y + 0.5);
				node.SetExtentX((byte)(pixel >> 24));
				node.SetExtentY((byte)(pixel >> 16));
				node.SetOriginZ((byte)(pixel >> 8));
				node.SetExtentZ((byte)pixel);
				grid[j, i] = node;
			}
		}
		return new BicubicGrid(grid);
	}

	/// <summary>
	/// Returns ten entries. Index 0 holds zero, and 1 to 9 cover cells (2..4, 2..4) in row order: 1
	/// top-left, 2 top, 3 top-right, 4 left, 5 centre, 6 right, 7 bottom-left, 8 bottom, 9
	/// bottom-right. The colour and texture lists use the same layout, so ComputeBlendWeights can
	/// multiply them by index.
	/// </summary>
	private List<double> ComputeSpatialWeights(BicubicGrid grid)
	{
		if (grid == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738487));
		}
		List<double> weights = new List<double>();
		weights.Add(0.0);
		grid.GetCellCenter(3, 3, out var centerX, out var centerY);
		for (int i = 2; i < 5; i++)
		{
			for (int j = 2; j < 5; j++)
			{
				grid.GetCellCenter(j, i, out var x, out var y);
				// Gaussian of the squared centre distance. With centres two units apart, a side
				// neighbour gives exp(-4/1981) ≈ 0.998 and a corner gives exp(-8/1981) ≈ 0.996.
				weights.Add(Math.Exp((0.0 - ((x - centerX) * (x - centerX) + (y - centerY) * (y - centerY))) / GetSpatialWeight()));
			}
		}
		// The centre cell is zeroed so that it adds nothing to the blend.
		weights[5] = 0.0;
		return weights;
	}

	/// <summary>
	/// Per channel, maps each cell's gradient magnitude g to exp(-g²/colorWeight), so cells on
	/// strong edges get small weights. A flat cell gives g = 0 and weight 1.
	/// </summary>
	private List<double[]> ComputeColorWeights(BicubicGrid grid)
	{
		if (grid == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738466));
		}
		List<double[]> weights = new List<double[]>();
		weights.Add(new double[4]);
		for (int i = 2; i < 5; i++)
		{
			for (int j = 2; j < 5; j++)
			{
				double[] gradient = grid.ComputeGradientMagnitude(j, i);
				for (int k = 0; k < gradient.Length; k++)
				{
					gradient[k] = Math.Exp((0.0 - gradient[k] * gradient[k]) / GetColorWeight());
				}
				weights.Add(gradient);
			}
		}
		weights[5] = new double[4];
		return weights;
	}

	/// <summary>
	/// Measures curvature through the centre along four lines as 2 * centre minus the two opposite
	/// cell averages, then maps each value c to exp(-c²/textureWeight). Both cells on a line get
	/// that line's weight at their layout index. Example: if the centre, left and right averages
	/// are all 6, horizontal is 0 and its weight is 1.
	/// </summary>
	private List<double[]> ComputeTextureWeights(BicubicGrid grid)
	{
		if (grid == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738525));
		}
		double[] diagonal = new double[4];
		double[] vertical = new double[4];
		double[] antiDiagonal = new double[4];
		double[] horizontal = new double[4];
		double[] center = grid.SampleCellColor(3, 3);
		double[] topLeft = grid.SampleCellColor(2, 2);
		double[] bottomRight = grid.SampleCellColor(4, 4);
		double[] top = grid.SampleCellColor(3, 2);
		double[] bottom = grid.SampleCellColor(3, 4);
		double[] topRight = grid.SampleCellColor(4, 2);
		double[] bottomLeft = grid.SampleCellColor(2, 4);
		double[] left = grid.SampleCellColor(2, 3);
		double[] right = grid.SampleCellColor(4, 3);
		for (int i = 0; i < 4; i++)
		{
			diagonal[i] = 2.0 * center[i] - topLeft[i] - bottomRight[i];
			vertical[i] = 2.0 * center[i] - top[i] - bottom[i];
			antiDiagonal[i] = 2.0 * center[i] - topRight[i] - bottomLeft[i];
			horizontal[i] = 2.0 * center[i] - left[i] - right[i];
			diagonal[i] = Math.Exp(0.0 - diagonal[i] * diagonal[i] / GetTextureWeight());
			vertical[i] = Math.Exp(0.0 - vertical[i] * vertical[i] / GetTextureWeight());
			antiDiagonal[i] = Math.Exp(0.0 - antiDiagonal[i] * antiDiagonal[i] / GetTextureWeight());
			horizontal[i] = Math.Exp(0.0 - horizontal[i] * horizontal[i] / GetTextureWeight());
		}
		return new List<double[]>
		{
			new double[4],
			diagonal,
			vertical,
			antiDiagonal,
			horizontal,
			new double[4],
			horizontal,
			antiDiagonal,
			vertical,
			diagonal
		};
	}

	/// <summary>
	/// Fills the four caller-owned arrays with normalised weights, one entry per channel. Each
	/// neighbour's product of the three weights goes to the samples it borders: a corner to one, a
	/// side cell to two, hence the factor 2 in the total. The four weights therefore sum to 1 per
	/// channel.
	/// </summary>
	private void ComputeBlendWeights(BicubicGrid grid, double[] selfWeights, double[] previousWeights, double[] diagonalWeights, double[] aboveWeights)
	{
		if (grid == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923738520));
		}
		List<double> spatial = ComputeSpatialWeights(grid);
		List<double[]> color = ComputeColorWeights(grid);
		List<double[]> texture = ComputeTextureWeights(grid);
		List<double[]> combined = new List<double[]>();
		for (int i = 0; i < spatial.Count; i++)
		{
			double spatialValue = spatial[i];
			double[] colorValues = color[i];
			double[] textureValues = texture[i];
			double[] product = new double[4];
			for (int j = 0; j < 4; j++)
			{
				product[j] = spatialValue * colorValues[j] * textureValues[j];
			}
			combined.Add(product);
		}
		for (int k = 0; k < 4; k++)
		{
			double total = combined[1][k] + combined[3][k] + combined[7][k] + combined[9][k] + 2.0 * (combined[2][k] + combined[4][k] + combined[6][k] + combined[8][k]);
			// If every combined product is zero the total is zero, and the four weights are taken as
			// equal.
			if (total == 0.0)
			{
				selfWeights[k] = previousWeights[k] = diagonalWeights[k] = aboveWeights[k] = 0.25;
				continue;
			}
			// self takes right, bottom and bottom-right; previous takes left, bottom-left and
			// bottom; diagonal takes top-left, top and left; above takes top, top-right and right.
			selfWeights[k] = (combined[6][k] + combined[8][k] + combined[9][k]) / total;
			previousWeights[k] = (combined[4][k] + combined[7][k] + combined[8][k]) / total;
			diagonalWeights[k] = (combined[1][k] + combined[2][k] + combined[4][k]) / total;
			aboveWeights[k] = (combined[2][k] + combined[3][k] + combined[6][k]) / total;
		}
	}

	/// <summary>
	/// Samples the grid at the centre of cell (3,3) and at that point moved one unit left, up, and
	/// both, then blends the four samples with ComputeBlendWeights. The result carries the floored
	/// centre as its target coordinates.
	/// </summary>
	private ChannelState FilterPixel(BicubicGrid grid)
	{
		PatchSampler sampler = new PatchSampler();
		sampler.Grid = grid;
		BicubicGrid patch = sampler.Grid;
		double centerX;
		double centerY;
		patch.GetCellCenter(3, 3, out centerX, out centerY);
		double[] selfWeights = new double[4];
		double[] previousWeights = new double[4];
		double[] diagonalWeights = new double[4];
		double[] aboveWeights = new double[4];
		ComputeBlendWeights(grid, selfWeights, previousWeights, diagonalWeights, aboveWeights);
		SampleFunction sampleSelf = sampler.SampleSelf;
		SampleFunction samplePrevious = sampler.SamplePrevious;
		SampleFunction sampleDiagonal = sampler.SampleDiagonal;
		SampleFunction sampleAbove = sampler.SampleAbove;
		double[] self = sampleSelf(centerX, centerY);
		double[] previous = samplePrevious(centerX, centerY);
		double[] diagonal = sampleDiagonal(centerX, centerY);
		double[] above = sampleAbove(centerX, centerY);
		ChannelState result = new ChannelState();
		result.SetFirstInt((int)Math.Floor(centerX));
		result.SetSecondInt((int)Math.Floor(centerY));
		// Example: equal weights of 0.25 with samples 100, 104, 96 and 101 give 100.25, which is
		// stored as 100.
		result.SetFirstByte((byte)Math.Max(Math.Min((int)Math.Floor(selfWeights[0] * self[0] + previousWeights[0] * previous[0] + diagonalWeights[0] * diagonal[0] + aboveWeights[0] * above[0]), 255), 0));
		result.SetSecondByte((byte)Math.Max(Math.Min((int)Math.Floor(selfWeights[1] * self[1] + previousWeights[1] * previous[1] + diagonalWeights[1] * diagonal[1] + aboveWeights[1] * above[1]), 255), 0));
		result.SetThirdByte((byte)Math.Max(Math.Min((int)Math.Floor(selfWeights[2] * self[2] + previousWeights[2] * previous[2] + diagonalWeights[2] * diagonal[2] + aboveWeights[2] * above[2]), 255), 0));
		result.SetFourthByte((byte)Math.Max(Math.Min((int)Math.Floor(selfWeights[3] * self[3] + previousWeights[3] * previous[3] + diagonalWeights[3] * diagonal[3] + aboveWeights[3] * above[3]), 255), 0));
		return result;
	}
}
