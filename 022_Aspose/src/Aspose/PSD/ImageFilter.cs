/*
 * Base for image filters. It holds the options the filter was built from, plus bounds, a block
 * kind, a strength, an integer kernel and a weights region. Two factories map a filter type or an
 * options subclass to a concrete filter. The kernel sum, width and height read the kernel that a
 * subclass stores with SetKernel, and they throw ArgumentException if none is set.
 */
using System;

namespace Aspose.PSD
{
	internal abstract class ImageFilter : DisposableObject, IInfoHolder
	{
		protected readonly Aspose.PSD.ImageFilters.FilterOptions.FilterOptionsBase options;

		private int kernelSum;

		private BlockKind blockKind;

		private Rectangle bounds;

		private double strength;

		private int[,] kernel;

		private RegionPixels weights;

		protected ImageFilter(Aspose.PSD.ImageFilters.FilterOptions.FilterOptionsBase options)
		{
			this.options = options;
		}

		/// <summary>
		/// Falls back to BlockKind.qvg when no kind has been set.
		/// </summary>
		public BlockKind Options()
		{
			BlockKind result = blockKind;
			if (null == result)
			{
				return BlockKind.qvg;
			}
			return result;
		}

		public void Options(BlockKind value)
		{
			blockKind = value;
		}

		public Rectangle GetBounds()
		{
			return bounds;
		}

		public void SetBounds(Rectangle value)
		{
			bounds = value;
		}

		/// <summary>
		/// The sum is computed on first use and cached in kernelSum, where 0 means not yet
		/// computed. A kernel summing to 0 is therefore re-summed on each call and still yields 0.
		/// A kernel set after a nonzero sum is cached does not change the returned sum. Example:
		/// {{1,2},{3,4}} gives 10.
		/// </summary>
		public int GetKernelSum()
		{
			if (kernelSum == 0)
			{
				if (GetKernel() == null)
				{
					throw new ArgumentException("filter kernel is not initialized");
				}
				for (int i = 0; i < GetKernel().GetLength(0); i++)
				{
					for (int j = 0; j < GetKernel().GetLength(1); j++)
					{
						kernelSum += GetKernel()[i, j];
					}
				}
			}
			return kernelSum;
		}

		/// <summary>
		/// Width is the kernel's first dimension and height is its second.
		/// </summary>
		public int GetKernelWidth()
		{
			if (null == GetKernel())
			{
				throw new ArgumentException("filter kernel is not initialized");
			}
			return GetKernel().GetLength(0);
		}

		public int GetKernelHeight()
		{
			if (null == GetKernel())
			{
				throw new ArgumentException("filter kernel is not initialized");
			}
			return GetKernel().GetLength(1);
		}

		protected double GetStrength()
		{
			return strength;
		}

		protected void SetStrength(double value)
		{
			strength = value;
		}

		protected int[,] GetKernel()
		{
			return kernel;
		}

		protected void SetKernel(int[,] value)
		{
			kernel = value;
		}

		protected RegionPixels GetWeights()
		{
			return weights;
		}

		protected void SetWeights(RegionPixels value)
		{
			weights = value;
		}

		/// <summary>
		/// None yields null, so callers must handle a missing filter; any other unlisted value
		/// throws.
		/// </summary>
		public static ImageFilter Create(Aspose.PSD.ImageFilterType filterType)
		{
			switch (filterType)
			{
			case Aspose.PSD.ImageFilterType.BigRectangular:
				return new BoxFilter5x5();
			case Aspose.PSD.ImageFilterType.SmallRectangular:
				return new ebq();
			case Aspose.PSD.ImageFilterType.None:
				return null;
			default:
				throw new ArgumentException("filterID");
			}
		}

		/// <summary>
		/// Tests the options types in order and returns the first match, and options of any other
		/// type throw. The two rectangular filters are built without the options, while the others
		/// receive them.
		/// </summary>
		public static ImageFilter CreateFrom(Aspose.PSD.ImageFilters.FilterOptions.FilterOptionsBase filterOptions)
		{
			if (filterOptions is Aspose.PSD.ImageFilters.FilterOptions.BigRectangularFilterOptions)
			{
				return new BoxFilter5x5();
			}
			if (filterOptions is Aspose.PSD.ImageFilters.FilterOptions.SmallRectangularFilterOptions)
			{
				return new ebq();
			}
			if (filterOptions is Aspose.PSD.ImageFilters.FilterOptions.MedianFilterOptions)
			{
				return new aob(filterOptions);
			}
			if (filterOptions is Aspose.PSD.ImageFilters.FilterOptions.GaussWienerFilterOptions)
			{
				return new GaussWienerFilter(filterOptions);
			}
			if (filterOptions is Aspose.PSD.ImageFilters.FilterOptions.MotionWienerFilterOptions)
			{
				return new MotionWienerFilter(filterOptions);
			}
			if (filterOptions is Aspose.PSD.ImageFilters.FilterOptions.GaussianBlurFilterOptions)
			{
				return new GaussianBlurProcessor(filterOptions);
			}
			if (filterOptions is Aspose.PSD.ImageFilters.FilterOptions.SharpenFilterOptions)
			{
				return new tk(filterOptions);
			}
			if (filterOptions is Aspose.PSD.ImageFilters.FilterOptions.BilateralSmoothingFilterOptions)
			{
				return new BilateralSmoothingFilter(filterOptions);
			}
			throw new ArgumentException("filterID");
		}

		/// <summary>
		/// Returns true only when every nonzero entry equals 1 and at least one entry is nonzero.
		/// Examples: {{0,1},{1,1}} is true, {{0,2}} is false and all zeros is false. It stops at
		/// the first nonzero entry other than 1, and it needs a kernel to be set.
		/// </summary>
		protected bool HasBinaryKernel()
		{
			bool result = false;
			for (int i = 0; i < GetKernel().GetLength(0); i++)
			{
				for (int j = 0; j < GetKernel().GetLength(1); j++)
				{
					if (GetKernel()[i, j] != 0)
					{
						result = GetKernel()[i, j] == 1;
						if (!result)
						{
							return false;
						}
					}
				}
			}
			return result;
		}
	}
}
