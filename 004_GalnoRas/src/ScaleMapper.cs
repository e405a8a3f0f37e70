/*
 * Computes the window and page extents for a mapping transform from three sizes fixed at
 * construction. It starts in Text mode with unit extents. The SetScale methods derive the window
 * from the inner extent and a unit factor and the page from the outer extent, while
 * UpdateScaleFromTarget fits the page to a combined aspect ratio. AdjustPageSize is the shared
 * step that trims one page dimension to reach a given ratio.
 */
using System;
using System.Drawing;

internal sealed class ScaleMapper : FrameDescriptor
{
    private readonly Size outerExtent;
    private readonly Size extent;
    private readonly Size shape;

    public ScaleMapper(Size outerExt, Size extent, Size shape)
    {
        this.outerExtent = outerExt;
        this.extent = extent;
        this.shape = shape;
        this.mapMode = ImageFilter.Text;
        this.pageSize = IdentitySize;
        this.windowSize = IdentitySize;
    }

    private static readonly SizeF IdentitySize = new SizeF(1f, 1f);

    protected override void Reset()
    {
        this.pageSize = IdentitySize;
        this.windowSize = IdentitySize;
    }

    protected override void SetScaleDecimeters()
    {
        this.SetOutherExtents(0.1f);
    }

    protected override void SetScaleCentimeters()
    {
        this.SetOutherExtents(0.01f);
    }

    protected override void SetScaleTenthsOfInch()
    {
        this.SetOutherExtents(0.254f);
    }

    protected override void SetScaleInches()
    {
        this.SetOutherExtents(0.0254f);
    }

    protected override void SetScaleTwips()
    {
        this.SetOutherExtents(0.017638888f);
    }

    private void SetOutherExtents(float unit)
    {
        // Page height is stored negated, so page y values run opposite to window y values.
        this.pageSize = new SizeF(this.outerExtent.Width, -this.outerExtent.Height);
        // Each inner dimension is divided by the unit factor and rounded; an inner width of 100
        // with factor 0.01 gives a window width of 10000.
        float widthInMeters = this.extent.Width / unit;
        float heightInMeters = this.extent.Height / unit;
        this.windowSize = new SizeF((float)FloatComparer.Round(widthInMeters), (float)FloatComparer.Round(heightInMeters));
    }

    protected override void UpdateScaleFromTarget()
    {
        // The target ratio is the outer aspect divided by the shape aspect, times the inner
        // aspect; sizes 200x100, 100x100 and 50x50 give 2 / 1 * 1 = 2.
        float outerArea = GetAspectRatio((SizeF)this.outerExtent) / GetAspectRatio((SizeF)this.shape) * GetAspectRatio((SizeF)this.extent);
        this.windowSize = new SizeF(this.extent.Width * 10, this.extent.Height * 10);
        this.pageSize = new SizeF(this.outerExtent.Width, -this.outerExtent.Height);
        this.AdjustPageSize(outerArea);
    }

    private static float GetAspectRatio(SizeF size)
    {
        return Math.Abs(size.Width / size.Height);
    }

    public override void SetWindowSize(SizeF extent)
    {
        // Isotropic keeps the page proportional to the new window, Anisotropic takes the value as
        // given, and the fixed-scale modes ignore the value but still recompute the transform; any
        // other mode throws.
        switch (this.mapMode)
        {
            case ImageFilter.Isotropic:
                this.SetExtentsUnScaled(extent);
                this.UpdateTransform();
                break;
            case ImageFilter.Anisotropic:
                this.windowSize = extent;
                this.UpdateTransform();
                break;
            case ImageFilter.Text:
            case ImageFilter.LowMetric:
            case ImageFilter.HighMetric:
            case ImageFilter.LowEnglish:
            case ImageFilter.HighEnglish:
            case ImageFilter.Twips:
                this.UpdateTransform();
                break;
            default:
                throw new InvalidOperationException("Unexpected map mode.");
        }
    }

    public override void SetPageSize(SizeF outerExtent)
    {
        // Same mode split as SetWindowSize, applied to the page extent.
        switch (this.mapMode)
        {
            case ImageFilter.Isotropic:
                this.SetOuterExtentsUnScaled(outerExtent);
                this.UpdateTransform();
                break;
            case ImageFilter.Anisotropic:
                this.pageSize = outerExtent;
                this.UpdateTransform();
                break;
            case ImageFilter.Text:
            case ImageFilter.LowMetric:
            case ImageFilter.HighMetric:
            case ImageFilter.LowEnglish:
            case ImageFilter.HighEnglish:
            case ImageFilter.Twips:
                this.UpdateTransform();
                break;
            default:
                throw new InvalidOperationException("Unexpected map mode.");
        }
    }

    private void SetExtentsUnScaled(SizeF val)
    {
        // The page ratio is scaled by how much the window ratio changed: old window 2:1, new
        // window 4:1 and page ratio 1 give 1 * 4 / 2 = 2.
        float previousSlideRatio = GetAspectRatio(this.windowSize);
        float currentRatio = GetAspectRatio(val);
        float newOuterRatio = GetAspectRatio(this.pageSize) * currentRatio / previousSlideRatio;
        this.windowSize = val;
        this.AdjustPageSize(newOuterRatio);
    }

    private void SetOuterExtentsUnScaled(SizeF val)
    {
        // The ratio is captured before the new page is stored, so the new page is trimmed back to
        // the old proportions.
        float itemRatio = GetAspectRatio(this.pageSize);
        this.pageSize = val;
        this.AdjustPageSize(itemRatio);
    }

    private void AdjustPageSize(float num)
    {
        float j;
        // Shrinks whichever page dimension is too large so that |width| / |height| equals num,
        // keeping each sign; page (100, -50) with num 1 becomes (50, -50), and page (40, -100)
        // with num 2 becomes (40, -20).
        if (Math.Abs(this.pageSize.Height) * num < Math.Abs(this.pageSize.Width))
        {
            j = Math.Sign(this.pageSize.Width) * Math.Abs(this.pageSize.Height) * num;
            this.pageSize = new SizeF((float)FloatComparer.Round(j), this.pageSize.Height);
            return;
        }

        float k = Math.Sign(this.pageSize.Height) * Math.Abs(this.pageSize.Width) / num;
        this.pageSize = new SizeF(this.pageSize.Width, (float)FloatComparer.Round(k));
    }

    public override void SetWindowOffset(PointF outerPoint)
    {
        this.windowOffset = outerPoint;
        this.UpdateTransform();
    }

    public override void SetPageOffset(PointF point)
    {
        this.pageOffset = point;
        this.UpdateTransform();
    }
}
