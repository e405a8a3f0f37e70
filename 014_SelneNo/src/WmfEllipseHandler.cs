/*
 * Handles a WMF ellipse record. In bounds-only mode it records the rectangle as the area;
 * otherwise it adds the ellipse to the current style.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfEllipseHandler : WmfObjectHandler
{
    public override void ProcessObject(WmfObject wmfObject, bool boundsOnly, IBorderSettings settings)
    {
        var wmfEllipse = wmfObject as WmfEllipse;

        // Any object that is not a WmfEllipse throws an ArgumentException naming both types.
        if (wmfEllipse == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }

        if (boundsOnly)
        {
            settings.SetArea(wmfEllipse.Rectangle);
        }
        else
        {
            // The current point stays unchanged, unlike with an arc.
            settings.GetStyle().AddEllipse(wmfEllipse.Rectangle);
        }
    }
}
