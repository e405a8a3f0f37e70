/*
 * Draws a drop shadow for an image. Non-background pixels are turned into shadow color, blurred
 * with a Gaussian filter, and copied back shifted by the configured offset, after which the
 * original opaque pixels are laid back on top. MergePixels drives these steps on the src and dst
 * buffers using FillShadowPixels, a Gaussian blur filter read region by region, and
 * CopyOpaquePixels. ShadowFilterOptions supplies the color, background, opacity, blur size and
 * sigma, and the X and Y offsets.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.ImageFilters.FilterOptions;

/// <summary>
/// Represents the shadow filter without border
/// </summary>
sealed class ShadowFilter : PixelBufferSource
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ShadowFilter"/> class.
    /// </summary>
    /// <param name="options">The options.</param>
    public ShadowFilter(FilterOptionsBase options)
        : base(options)
    {
        // MergePixels needs ShadowFilterOptions here, because any other options type leaves this
        // field null.
        this.options = options as ShadowFilterOptions;
    }

    private readonly ShadowFilterOptions options;

    // draw shadow colors from
    // "image data" to "color" image instead of "data" with opacity
    public static void FillShadowPixels(System.Collections.Generic.IList<int> rSrc, System.Collections.Generic.IList<int> rDst, SelneNo.Color colShadow, SelneNo.Color colBackground, float opacity)
    {
        // An empty shadow color means a grayscale copy of the source is drawn instead. This is
        // read before the color is rebuilt with the scaled alpha.
        bool drawSrc = colShadow.IsEmpty;
        colShadow = SelneNo.Color.FromArgb((byte)(colShadow.A * opacity), colShadow.R, colShadow.G, colShadow.B);
        int shadow = colShadow.ToArgb();
        int background = colBackground.ToArgb();
        for (int i = 0; i < rSrc.Count; i++)
        {
            int argb = rSrc[i];
            // Pixels equal to the background, or with zero alpha, leave dst unchanged.
            if (argb != background)
            {
                int a = (argb >> 24) & 0xff;
                if (a != 0)
                {
                    if (drawSrc)
                    {
                        int r1 = (argb >> 16) & 0xff;
                        int g1 = (argb >> 8) & 0xff;
                        int b1 = argb & 0xff;

                        // converts to grayscale
                        byte v = (byte)(0.2126 * r1 + 0.7152 * g1 + 0.0722 * b1);

                        // Alpha is scaled by opacity, so alpha 200 at opacity 0.5 gives 100. Pure
                        // red (255, 0, 0) gives a gray value of 54.
                        rDst[i] = ((byte)(a * opacity) << 24) | (v << 16) | (v << 8) | v;
                    }
                    else
                    {
                        rDst[i] = shadow;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Copies into rSrc each pixel of rDst that is non-zero with non-zero alpha, looping over
    /// rSrc.Count. MergePixels passes dst first and src second, so the original image is laid over
    /// the shadow.
    /// </summary>
    public void CopyOpaquePixels(System.Collections.Generic.IList<int> rSrc, System.Collections.Generic.IList<int> rDst)
    {
        int length = rSrc.Count;
        for (int i = 0; i < length; i++)
        {
            int argb = rDst[i];
            if (argb != 0)
            {
                int a = (argb >> 24) & 0xff;
                if (a != 0)
                {
                    int r1 = (argb >> 16) & 0xff;
                    int g1 = (argb >> 8) & 0xff;
                    int b1 = argb & 0xff;
                    rSrc[i] = (a << 24) | (r1 << 16) | (g1 << 8) | b1;
                }
            }
        }
    }

    protected override void MergePixels(IList<int> src, IList<int> dst)
    {
        Rectangle rectangle;
        // The blur keeps alpha and skips border processing, and it shares this filter's memory
        // manager and bounds.
        var filter = (PixelBufferSource)ImageFilterBase.CreateFilter((FilterOptionsBase)new GaussianBlurFilterOptions(this.options.Size, this.options.Sigma) { IgnoreAlpha = false, BordersProcessing = false });
        filter.MemoryMgr = this.MemoryMgr;
        filter.SetBounds(this.GetBounds());

        FillShadowPixels(src, dst, this.options.Color, this.options.Background, this.options.Opacity);

        // dst must be an int array for this cast. The blur reads the shadow pixels that were just
        // written into dst.
        foreach (ClipRegion region in filter.ReadPixels(this.GetBounds(), (int[])dst))
        {
            rectangle = region.GetBounds();
            var data = region.GetIndices();

            float offsetX = this.options.OffsetX;
            float offsetY = this.options.OffsetY;

            // Offsets are truncated toward zero to whole pixels. For example, width 100 with
            // offsetX 5 and offsetY -3 copies 95 pixels per row, starting from blurred row 3, into
            // dst starting at row 0, column 5.
            int sizeW = rectangle.Width - (int)Math.Abs(offsetX);
            int sizeH = rectangle.Height - (int)Math.Abs(offsetY);

            int offY = (int)Math.Max(0, -offsetY);
            int dstOffsetY = (int)Math.Max(0, offsetY);

            int posSrc = (int)Math.Max(0, -offsetX) + offY * rectangle.Width;
            int posDst = (int)Math.Max(0, offsetX) + dstOffsetY * rectangle.Width;

            for (int y = 0; y < sizeH; y++)
            {
                ArrayUtils.CopyElements<int>(data, posSrc, dst, posDst, sizeW);
                posSrc += rectangle.Width;
                posDst += rectangle.Width;
            }

            this.CopyOpaquePixels(dst, src);
        }
    }
}
