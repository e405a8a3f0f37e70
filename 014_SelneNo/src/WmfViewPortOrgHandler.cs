using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Handles the offset ViewPort Origin record in source WMF data.
/// </summary>
internal sealed class WmfViewPortOrgHandler : WmfRecordHandler
{
    /// <summary>
    /// Executes handler for the specified wmf object for a specified device context.
    /// </summary>
    /// <param name="obj">The WMF object.</param>
    /// <param name="isPlaceable">Whether the WMF is placeable.</param>
    /// <param name="dc">The device context.</param>
    /// <exception cref="ArgumentException">Invalid WMF object</exception>
    public override void Execute(WmfObject obj, bool isPlaceable, IPositionable dc)
    {
        // Any other record type routed to this handler is rejected with both type names rather
        // than skipped.
        WmfOffsetViewPortOrg wmfOffsetViewport = obj as WmfOffsetViewPortOrg;
        if (wmfOffsetViewport == null)
        {
            throw new ArgumentException(GetType().Name + " invokes for " + obj.GetType().Name);
        }
        // The record's point replaces the graphics state offset after conversion to a drawing
        // point; isPlaceable plays no part here.
        dc.GetGraphicsGetter().GetGraphicsState().SetOffset(GeometryConverter2.ToDrawing(wmfOffsetViewport.Point));
    }
}
