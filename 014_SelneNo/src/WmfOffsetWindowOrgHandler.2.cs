/*
 * Handles the WMF offset-window-origin record: any other object type causes an ArgumentException;
 * otherwise the record's point is converted to a drawing point and passed to the style's cbvr.
 */
using System;

using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfOffsetWindowOrgHandler : WmfObjectHandler
{
    public WmfOffsetWindowOrgHandler()
    {
    }

    public override void ProcessObject(WmfObject wmfObject, bool flag, IBorderSettings settings)
    {
        WmfOffsetWindowOrg record = wmfObject as WmfOffsetWindowOrg;
        if (record == null)
            throw new ArgumentException(GetType().Name + ".Execute: Illegal dependency extension:" + wmfObject.GetType().Name);
        settings.GetStyle().bpbf().cbvr(GraphicsConversions.ToDrawing(record.Point));
    }
}
