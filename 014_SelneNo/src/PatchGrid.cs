/*
 * Holds a grid of samples, each with an x, y position and four 16-bit channels, and answers the
 * resampler's queries: averaged cell values, cell centres, gradient magnitudes and interpolated
 * channels. Interpolate weights a 3x3 block of samples with the nine functions in weightFunctions,
 * evaluated at the normalised offset from the block's first sample. The Basis formulas each mix
 * two rational terms by the static blend factor. Samples and cells are indexed [x, y].
 */
using System;
using SelneNo.CoreExceptions;

internal sealed partial class KernelResampler
{
	private sealed class PatchGrid
	{
		internal static class KernelTable
		{
			public static WeightFunction Kernel1;

			public static WeightFunction Kernel2;

			public static WeightFunction Kernel3;

			public static WeightFunction Kernel4;

			public static WeightFunction Kernel5;

			public static WeightFunction Kernel6;

			public static WeightFunction Kernel7;

			public static WeightFunction Kernel8;

			public static WeightFunction Kernel9;
		}

		internal delegate double WeightFunction(double p0, double p1);

		private readonly double cellWidth;

		private readonly double cellHeight;

		/// <summary>
		/// Indexed [i, j] like the 3x3 block Interpolate reads, with i the x offset and j the y
		/// offset from the block's first sample.
		/// </summary>
		private readonly WeightFunction[,] weightFunctions;

		/// <summary>
		/// Indexed [x, y]. ValueOne and ValueTwo are the position, and ValueThree to ValueSix are
		/// the channels. Cell (a, b) spans samples a..a+1 and b..b+1.
		/// </summary>
		private SixValueSettings[,] samples;

		private double[,] gradientKernelX;

		private double[,] gradientKernelY;

		/// <summary>
		/// These four statics feed the Basis formulas and GetCellValues and are shared by every
		/// grid, so a setter changes all later evaluations.
		/// </summary>
		private static double horizontalBias;

		private static double verticalBias;

		private static double blendFactor;

		private static double valueScale;

		static PatchGrid()
		{
			SetHorizontalBias(1.0000000000000001E-09);
			SetVerticalBias(24688.140000001);
			SetBlendFactor(2.958360001);
			SetValueScale(0.03);
		}

		public static double GetHorizontalBias()
		{
			return horizontalBias;
		}

		public static void SetHorizontalBias(double a)
		{
			horizontalBias = a;
		}

		public static double GetVerticalBias()
		{
			return verticalBias;
		}

		public static void SetVerticalBias(double a)
		{
			verticalBias = a;
		}

		public static double GetBlendFactor()
		{
			return blendFactor;
		}

		public static void SetBlendFactor(double a)
		{
			blendFactor = a;
		}

		public static double GetValueScale()
		{
			return valueScale;
		}

		public static void SetValueScale(double a)
		{
			valueScale = a;
		}

		public int GetCellCountX()
		{
			// A 7x7 grid reports 5, which is the upper bound ComputeGradientMagnitude checks.
			return checked(samples.GetLength(0) - 2);
		}

		public int GetCellCountY()
		{
			return checked(samples.GetLength(1) - 2);
		}

		/// <summary>
		/// Reads the 3x3 block samples[a..a+2, b..b+2], so a and b must be at least 1 and leave two
		/// samples beyond them. The point is taken relative to samples[a, b] and divided by the
		/// cell size. At the centre from GetCellCenter(a, b) that gives (0.5, 0.5), and a shift of
		/// -1 lowers x by 1 / cellWidth. Sums are clamped to 0..65535.
		/// </summary>
		public double[] Interpolate(int a, int b, double c, double g)
		{
			checked
			{
				if (a < 1 || b < 1 || a + 3 > samples.GetLength(0) || b + 3 > samples.GetLength(1))
				{
					throw new IndexOutOFRangeException(string.Format(StringDecoder.DecodeString(312824830), a, b));
				}
				// Only points more than one cell past the first sample are rejected. A point
				// before it passes and gives a negative offset.
				if (c - samples[a, b].GetValueOne() > cellWidth || g - samples[a, b].GetValueTwo() > cellHeight)
				{
					throw new ImageException(StringDecoder.DecodeString(312824750));
				}
				double num = (c - samples[a, b].GetValueOne()) / cellWidth;
				double num2 = (g - samples[a, b].GetValueTwo()) / cellHeight;
				double[] array = new double[4];
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++)
					{
						SixValueSettings val = samples[a + i, b + j];
						double num3 = weightFunctions[i, j](num, num2);
						array[0] += num3 * val.GetValueThree();
						array[1] += num3 * val.GetValueFour();
						array[2] += num3 * val.GetValueFive();
						array[3] += num3 * val.GetValueSix();
					}
				}
				for (int k = 0; k < 4; k++)
				{
					array[k] = Math.Max(Math.Min(array[k], 65535.0), 0.0);
				}
				return array;
			}
		}

		/// <summary>
		/// Averages the 2x2 samples starting at (a, b) and scales the result by ValueScale. For
		/// example, 1000, 1000, 2000 and 2000 give 1500 * 0.03 = 45. Indices outside samples throw
		/// from the array access.
		/// </summary>
		public double[] GetCellValues(int a, int b)
		{
			double[] array = new double[4];
			checked
			{
				array[0] = (samples[a, b].GetValueThree() + samples[a + 1, b].GetValueThree() + samples[a, b + 1].GetValueThree() + samples[a + 1, b + 1].GetValueThree()) / 4.0 * GetValueScale();
				array[1] = (samples[a, b].GetValueFour() + samples[a + 1, b].GetValueFour() + samples[a, b + 1].GetValueFour() + samples[a + 1, b + 1].GetValueFour()) / 4.0 * GetValueScale();
				array[2] = (samples[a, b].GetValueFive() + samples[a + 1, b].GetValueFive() + samples[a, b + 1].GetValueFive() + samples[a + 1, b + 1].GetValueFive()) / 4.0 * GetValueScale();
				array[3] = (samples[a, b].GetValueSix() + samples[a + 1, b].GetValueSix() + samples[a, b + 1].GetValueSix() + samples[a + 1, b + 1].GetValueSix()) / 4.0 * GetValueScale();
				return array;
			}
		}

		public void GetCellCenter(int a, int b, out double c, out double g)
		{
			checked
			{
				c = samples[a, b].GetValueOne() + cellWidth / 2.0;
				g = samples[a, b].GetValueTwo() + cellHeight / 2.0;
			}
		}

		/// <summary>
		/// Convolves cell values starting at (a - 1, b - 1) with gradientKernelX and
		/// gradientKernelY over gradientKernelX's first length each way, then returns sqrt(gx² +
		/// gy²) per channel.
		/// </summary>
		public double[] ComputeGradientMagnitude(int a, int b)
		{
			double[] array = new double[4];
			// Cells outside 2..count-1 get zeros, which ComputeGradientWeights turns into a weight
			// of 1.
			if (a < 2 || b < 2 || a >= GetCellCountX() || b >= GetCellCountY())
			{
				return array;
			}
			double[] array2 = new double[4];
			double[] array3 = new double[4];
			for (int num = 0; num < gradientKernelX.GetLength(0); num++)
			{
				for (int num2 = 0; num2 < gradientKernelX.GetLength(0); num2++)
				{
					double[] array4 = GetCellValues(num2 + a - 1, num + b - 1);
					double[] array5 = GetCellValues(num2 + a - 1, num + b - 1);
					double num3 = gradientKernelX[num2, num];
					double num4 = gradientKernelY[num2, num];
					for (int i = 0; i < 4; i++)
					{
						array2[i] += array4[i] * num3;
						array3[i] += array5[i] * num4;
					}
				}
			}
			for (int j = 0; j < 4; j++)
			{
				array[j] = Math.Sqrt(array2[j] * array2[j] + array3[j] * array3[j]);
			}
			return array;
		}

		/// <summary>
		/// Each Basis sums a term scaled by BlendFactor and one scaled by 1 - BlendFactor, dividing
		/// them by (1 - a) * HorizontalBias + a and (1 - b) * VerticalBias + b. At (0, 0) the bias
		/// factors cancel, so Basis1 gives BlendFactor + (1 - BlendFactor) = 1. The checked blocks
		/// do not affect double arithmetic.
		/// </summary>
		private static double Basis1(double a, double b)
		{
			double num = 1.0 - a;
			double num2 = 1.0;
			double num3 = a;
			double num4 = 1.0 - b;
			checked
			{
				return num * (num2 - num3) * (a + GetHorizontalBias()) * (num4 * num4) * (1.0 + b) * GetBlendFactor() / ((1.0 - a) * GetHorizontalBias() + a) + (1.0 + a) * (1.0 - a) * (1.0 - a) * (1.0 - b) * (1.0 - b) * (b + GetVerticalBias()) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		private static double Basis2(double a, double b)
		{
			double num = 1.0 - a;
			double num2 = 1.0;
			double num3 = a;
			checked
			{
				return num * (num2 - num3) * (a + GetHorizontalBias()) * b * (1.0 + 2.0 * b - 2.0 * b * b) * GetBlendFactor() / ((1.0 - a) * GetHorizontalBias() + a) + (1.0 - a) * (1.0 - a) * (1.0 + a) * b * (3.0 * b - 2.0 * b * b + (1.0 - b) * GetVerticalBias()) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		private static double Basis3(double a, double b)
		{
			double num = 1.0 - a;
			double num2 = 1.0;
			double num3 = a;
			checked
			{
				return 0.0 - (num * (num2 - num3) * (a + GetHorizontalBias()) * b * b * (1.0 - b) * GetBlendFactor()) / ((1.0 - a) * GetHorizontalBias() + a) - (1.0 - a) * (1.0 - a) * (1.0 + a) * b * b * (1.0 - b) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		private static double Basis4(double a, double b)
		{
			double num = a;
			double num2 = 3.0 * a;
			double num3 = a;
			double num4 = 1.0 - b;
			checked
			{
				return num * (num2 - 2.0 * num3 * a + (1.0 - a) * GetHorizontalBias()) * (num4 * num4) * (1.0 + b) * GetBlendFactor() / ((1.0 - a) * GetHorizontalBias() + a) + a * (1.0 + 2.0 * a - 2.0 * a * a) * (1.0 - b) * (1.0 - b) * (b + GetVerticalBias()) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		/// <summary>
		/// At (1, 1) both terms reduce to their blend weights, so Basis5 gives 1 there.
		/// </summary>
		private static double Basis5(double a, double b)
		{
			double num = a;
			double num2 = 3.0 * a;
			double num3 = a;
			checked
			{
				return num * (num2 - 2.0 * num3 * a + (1.0 - a) * GetHorizontalBias()) * b * (1.0 + 2.0 * b - 2.0 * b * b) * GetBlendFactor() / ((1.0 - a) * GetHorizontalBias() + a) + a * (1.0 + 2.0 * a - 2.0 * a * a) * b * (3.0 * b - 2.0 * b * b + (1.0 - b) * GetVerticalBias()) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		private static double Basis6(double a, double b)
		{
			double num = a;
			double num2 = 3.0 * a;
			double num3 = a;
			checked
			{
				return 0.0 - (num * (num2 - 2.0 * num3 * a + (1.0 - a) * GetHorizontalBias()) * b * b * (1.0 - b) * GetBlendFactor()) / ((1.0 - a) * GetHorizontalBias() + a) - a * (1.0 + 2.0 * a - 2.0 * a * a) * b * b * (1.0 - b) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		private static double Basis7(double a, double b)
		{
			double num = a;
			double num2 = a;
			double num3 = 1.0;
			double num4 = 1.0 - b;
			checked
			{
				return 0.0 - (num * num2 * (num3 - a) * (num4 * num4) * (1.0 + b) * GetBlendFactor()) / ((1.0 - a) * GetHorizontalBias() + a) - a * a * (1.0 - a) * (1.0 - b) * (1.0 - b) * (b + GetVerticalBias()) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		private static double Basis8(double a, double b)
		{
			double num = a;
			double num2 = a;
			double num3 = 1.0;
			checked
			{
				return 0.0 - (num * num2 * (num3 - a) * b * (1.0 + 2.0 * b - 2.0 * b * b) * GetBlendFactor()) / ((1.0 - a) * GetHorizontalBias() + a) - a * a * (1.0 - a) * b * (3.0 * b - 2.0 * b * b + (1.0 - b) * GetVerticalBias()) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		/// <summary>
		/// Both terms carry a²(1 - a)b²(1 - b), so the result is zero whenever a or b is 0 or 1.
		/// </summary>
		private static double Basis9(double a, double b)
		{
			double num = a;
			double num2 = a;
			double num3 = 1.0;
			checked
			{
				return num * num2 * (num3 - a) * b * b * (1.0 - b) * GetBlendFactor() / ((1.0 - a) * GetHorizontalBias() + a) + a * a * (1.0 - a) * b * b * (1.0 - b) * (1.0 - GetBlendFactor()) / ((1.0 - b) * GetVerticalBias() + b);
			}
		}

		/// <summary>
		/// Requires at least 3x3 samples in a monotone lattice. x must rise along the first index
		/// with y equal to within 1e-8, y must rise along the second index with x equal, and both
		/// must rise diagonally. BuildPatchGrid's 7x7 output meets this, with x stepping by 2 along
		/// j and y along i.
		/// </summary>
		private void ValidateSamples(SixValueSettings[,] a)
		{
			int length = a.GetLength(0);
			checked
			{
				int length2 = a.GetLength(1);
				if (length < 3 || length2 < 3)
				{
					throw new ImageException(string.Format(StringDecoder.DecodeString(312824756), 3));
				}
				for (int i = 0; i < length - 1; i++)
				{
					for (int j = 0; j < length2 - 1; j++)
					{
						if (a[i, j].GetValueOne() >= a[i + 1, j].GetValueOne() || Math.Abs(a[i, j].GetValueTwo() - a[i + 1, j].GetValueTwo()) > 1E-08 || Math.Abs(a[i, j].GetValueOne() - a[i, j + 1].GetValueOne()) > 1E-08 || a[i, j].GetValueTwo() >= a[i, j + 1].GetValueTwo() || a[i, j].GetValueOne() >= a[i + 1, j + 1].GetValueOne() || a[i, j].GetValueTwo() >= a[i + 1, j + 1].GetValueTwo())
						{
							throw new ImageException(StringDecoder.DecodeString(312824695));
						}
					}
				}
			}
		}
	}
}
