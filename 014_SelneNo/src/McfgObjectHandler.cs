/*
 * Prepares the CDR rasterizer for an MCFG object. It sets the scales from the object's width and
 * height. It also sets a transform that translates by half of each, converted to pixels. EndObject
 * does nothing.
 */
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class McfgObjectHandler : CdrTreeRenderer
{
    internal override void BeginObject(CdrRasterizer a, CdrObject b)
    {
        if (!(b is CdrMcfg))
            return;
        CdrMcfg cdrMcfg = b as CdrMcfg;
        a.SetScaleX(cdrMcfg.Width);
        a.SetScaleY(cdrMcfg.Height);
        Transform2D transform = new Transform2D();
        transform.Translate(CdrConversion.ToPixels(cdrMcfg.Width / 2.0), CdrConversion.ToPixels(cdrMcfg.Height / 2.0));
        a.GetOptions().SetTransform(transform);
    }

    internal override void EndObject(CdrRasterizer a, CdrObject b)
    {
    }
}
