/*
 * Handles a WMF arc record. In path mode it only sets the target's position from the arc's
 * rectangle. Otherwise it adds the arc to the path and moves the pen to the arc's end point.
 */
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class ArcRenderer : WmfRecordHandler
{
    public override void Render(WmfObject wmfObject, bool usingPath, IPositionable graphicsPath)
    {
        WmfArc wmfArc = wmfObject as WmfArc;
        if (wmfArc == null)
        {
            // Any record that is not a WmfArc is rejected, and the message names both types.
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + wmfObject.GetType().Name);
        }
        if (usingPath)
        {
            graphicsPath.SetPosition(wmfArc.Rectangle);
            return;
        }
        Point endArc = wmfArc.EndArc;
        graphicsPath.GetPath().AddArc(wmfArc.Rectangle, wmfArc.StartArc, endArc);
        graphicsPath.GetPath().MoveTo((PointF)endArc);
    }
}
