using Aspose.Drawing;
using Aspose.Drawing.Drawing2D;

internal sealed class RegionFillRenderer : FillBase
{
    public RegionFillRenderer()
    {
    }

    internal override void DrawFillRegion(StateBase d, Graphics v, DeviceContext c)
    {
        var t = (QUi)d;

        // Indices at or past the end of the object table are ignored, and nothing is drawn.
        if ((t.v() >= c.ObjectTable().Length) || (t.d() >= c.ObjectTable().Length))
        {
            return;
        }

        var s = c.GetBrush(t.v());
        var n = c.GetRegion(t.d());

        // A missing brush or region also skips the fill.
        if ((s != null) && (n != null))
        {
            // special handling of TextureBrushes
            // (do this only here, because it's the only place we can find a specific texture brush)
            if (s is TextureBrush)
            {
                var tBrush = s as TextureBrush;
                // The clone keeps Invert from changing the Graphics transform. Setting Transform
                // changes the brush held in the object table, so later fills with that brush use
                // the same matrix.
                var matrix = v.Transform.Clone();
                matrix.Invert();

                tBrush.Transform = matrix;

                v.FillRegion(tBrush, n);
            }
            else
            {
                v.FillRegion(s, n);
            }
        }
    }
}
