/*
 * When given a CdrMcfg object, sets the context's X and Y scales from its width and height, then
 * shifts the rasterization by half of each, converted to pixel units. Any other object is ignored,
 * and EndDrawObject does nothing.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrPageSizeHandler : CdrObjectRenderer
{
    internal override void DrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
        CdrMcfg config;
        var candidate = cdrObject as CdrMcfg;
        if (candidate == null)
        {
            return;
        }

        config = candidate;
        context.SetXScale(config.Width);
        context.SetYScale(config.Height);
        TransformMatrix matrix = new TransformMatrix();
        matrix.Translate(CdrConversion.ToPixelUnits(config.Width / 2d), CdrConversion.ToPixelUnits(config.Height / 2d));
        context.GetRasterization().ApplyTransform(matrix);
    }

    internal override void EndDrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
    }
}
