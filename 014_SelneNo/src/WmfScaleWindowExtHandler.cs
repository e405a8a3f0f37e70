/*
 * Applies a WMF scale-window-extent record by multiplying the current window extent's width and
 * height by the record's numerator over its denominator.
 */
using System;
using System.Drawing;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfScaleWindowExtHandler : WmfObjectHandler
{
    public WmfScaleWindowExtHandler()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool isFinal, IBorderSettings settings)
    {
        WmfScaleWindowExt scale = wmfObject as WmfScaleWindowExt;
        if (scale == null)
        {
            // Any other object type throws ArgumentException naming both types.
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + wmfObject.GetType().Name);
        }

        Size s = settings.GetStyle().GetWindow().GetExtent();
        // Integer math multiplies before dividing, so a width of 100 with 3/2 gives 150; a zero
        // denominator throws DivideByZeroException.
        s.Width = s.Width*scale.XNum/scale.XDenom;
        s.Height = s.Height*scale.YNum/scale.YDenom;
        settings.GetStyle().GetWindow().SetExtent(s);
    }
}
