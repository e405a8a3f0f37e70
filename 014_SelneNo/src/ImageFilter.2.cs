/*
 * Base for raster filters that keeps the filter's options, an owning MemoryTracker and a bounds
 * rectangle, and maps filter kinds to concrete filter classes. There are two factory pairs,
 * CreateFilter and CreateLegacyFilter, each taking either an ImageFilterType or a
 * FilterOptionsBase. The type-based versions return null for None; the options-based versions test
 * the runtime type of the options in a fixed order and throw ArgumentException when nothing
 * matches, and the legacy set recognizes fewer option types.
 */
using System;
using System.Runtime.CompilerServices;

using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal abstract partial class ImageFilter : DisposableObject, IDisposableRaster
{
	private MemoryTracker owner;

	private Rectangle bounds;

	private readonly FilterOptionsBase options;

	protected ImageFilter(FilterOptionsBase options)
	{
		// Null is refused here and the field is readonly, so GetOptions never returns null in
		// derived filters.
		if (options == null)
		{
			throw new global::System.ArgumentNullException(StringTable.GetString(1522771214));
		}
		this.options = options;
	}

	[SpecialName]
	public MemoryTracker GetOwner()
	{
		return this.owner;
	}

	[SpecialName]
	public void SetOwner(MemoryTracker value)
	{
		owner = value;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle data)
	{
		bounds = data;
	}

	protected FilterOptionsBase GetOptions()
	{
		return this.options;
	}

	/// <summary>
	/// Only BigRectangular, SmallRectangular and None are accepted, and any other value throws; the
	/// rectangular filters are built without options.
	/// </summary>
	public static ImageFilter CreateFilter(ImageFilterType filterType)
	{
		ImageFilter result;
		switch (filterType)
		{
		case ImageFilterType.BigRectangular:
			result = new fff();
			break;
		case ImageFilterType.SmallRectangular:
			result = new BoxBlurKernel();
			break;
		case ImageFilterType.None:
			result = null;
			break;
		default:
			throw new global::System.ArgumentException(StringTable.GetString(1522771443));
		}
		return result;
	}

	/// <summary>
	/// Types are tested in this order, so options deriving from more than one listed type get the
	/// first match. The rectangular filters are built without the options, all later kinds receive
	/// them, and null options match nothing and throw ArgumentException.
	/// </summary>
	public static ImageFilter CreateFilter(FilterOptionsBase options)
	{
		ImageFilter result;
		BigRectangularFilterOptions bigRectangularFilterOptions = options as BigRectangularFilterOptions;
		bool flag2 = bigRectangularFilterOptions != null;
		if (flag2)
		{
			result = new fff();
		}
		else
		{
			SmallRectangularFilterOptions smallRectangularFilterOptions = options as SmallRectangularFilterOptions;
			bool flag3 = smallRectangularFilterOptions != null;
			if (flag3)
			{
				result = new BoxBlurKernel();
			}
			else
			{
				MedianFilterOptions medianFilterOptions = options as MedianFilterOptions;
				bool flag4 = medianFilterOptions != null;
				if (flag4)
				{
					result = new MedianFilterProcessor(options);
				}
				else
				{
					DeconvolutionFilterOptions deconvolutionFilterOptions = options as DeconvolutionFilterOptions;
					bool flag5 = deconvolutionFilterOptions != null;
					if (flag5)
					{
						result = new DeconvolutionFilter(options);
					}
					else
					{
						ConvolutionFilterOptions convolutionFilterOptions = options as ConvolutionFilterOptions;
						bool flag6 = convolutionFilterOptions != null;
						if (flag6)
						{
							result = new ConvolutionFilter2(options);
						}
						else
						{
							BilateralSmoothingFilterOptions bilateralSmoothingFilterOptions = options as BilateralSmoothingFilterOptions;
							bool flag7 = bilateralSmoothingFilterOptions != null;
							if (flag7)
							{
								result = new BilateralFilter(options);
							}
							else
							{
								ClaheFilterOptions claheFilterOptions = options as ClaheFilterOptions;
								bool flag8 = claheFilterOptions != null;
								if (flag8)
								{
									result = new ClaheFilter(options);
								}
								else
								{
									AdaptiveWhiteStretchFilterOptions adaptiveWhiteStretchFilterOptions = options as AdaptiveWhiteStretchFilterOptions;
									bool flag9 = adaptiveWhiteStretchFilterOptions != null;
									if (flag9)
									{
										result = new gxg(options);
									}
									else
									{
										AutoWhiteBalanceFilterOptions autoWhiteBalanceFilterOptions = options as AutoWhiteBalanceFilterOptions;
										bool flag10 = autoWhiteBalanceFilterOptions != null;
										if (flag10)
										{
											result = new bkf(options);
										}
										else
										{
											ImageBlendingFilterOptions imageBlendingFilterOptions = options as ImageBlendingFilterOptions;
											bool flag11 = imageBlendingFilterOptions != null;
											if (flag11)
											{
												result = new BlendingFilter(options);
											}
											else
											{
												ShadowFilterOptions shadowFilterOptions = options as ShadowFilterOptions;
												bool flag12 = shadowFilterOptions != null;
												if (flag12)
												{
													result = new ShadowFilter(options);
												}
												else
												{
													throw new global::System.ArgumentException(StringTable.GetString(1522771439));
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Accepts the same values as the type-based CreateFilter but builds kkj and fmu instead.
	/// </summary>
	public static ImageFilter CreateLegacyFilter(ImageFilterType filterType)
	{
		ImageFilter result;
		switch (filterType)
		{
		case ImageFilterType.BigRectangular:
			result = new kkj();
			break;
		case ImageFilterType.SmallRectangular:
			result = new fmu();
			break;
		case ImageFilterType.None:
			result = null;
			break;
		default:
			throw new global::System.ArgumentException(StringTable.GetString(1522771443));
		}
		return result;
	}

	/// <summary>
	/// Covers only the first six option kinds that CreateFilter knows; CLAHE, adaptive white
	/// stretch, auto white balance, image blending and shadow options throw here.
	/// </summary>
	public static ImageFilter CreateLegacyFilter(FilterOptionsBase options)
	{
		BigRectangularFilterOptions bigRectangularFilterOptions = options as BigRectangularFilterOptions;
		bool flag = bigRectangularFilterOptions != null;
		ImageFilter result;
		if (flag)
		{
			result = new kkj();
		}
		else
		{
			SmallRectangularFilterOptions smallRectangularFilterOptions = options as SmallRectangularFilterOptions;
			bool flag2 = smallRectangularFilterOptions != null;
			if (flag2)
			{
				result = new fmu();
			}
			else
			{
				MedianFilterOptions medianFilterOptions = options as MedianFilterOptions;
				bool flag3 = medianFilterOptions != null;
				if (flag3)
				{
					result = new MedianFilter(options);
				}
				else
				{
					DeconvolutionFilterOptions deconvolutionFilterOptions = options as DeconvolutionFilterOptions;
					bool flag4 = deconvolutionFilterOptions != null;
					if (flag4)
					{
						result = new DeconvolutionFilter2(options);
					}
					else
					{
						ConvolutionFilterOptions convolutionFilterOptions = options as ConvolutionFilterOptions;
						bool flag5 = convolutionFilterOptions != null;
						if (flag5)
						{
							result = new ConvolutionFilterProcessor(options);
						}
						else
						{
							BilateralSmoothingFilterOptions bilateralSmoothingFilterOptions = options as BilateralSmoothingFilterOptions;
							bool flag6 = bilateralSmoothingFilterOptions != null;
							if (flag6)
							{
								result = new BilateralFilter2(options);
							}
							else
							{
								throw new global::System.ArgumentException(StringTable.GetString(1522771439));
							}
						}
					}
				}
			}
		}
		return result;
	}
}
