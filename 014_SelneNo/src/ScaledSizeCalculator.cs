using SelneNo;

/// <summary>
/// Returns the stored size at the current position, scaled back by the transformation.
/// </summary>
internal sealed class ScaledSizeCalculator : ScaledLayoutBase
{
    ///<inheritdoc/>
    protected override SizeF GetScaledSize(int index, Glyph glyph)
    {
        SizeF size = default(SizeF);
        AffineMatrix matrix = this.Transform;
        // Dividing by the transform scale gives back unscaled sizes, e.g. a stored width of 20 at
        // scale 2 yields 10.
        float scaleX = 1f / FontMetricsProvider.GetScaleX(matrix);
        float scaleY = 1f / FontMetricsProvider.GetScaleY(matrix);
        PixelBuffer buffer = this.GetBuffer();
        // The buffer holds width and height pairs per position; the index and glyph arguments are
        // not read.
        size.Width = buffer.GetValue(this.GetCurrentIndex() * 2) * scaleX;
        size.Height = buffer.GetValue(this.GetCurrentIndex() * 2 + 1) * scaleY;
        return size;
    }
}
