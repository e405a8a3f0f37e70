/// <summary>
/// Reads each pixel's alpha from the top ARGB byte and accepts the pixel when arng is false or the
/// alpha is nonzero; with arng false, bulk mode instead fills the area on arnh with a solid brush
/// of color arni.
/// </summary>
internal sealed class AlphaRasterLayer : TransparentColorProcessor
{
    internal AlphaRasterLayer(int color, SelneNo.RasterImage image, bool keepOpaque) : base(color, image, keepOpaque)
    {
    }
    protected override bool SupportsBulkProcessing()
    {
        return !arng;
    }
    protected override void ProcessBulk(SelneNo.Rectangle area)
    {
        SelneNo.Graphics graphics = new SelneNo.Graphics(arnh);
        graphics.FillRectangle((SelneNo.Brush)new SelneNo.Brushes.SolidBrush(SelneNo.Color.FromArgb(arni)), area);
    }
    protected sealed override bool TryConvertPixel(int argb, out byte alpha)
    {
        alpha = (byte)(argb >> 24);
        return !arng || alpha > 0;
    }
}
