/*
 * Handles a WMF offset-clip-region record: it refuses other record types and shifts the device
 * style's clip region by the record's point.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// A WMF draw for <see cref="WmfOffsetClipRgn"/>
/// </summary>
internal sealed class WmfOffsetClipRgnHandler : WmfObjectHandler
{
    public WmfOffsetClipRgnHandler()
    {
    }

    public override void ProcessObject(WmfObject objects, bool isPlaceable, IBorderSettings device)
    {
        var clipRng = objects as WmfOffsetClipRgn;
        if (clipRng == null)
        {
            throw new ArgumentException(this.GetType().Name + " can't process " + objects.GetType().Name);
        }

        device.GetStyle().OffsetClipRegion(clipRng.Point.X, clipRng.Point.Y);
    }
}
