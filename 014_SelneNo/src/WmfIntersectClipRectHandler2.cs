/*
 * Applies a WMF intersect-clip-rect record by intersecting the current style's clip with the
 * record's rectangle. The flag is ignored. Any other object type raises ArgumentException naming
 * both the handler and the object type.
 */
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfIntersectClipRectHandler2 : WmfObjectHandler
{
    public WmfIntersectClipRectHandler2()
        {}

    public override void ProcessObject( WmfObject wmfObject, bool flag,  IBorderSettings settings)
    {
        WmfIntersectClipRect wmfIntersectClipRect = wmfObject as WmfIntersectClipRect;
        if (wmfIntersectClipRect == null)
            throw new System.ArgumentException( GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        settings.GetStyle().IntersectClipRect(wmfIntersectClipRect.Rectangle);
    }
}
