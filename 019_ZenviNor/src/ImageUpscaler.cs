/*
 * Upscales a packed pixel array in two passes. A kernel resampler with a Lanczos filter first
 * resizes the pixels, and the result is split into four byte planes. Each plane is then refined by
 * sliding a 13-by-13 window over a copy, sampling every second pixel into a 7-by-7 Patch. The
 * refined value blends four surface interpolations around the patch's middle cell, weighted by
 * spatial, gradient and edge terms. That value is written at the middle cell's floored position,
 * and the planes are repacked as ARGB.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions;

internal sealed partial class ImageUpscaler : ResamplerBase3
{
	/// <summary>
	/// These denominators divide the squared distance, gradient and second difference inside the
	/// exponential weights below; larger values push the weights toward 1.
	/// </summary>
	static ImageUpscaler()
	{
		ImageUpscaler.SetSpatialDenominator(1981.000000001);
		ImageUpscaler.SetGradientDenominator(127.500000001);
		ImageUpscaler.SetEdgeDenominator(46.000000001);
	}

	protected static double GetSpatialDenominator()
	{
		return ImageUpscaler.spatialDenominator;
	}

	protected static void SetSpatialDenominator(double value)
	{
		ImageUpscaler.spatialDenominator = value;
	}

	protected static double GetGradientDenominator()
	{
		return ImageUpscaler.gradientDenominator;
	}

	protected static void SetGradientDenominator(double value)
	{
		ImageUpscaler.gradientDenominator = value;
	}

	protected static double GetEdgeDenominator()
	{
		return ImageUpscaler.edgeDenominator;
	}

	protected static void SetEdgeDenominator(double value)
	{
		ImageUpscaler.edgeDenominator = value;
	}

	public int[] Filter(int[] pixels, int scale, int width, int height)
	{
		if (pixels == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923412839));
		}
		KernelResampler2 resampler = new KernelResampler2(new LanczosFilter());
		PlaneSplitter splitter = new PlaneSplitter(resampler.Filter(pixels, scale, width, height), width);
		byte[][,] planes = new byte[][,]
		{
			splitter.Plane0(),
			splitter.Plane1(),
			splitter.Plane2(),
			splitter.Plane3()
		};
		for (int i = 0; i < planes.Length; i++)
		{
			this.ProcessPlane(planes[i], width, height);
		}
		return PixelBuffers.PackArgb(planes[0], planes[1], planes[2], planes[3], out width);
	}

	private void ProcessPlane(byte[,] plane, int width, int height)
	{
		// Windows read from this copy, so pixels written during this pass never feed later
		// windows; CopyPlane throws unless plane is exactly width by height.
		byte[,] source = new byte[width, height];
		this.CopyPlane(plane, source);
		// A window needs 13 pixels from its origin; a plane fewer than 13 wide or high is left
		// unchanged.
		for (int y = 0; y + 13 <= height; y++)
		{
			for (int x = 0; x + 13 <= width; x++)
			{
				ImageUpscaler.Patch patch = this.ExtractPatch(source, x, y);
				Point3D3 sample = this.ComputeSample(patch);
				// The target is the floored centre of cell (3, 3), x + 6.5 plus half a cell width,
				// so each window updates one pixel near its middle.
				plane[(int)sample.blom, (int)sample.blon] = (byte)sample.bloo;
			}
		}
	}

	private void CopyPlane(byte[,] source, byte[,] target)
	{
		if (source == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923412882));
		}
		if (target == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923412877));
		}
		int length = source.GetLength(0);
		int length2 = source.GetLength(1);
		if (length != target.GetLength(0) || length2 != target.GetLength(1))
		{
			throw new ImageException(ResourceStrings2.GetString(-923412872));
		}
		iaw.btac(source, target, (ulong)((long)(length2 * length)));
	}

	/// <summary>
	/// Point (column, row) reads plane[left + 2·column, top + 2·row] and sits at that pixel plus
	/// 0.5; for left = 4 the columns use pixels 4, 6, …, 16, hence the 13-pixel bounds check.
	/// </summary>
	private ImageUpscaler.Patch ExtractPatch(byte[,] plane, int left, int top)
	{
		if (plane == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923412957));
		}
		if (left + 13 > plane.GetLength(0) || top + 13 > plane.GetLength(1))
		{
			throw new ImageException(string.Format(ResourceStrings2.GetString(-923412952), left, top));
		}
		Point3D3[][] grid = new Point3D3[7][];
		for (int i = 0; i < grid.Length; i++)
		{
			grid[i] = new Point3D3[7];
		}
		for (int row = 0; row < 7; row++)
		{
			for (int column = 0; column < 7; column++)
			{
				grid[column][row] = new Point3D3
				{
					blom = (double)left + 2.0 * (double)column + 0.5,
					blon = (double)top + 2.0 * (double)row + 0.5,
					bloo = (double)plane[left + 2 * column, top + 2 * row]
				};
			}
		}
		return new ImageUpscaler.Patch(grid);
	}

	/// <summary>
	/// Slot 0 is a placeholder; slots 1 to 9 hold cells (2,2) to (4,4), row outer, so slot = 1 +
	/// 3(row − 2) + (column − 2), and slot 5, the middle cell, is zeroed. Neighbouring centres are
	/// 2 apart, giving exp(−4/1981.000000001) ≈ 0.998 for edge cells and exp(−8/1981.000000001) ≈
	/// 0.996 for corners.
	/// </summary>
	private List<double> ComputeSpatialWeights(ImageUpscaler.Patch patch)
	{
		if (patch == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923412500));
		}
		List<double> weights = new List<double>
		{
			0.0
		};
		double centerX;
		double centerY;
		patch.GetCellCenter(3, 3, out centerX, out centerY);
		for (int row = 2; row < 5; row++)
		{
			for (int column = 2; column < 5; column++)
			{
				double x;
				double y;
				patch.GetCellCenter(column, row, out x, out y);
				weights.Add(Math.Exp(-((x - centerX) * (x - centerX) + (y - centerY) * (y - centerY)) / ImageUpscaler.GetSpatialDenominator()));
			}
		}
		weights[5] = 0.0;
		return weights;
	}

	/// <summary>
	/// Uses the same slot layout; a zero gradient magnitude gives weight 1.
	/// </summary>
	private List<double> ComputeGradientWeights(ImageUpscaler.Patch patch)
	{
		if (patch == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923412495));
		}
		List<double> weights = new List<double>
		{
			0.0
		};
		for (int row = 2; row < 5; row++)
		{
			for (int column = 2; column < 5; column++)
			{
				double magnitude = patch.ComputeGradientMagnitude(column, row);
				weights.Add(Math.Exp(-(magnitude * magnitude) / ImageUpscaler.GetGradientDenominator()));
			}
		}
		weights[5] = 0.0;
		return weights;
	}

	/// <summary>
	/// Second differences of SampleCell values through the middle cell along four lines become
	/// exp(−d²/denominator); each line's weight goes to both cells on it, e.g. slots 1 and 9 for
	/// the diagonal. Middle 6 with neighbours 4 and 4 gives d = 4 and exp(−16/46) ≈ 0.71.
	/// </summary>
	private List<double> ComputeEdgeWeights(ImageUpscaler.Patch patch)
	{
		if (patch == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923412538));
		}
		double diagonal = Math.Abs(2.0 * patch.SampleCell(3, 3) - patch.SampleCell(2, 2) - patch.SampleCell(4, 4));
		double vertical = Math.Abs(2.0 * patch.SampleCell(3, 3) - patch.SampleCell(3, 2) - patch.SampleCell(3, 4));
		double antiDiagonal = Math.Abs(2.0 * patch.SampleCell(3, 3) - patch.SampleCell(4, 2) - patch.SampleCell(2, 4));
		double horizontal = Math.Abs(2.0 * patch.SampleCell(3, 3) - patch.SampleCell(2, 3) - patch.SampleCell(4, 3));
		diagonal = Math.Exp(-diagonal * diagonal / ImageUpscaler.GetEdgeDenominator());
		vertical = Math.Exp(-vertical * vertical / ImageUpscaler.GetEdgeDenominator());
		antiDiagonal = Math.Exp(-antiDiagonal * antiDiagonal / ImageUpscaler.GetEdgeDenominator());
		horizontal = Math.Exp(-horizontal * horizontal / ImageUpscaler.GetEdgeDenominator());
		return new List<double>
		{
			0.0,
			diagonal,
			vertical,
			antiDiagonal,
			horizontal,
			0.0,
			horizontal,
			antiDiagonal,
			vertical,
			diagonal
		};
	}

	/// <summary>
	/// Multiplies the three lists slot by slot. centerWeight sums cells (4,3), (3,4), (4,4);
	/// leftWeight (2,3), (2,4), (3,4); cornerWeight (2,2), (3,2), (2,3); upWeight (3,2), (4,2),
	/// (4,3). Edge slots fall in two groups and corner slots in one, so total counts edges twice
	/// and the four weights sum to 1. With every slot equal to c, total is 12c and each weight
	/// 0.25.
	/// </summary>
	private void ComputeBlendWeights(ImageUpscaler.Patch patch, out double centerWeight, out double leftWeight, out double cornerWeight, out double upWeight)
	{
		if (patch == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923412533));
		}
		List<double> spatial = this.ComputeSpatialWeights(patch);
		List<double> gradient = this.ComputeGradientWeights(patch);
		List<double> edge = this.ComputeEdgeWeights(patch);
		List<double> combined = new List<double>();
		double total = 0.0;
		for (int i = 0; i < spatial.Count; i++)
		{
			combined.Add(spatial[i] * gradient[i] * edge[i]);
		}
		total = combined[1] + combined[3] + combined[7] + combined[9] + 2.0 * (combined[2] + combined[4] + combined[6] + combined[8]);
		// If every combined weight is zero, total is zero, and the four weights are taken as equal.
		if (total == 0.0)
		{
			centerWeight = leftWeight = cornerWeight = upWeight = 0.25;
			return;
		}
		centerWeight = (combined[6] + combined[8] + combined[9]) / total;
		leftWeight = (combined[4] + combined[7] + combined[8]) / total;
		cornerWeight = (combined[1] + combined[2] + combined[4]) / total;
		upWeight = (combined[2] + combined[3] + combined[6]) / total;
	}

	/// <summary>
	/// Evaluates the surface anchored at grid point (3, 3) at the middle cell's centre and at that
	/// point moved one unit back in x, y or both. Each Interpolate result is clamped to 0..255 and
	/// the weights are non-negative and sum to 1, so blended stays in 0..255 before the byte
	/// conversion.
	/// </summary>
	private Point3D3 ComputeSample(ImageUpscaler.Patch patch)
	{
		ImageUpscaler.PatchContext context = new ImageUpscaler.PatchContext();
		context.Source = patch;
		double centerX;
		double centerY;
		double centerWeight;
		double leftWeight;
		double cornerWeight;
		double upWeight;
		this.ComputeBlendWeights(context.Source, out centerWeight, out leftWeight, out cornerWeight, out upWeight);
		context.Source.GetCellCenter(3, 3, out centerX, out centerY);
		ImageUpscaler.SurfaceFunction center = new ImageUpscaler.SurfaceFunction(context.SampleCenter);
		ImageUpscaler.SurfaceFunction left = new ImageUpscaler.SurfaceFunction(context.SampleLeft);
		ImageUpscaler.SurfaceFunction corner = new ImageUpscaler.SurfaceFunction(context.SampleCorner);
		ImageUpscaler.SurfaceFunction up = new ImageUpscaler.SurfaceFunction(context.SampleUp);
		double blended = centerWeight * center(centerX, centerY) + leftWeight * left(centerX, centerY) + cornerWeight * corner(centerX, centerY) + upWeight * up(centerX, centerY);
		return new Point3D3
		{
			blom = Math.Floor(centerX),
			blon = Math.Floor(centerY),
			bloo = Math.Max(Math.Min((byte)Math.Floor(blended), (byte)255), (byte)0)
		};
	}

	private static double spatialDenominator;

	private static double gradientDenominator;

	private static double edgeDenominator;

	/// <summary>
	/// Holds the patch so its samplers can be bound to SurfaceFunction delegates.
	/// </summary>
	private sealed class PatchContext
	{
		internal double SampleCenter(double x, double y)
		{
			return this.Source.Interpolate(3, 3, x, y);
		}

		internal double SampleLeft(double x, double y)
		{
			return this.Source.Interpolate(3, 3, x - 1.0, y);
		}

		internal double SampleCorner(double x, double y)
		{
			return this.Source.Interpolate(3, 3, x - 1.0, y - 1.0);
		}

		internal double SampleUp(double x, double y)
		{
			return this.Source.Interpolate(3, 3, x, y - 1.0);
		}

		public ImageUpscaler.Patch Source;
	}

	private sealed partial class Patch
	{
		/// <summary>
		/// shapeA and shapeB keep the basis denominators ((1 − a)·shapeA + a) and ((1 − b)·shapeB +
		/// b) positive at a = 0 or b = 0; shapeC splits each basis between its two terms; gain
		/// scales SampleCell.
		/// </summary>
		static Patch()
		{
			ImageUpscaler.Patch.SetShapeA(1E-09);
			ImageUpscaler.Patch.SetShapeB(24688.140000001);
			ImageUpscaler.Patch.SetShapeC(2.958360001);
			ImageUpscaler.Patch.SetGain(0.03);
		}

		/// <summary>
		/// Averages the four corner values of the cell and scales by gain: four corners of 200 give
		/// 6. Needs column + 1 and row + 1 inside the grid.
		/// </summary>
		public double SampleCell(int column, int row)
		{
			return (double)(this.grid[column][row].bloo + this.grid[column + 1][row].bloo + this.grid[column][row + 1].bloo + this.grid[column + 1][row + 1].bloo) / 4.0 * ImageUpscaler.Patch.GetGain();
		}

		public void GetCellCenter(int column, int row, out double x, out double y)
		{
			x = this.grid[column][row].blom + this.cellWidth / 2.0;
			y = this.grid[column][row].blon + this.cellHeight / 2.0;
		}

		/// <summary>
		/// Returns 0 outside columns and rows 2 to 4 of a 7-by-7 grid, where both limits are 5.
		/// Both loops use kernelX's first length, starting at column − 1 and row − 1, and the x and
		/// y sums combine as a Euclidean norm.
		/// </summary>
		public double ComputeGradientMagnitude(int column, int row)
		{
			if (column < 2 || row < 2 || column >= this.GetRowCount() || row >= this.GetColumnCount())
			{
				return 0.0;
			}
			double sumX = 0.0;
			double sumY = 0.0;
			for (int i = 0; i < this.kernelX.GetLength(0); i++)
			{
				for (int j = 0; j < this.kernelX.GetLength(0); j++)
				{
					sumX += this.SampleCell(j + column - 1, i + row - 1) * this.kernelX[j, i];
					sumY += this.SampleCell(j + column - 1, i + row - 1) * this.kernelY[j, i];
				}
			}
			return System.Math.Sqrt(sumX * sumX + sumY * sumY);
		}

		/// <summary>
		/// For each column but the last, throws when there are fewer than 3 columns or that column
		/// has fewer than 3 rows, or when a point's right, lower or diagonal neighbour is not
		/// strictly larger in the expected coordinate with the other shared to 1e-8; ExtractPatch's
		/// step-2 points pass.
		/// </summary>
		private void ValidateGrid(Point3D3[][] points)
		{
			int columnCount = points.Length;
			for (int i = 0; i < columnCount - 1; i++)
			{
				int rowCount = points[i].Length;
				if (columnCount < 3 || rowCount < 3)
				{
					throw new ImageException(string.Format(ResourceStrings2.GetString(-923413199), 3));
				}
				for (int j = 0; j < rowCount - 1; j++)
				{
					double x = points[i][j].blom;
					double y = points[i][j].blon;
					double nextX = points[i + 1][j].blom;
					double nextY = points[i + 1][j].blon;
					double belowX = points[i][j + 1].blom;
					double belowY = points[i][j + 1].blon;
					double diagonalX = points[i + 1][j + 1].blom;
					double diagonalY = points[i + 1][j + 1].blon;
					if (!(x < nextX) || !(System.Math.Abs(y - nextY) <= 1E-08) || !(System.Math.Abs(x - belowX) <= 1E-08) || !(y < belowY) || !(x < diagonalX) || !(y < diagonalY))
					{
						throw new ImageException(ResourceStrings2.GetString(-923412750));
					}
				}
			}
		}

		/// <summary>
		/// Each basis adds a term scaled by shapeC over ((1 − a)·shapeA + a) to one scaled by 1 −
		/// shapeC over ((1 − b)·shapeB + b); Basis0(0, 0) reduces to shapeC + (1 − shapeC) = 1.
		/// </summary>
		private static double Basis0(double a, double b)
		{
			return (1.0 - a) * (1.0 - a) * (a + ImageUpscaler.Patch.GetShapeA()) * (1.0 - b) * (1.0 - b) * (1.0 + b) * ImageUpscaler.Patch.GetShapeC() / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) + (1.0 + a) * (1.0 - a) * (1.0 - a) * (1.0 - b) * (1.0 - b) * (b + ImageUpscaler.Patch.GetShapeB()) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		private static double Basis1(double a, double b)
		{
			return (1.0 - a) * (1.0 - a) * (a + ImageUpscaler.Patch.GetShapeA()) * b * (1.0 + 2.0 * b - 2.0 * b * b) * ImageUpscaler.Patch.GetShapeC() / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) + (1.0 - a) * (1.0 - a) * (1.0 + a) * b * (3.0 * b - 2.0 * b * b + (1.0 - b) * ImageUpscaler.Patch.GetShapeB()) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		private static double Basis2(double a, double b)
		{
			return -((1.0 - a) * (1.0 - a) * (a + ImageUpscaler.Patch.GetShapeA()) * b * b * (1.0 - b) * ImageUpscaler.Patch.GetShapeC()) / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) - (1.0 - a) * (1.0 - a) * (1.0 + a) * b * b * (1.0 - b) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		private static double Basis3(double a, double b)
		{
			return a * (3.0 * a - 2.0 * a * a + (1.0 - a) * ImageUpscaler.Patch.GetShapeA()) * (1.0 - b) * (1.0 - b) * (1.0 + b) * ImageUpscaler.Patch.GetShapeC() / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) + a * (1.0 + 2.0 * a - 2.0 * a * a) * (1.0 - b) * (1.0 - b) * (b + ImageUpscaler.Patch.GetShapeB()) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		/// <summary>
		/// At a = b = 1 both denominators are 1 and every polynomial factor is 1, so Basis4(1, 1) =
		/// 1.
		/// </summary>
		private static double Basis4(double a, double b)
		{
			return a * (3.0 * a - 2.0 * a * a + (1.0 - a) * ImageUpscaler.Patch.GetShapeA()) * b * (1.0 + 2.0 * b - 2.0 * b * b) * ImageUpscaler.Patch.GetShapeC() / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) + a * (1.0 + 2.0 * a - 2.0 * a * a) * b * (3.0 * b - 2.0 * b * b + (1.0 - b) * ImageUpscaler.Patch.GetShapeB()) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		private static double Basis5(double a, double b)
		{
			return -(a * (3.0 * a - 2.0 * a * a + (1.0 - a) * ImageUpscaler.Patch.GetShapeA()) * b * b * (1.0 - b) * ImageUpscaler.Patch.GetShapeC()) / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) - a * (1.0 + 2.0 * a - 2.0 * a * a) * b * b * (1.0 - b) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		private static double Basis6(double a, double b)
		{
			return -(a * a * (1.0 - a) * (1.0 - b) * (1.0 - b) * (1.0 + b) * ImageUpscaler.Patch.GetShapeC()) / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) - a * a * (1.0 - a) * (1.0 - b) * (1.0 - b) * (b + ImageUpscaler.Patch.GetShapeB()) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		private static double Basis7(double a, double b)
		{
			return -(a * a * (1.0 - a) * b * (1.0 + 2.0 * b - 2.0 * b * b) * ImageUpscaler.Patch.GetShapeC()) / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) - a * a * (1.0 - a) * b * (3.0 * b - 2.0 * b * b + (1.0 - b) * ImageUpscaler.Patch.GetShapeB()) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		/// <summary>
		/// Both terms share a²(1 − a)·b²(1 − b), so Basis8 is 0 whenever a or b is 0 or 1.
		/// </summary>
		private static double Basis8(double a, double b)
		{
			return a * a * (1.0 - a) * b * b * (1.0 - b) * ImageUpscaler.Patch.GetShapeC() / ((1.0 - a) * ImageUpscaler.Patch.GetShapeA() + a) + a * a * (1.0 - a) * b * b * (1.0 - b) * (1.0 - ImageUpscaler.Patch.GetShapeC()) / ((1.0 - b) * ImageUpscaler.Patch.GetShapeB() + b);
		}

		public static double GetShapeA()
		{
			return ImageUpscaler.Patch.shapeA;
		}

		public static void SetShapeA(double value)
		{
			ImageUpscaler.Patch.shapeA = value;
		}

		public static double GetShapeB()
		{
			return ImageUpscaler.Patch.shapeB;
		}

		public static void SetShapeB(double value)
		{
			ImageUpscaler.Patch.shapeB = value;
		}

		public static double GetShapeC()
		{
			return ImageUpscaler.Patch.shapeC;
		}

		public static void SetShapeC(double value)
		{
			ImageUpscaler.Patch.shapeC = value;
		}

		public static double GetGain()
		{
			return ImageUpscaler.Patch.gain;
		}

		public static void SetGain(double value)
		{
			ImageUpscaler.Patch.gain = value;
		}

		/// <summary>
		/// Turns the offsets from grid point (column, row) into u and v by dividing by the cell
		/// size, sums interpolators[i, j](u, v) times the values at column + i, row + j for i, j
		/// from 0 to 2, and clamps to 0..255. SampleCenter gives u = v = 0.5; shifted samplers give
		/// 0.5 − 1/cellWidth or 0.5 − 1/cellHeight. Only offsets beyond one cell are rejected.
		/// </summary>
		public double Interpolate(int column, int row, double x, double y)
		{
			if (column < 1 || row < 1 || column + 3 > this.grid.Length || row + 3 > this.grid[row].Length)
			{
				throw new IndexOutOfRangeException(string.Format(ResourceStrings2.GetString(-923412781), column, row));
			}
			if (x - this.grid[column][row].blom > this.cellWidth || y - (double)this.grid[column][row].blon > this.cellHeight)
			{
				throw new ImageException(ResourceStrings2.GetString(-923412861));
			}
			double u = (x - (double)this.grid[column][row].blom) / this.cellWidth;
			double v = (y - (double)this.grid[column][row].blon) / this.cellHeight;
			double result = 0.0;
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					result += this.interpolators[i, j](u, v) * (double)this.grid[column + i][row + j].bloo;
				}
			}
			return System.Math.Max(System.Math.Min(result, 255.0), 0.0);
		}

		/// <summary>
		/// Grid size minus 2, which is 5 for a 7-by-7 patch.
		/// </summary>
		public int GetRowCount()
		{
			return this.grid.Length - 2;
		}

		public int GetColumnCount()
		{
			return this.grid[0].Length - 2;
		}

		private readonly double cellWidth;

		private readonly double cellHeight;

		private Point3D3[][] grid;

		/// <summary>
		/// Indexed [j, i], with j along columns, by ComputeGradientMagnitude.
		/// </summary>
		private double[,] kernelX;

		private double[,] kernelY;

		private readonly ImageUpscaler.Patch.Interpolator[,] interpolators;

		private static double shapeA;

		private static double shapeB;

		private static double shapeC;

		private static double gain;

		internal delegate double Interpolator(double p0, double p1);
	}

	private delegate double SurfaceFunction(double p0, double p1);
}
