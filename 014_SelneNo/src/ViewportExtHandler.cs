/*
 * Applies a WMF set-viewport-extent record: it converts the record's point to a size and stores it
 * as the viewport extent of the context's WMF graphics state.
 */
using System;

internal sealed class ViewportExtHandler : WmfRecordHandler
{
    public override void ApplyRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, bool ignoringMapMode,
        IPositionable context)
    {
        SelneNo.FileFormats.Wmf.Objects.WmfSetViewportExt wmfSetViewportExt =
            wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfSetViewportExt;
        // Any other record type throws, and the message names both this handler and the record's
        // type.
        if (wmfSetViewportExt == null)
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) +
                                        wmfObject.GetType().Name);
        }

        context.GetGraphicsContext().GetWmfGraphicsContext().ExtViewport
            = GeometryConverter2.ToDrawing(new SelneNo.Size(wmfSetViewportExt.Point));
    }
}
