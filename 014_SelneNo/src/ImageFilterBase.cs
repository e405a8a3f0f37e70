/*
 * Base for pixel filters: it holds the options, which cannot be null, a bounds rectangle and an
 * externally assigned buffer pool. Its static factories map a filter type value or an options
 * object to a concrete filter. The options factories test types in a fixed order, and the first
 * match wins. The legacy factories mirror the current ones with different classes and recognise
 * fewer options types.
 */
using System;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

internal abstract class ImageFilterBase : DisposableObject, IPixelSource
{
    /// <summary>
    /// Not set by the constructor; it stays null until MemoryMgr is assigned.
    /// </summary>
    private BufferPool2 memoryManager;
    /// <summary>
    /// Stored as given, with no validation, until SetBounds replaces it.
    /// </summary>
    private Rectangle bounds;
    private readonly FilterOptionsBase options;

    protected ImageFilterBase(FilterOptionsBase options)
    {
        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }

        this.options = options;
    }

    public BufferPool2 MemoryMgr
    {
        get { return memoryManager; }
        set { memoryManager = value; }
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle rectangle)
    {
        bounds = rectangle;
    }

    protected FilterOptionsBase GetOptions()
    {
        return this.options;
    }

    /// <summary>
    /// None yields null rather than a filter, so callers must handle null; values outside the
    /// listed cases throw.
    /// </summary>
    public static ImageFilterBase CreateFilter(ImageFilterType filterType)
    {
        switch (filterType)
        {
            case ImageFilterType.BigRectangular:
                return new cce();
            case ImageFilterType.SmallRectangular:
                return new fpq();
            case ImageFilterType.None:
                return null;
            default:
                throw new ArgumentException("Invalid filter type");
        }
    }

    /// <summary>
    /// The rectangular filters are built without the options, while every other filter receives
    /// them. A null argument matches no is test and ends in the ArgumentException below.
    /// </summary>
    public static ImageFilterBase CreateFilter(FilterOptionsBase filterOptions)
    {
        if (filterOptions is BigRectangularFilterOptions)
        {
            return new cce();
        }

        if (filterOptions is SmallRectangularFilterOptions)
        {
            return new fpq();
        }

        if (filterOptions is MedianFilterOptions)
        {
            return new MedianFilter(filterOptions);
        }

        if (filterOptions is DeconvolutionFilterOptions)
        {
            return new DeconvolutionProcessor(filterOptions);
        }

        if (filterOptions is ConvolutionFilterOptions)
        {
            return new ConvolutionFilter4(filterOptions);
        }

        if (filterOptions is BilateralSmoothingFilterOptions)
        {
            return new BilateralFilter(filterOptions);
        }

        if (filterOptions is ClaheFilterOptions)
        {
            return new ClaheFilter(filterOptions);
        }

        // AdaptiveWhiteStretchFilter casts its options to exactly this type, so this pairing
        // satisfies its constructor check.
        if (filterOptions is AdaptiveWhiteStretchFilterOptions)
        {
            return new AdaptiveWhiteStretchFilter(filterOptions);
        }

        if (filterOptions is AutoWhiteBalanceFilterOptions)
        {
            return new WhiteBalanceFilter(filterOptions);
        }

        if (filterOptions is ImageBlendingFilterOptions)
        {
            return new BlendingFilter(filterOptions);
        }

        if (filterOptions is ShadowFilterOptions)
        {
            return new ShadowFilter(filterOptions);
        }

        throw new ArgumentException("Unknown FilterOptions type.");
    }

    /// <summary>
    /// Same enum mapping as CreateFilter, but returning the legacy classes.
    /// </summary>
    public static ImageFilterBase CreateLegacyFilter(ImageFilterType filterType)
    {
        switch (filterType)
        {
            case ImageFilterType.BigRectangular:
                return new htk();
            case ImageFilterType.SmallRectangular:
                return new bev();
            case ImageFilterType.None:
                return null;
            default:
                throw new ArgumentException("Invalid filter type");
        }
    }

    /// <summary>
    /// Recognises only six options types; CLAHE, adaptive white stretch, auto white balance,
    /// blending and shadow options throw here.
    /// </summary>
    public static ImageFilterBase CreateLegacyFilter(FilterOptionsBase filterOptions)
    {
        if (filterOptions is BigRectangularFilterOptions)
        {
            return new htk();
        }

        if (filterOptions is SmallRectangularFilterOptions)
        {
            return new bev();
        }

        if (filterOptions is MedianFilterOptions)
        {
            return new dmo(filterOptions);
        }

        if (filterOptions is DeconvolutionFilterOptions)
        {
            return new DeconvolutionFilter(filterOptions);
        }

        if (filterOptions is ConvolutionFilterOptions)
        {
            return new ConvolutionFilter3(filterOptions);
        }

        if (filterOptions is BilateralSmoothingFilterOptions)
        {
            return new BilateralSmoothingFilter(filterOptions);
        }

        throw new ArgumentException("Unknown FilterOptions type.");
    }
}
