/// <summary>
/// Renders a CdrBbox as an unfilled shape. DrawObject sets its edges in pixel units, negating the Y
/// values, and calls bmhn(null) on the rasterization, and EndDrawObject calls bmho. For document
/// versions above 600, DrawObject saves the bmhi() result in _savedTransform and applies the fill
/// transforms from CdrPathHelpers, and EndDrawObject passes the saved value back to bmhj.
/// DrawObject and EndDrawObject must therefore pair per object on one instance, or the saved value
/// is overwritten.
/// </summary>
internal sealed class CdrBboxWriter : CdrObjectRenderer
{
    private TransformMatrix _savedTransform;

    internal override void DrawObject(CdrRenderContext pathProvider, SelneNo.FileFormats.Cdr.Objects.CdrObject pathObject)
    {
        pathProvider.SetFilled(false);

        SelneNo.FileFormats.Cdr.Objects.CdrBbox cdrBbox = pathObject as SelneNo.FileFormats.Cdr.Objects.CdrBbox;

        if (cdrBbox == null)
            return;
        pathProvider.SetLeft(CdrConversion.ToPixelUnits(cdrBbox.X0));
        pathProvider.SetTop(-CdrConversion.ToPixelUnits(cdrBbox.Y0));
        pathProvider.SetRight(CdrConversion.ToPixelUnits(cdrBbox.Width));
        pathProvider.SetBottom(-CdrConversion.ToPixelUnits(cdrBbox.Height));
        pathProvider.GetRasterization().bmhn(null);
        if (pathProvider.GetDocument().Version <= 600)
            return;
        this._savedTransform = pathProvider.GetRasterization().bmhi();
        pathProvider.GetRasterization().bmhj(CdrPathHelpers.CollectFillTransforms(cdrBbox, pathProvider));
    }

    internal override void EndDrawObject(CdrRenderContext pathProvider, SelneNo.FileFormats.Cdr.Objects.CdrObject pathObject)
    {
        pathProvider.GetRasterization().bmho();
        if (pathProvider.GetDocument().Version <= 600)
            return;
        pathProvider.GetRasterization().bmhj(this._savedTransform);
    }
}
