/*
 * Applies a WMF intersect-clip-rectangle record by narrowing the context's clip region to the
 * record's rectangle.
 */
using System;
using System.Linq;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfIntersectClipRectHandler : WmfRecordHandler
{
    public override void ApplyRecord(WmfObject record, bool flag, IPositionable context)
    {
        if (record is WmfIntersectClipRect clipRecord)
        {
            context.GetClipRegion().Intersect(clipRecord.Rectangle);
        }
        else
        {
            // Any other record type is rejected with an ArgumentException that names this handler
            // and the record type.
            throw new System.ArgumentException(GetType().Name + StringDecoder.DecodeString(312921183) + record.GetType().Name);
        }
    }
}
