/*
 * Filters byte rows. When buffered and the row meets the layer bounds, the row goes through the
 * base processing once per transform pass; otherwise the transform is marked skipped and the row
 * goes through once.
 */
using System;

internal sealed partial class InterlacedByteFilter : ByteTileSource
{
    public InterlacedByteFilter(ImageSource2 source, CallContext context, ImageRegion region, ColorTransformBase transform) : base(source, context, region, transform, true, 1)
    {
        this.transform = transform;
    }

    protected override void ProcessRow(ImageRegion region, Byte[] row)
    {
        var inRegion = region.Intersects(((LayerBase)this).GetBounds());
        this.transform.SetSkipped(!inRegion);
        var passes = this.buffered && inRegion ? this.transform.GetPassCount() : 1;
        for (int i = 0; i < passes; i++)
        {
            base.ProcessRow(region, row);
            if (i < passes - 1)
            {
                // Rewinding lets the next pass start again from row zero; after the final pass the
                // position stays advanced.
                this.SetCurrentRow(0);
            }
        }
    }
}
