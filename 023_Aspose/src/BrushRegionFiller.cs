/*
 * Looks up a brush and a region by index from the drawing options and fills the region on the
 * given Graphics. Nothing is drawn when either index is out of range or either lookup gives null,
 * and texture brushes get a corrected transform first.
 */
using System.Drawing; 
using System.Linq;

/// <summary>
/// Fills a region with a brush, both taken from the drawing options by index.
/// </summary>
sealed class BrushRegionFiller : ItemRenderer
{
    /// <summary>
    /// Initialize a new instance of <see cref="BrushRegionFiller"/>
    /// </summary>
    public BrushRegionFiller() : base() { }

    internal override void FillRegion(RecordBase4 operation, Graphics g, DrawOptions rb)
    {
        FillIndices it = (FillIndices)operation;

        // Both indices are checked against the length of mlf(): with a length of 5, an index of 5
        // returns without drawing.
        if (it.v() >= rb.mlf().Length || it.d() >= rb.mlf().Length)
            return;

        Brush brush = rb.mmn(it.v());
        Region region = rb.mmo(it.d());

        if (brush == null || region == null)
            return;
        
        TextureBrush tb = brush as TextureBrush;
        if (tb != null)
        {
            // The clone is inverted so the Graphics transform itself stays unchanged, and setting
            // that inverse on the texture offsets the Graphics transform for its pattern.
            using (var t = g.Transform)
            using (var m = t.Clone())
            {
                m.Invert();
                tb.Transform = m;
                g.FillRegion(tb, region);
            }
        }
        else g.FillRegion(brush, region);
    }
}
