/*
 * Handles a WMF arc record. In bounds-only mode it records the arc's rectangle as the area.
 * Otherwise it adds the arc to the current style and moves the current point to the arc's end.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfArcHandler : WmfObjectHandler
{
    public override void ProcessObject(WmfObject wmfObject, bool boundsOnly, IBorderSettings settings)
    {
        var wmfArc = wmfObject as WmfArc;

        // Any object that is not a WmfArc throws an ArgumentException naming both this handler's
        // type and the received type.
        if (wmfArc == null)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }

        if (boundsOnly)
        {
            settings.SetArea(wmfArc.Rectangle);
        }
        else
        {
            var endArc = wmfArc.EndArc;
            settings.GetStyle().AddArc(wmfArc.Rectangle, wmfArc.StartArc, endArc);

            // The next drawing operation continues from where this arc ends.
            settings.GetStyle().SetCurrentPoint(endArc);
        }
    }
}
