/*
 * Applies a WMF rectangle record to a device context. When painting, the rectangle becomes the
 * context's area; otherwise it is added, as a RectangleF, to the object returned by dc.GetStyle().
 */
using SelneNo;
using SelneNo.FileFormats.Wmf.Objects;
using System;

internal sealed class WmfRectangleHandler : WmfObjectHandler
{
    public WmfRectangleHandler()
    {
    }

    public override void ProcessObject(WmfObject obj, bool paint, IBorderSettings dc)
    {
        WmfRectangle rec0 = obj as WmfRectangle;

        if (rec0 == null)
        {
            throw new ArgumentException(this.GetType().Name + StringTable.GetString(1522765473) + obj.GetType().Name);
        }

        if (paint)
        {
            dc.SetArea(rec0.Rectangle);
        }
        else
        {
            dc.GetStyle().AddRectangle((RectangleF)rec0.Rectangle);
        }
    }
}
