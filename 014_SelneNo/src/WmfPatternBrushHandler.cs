/*
 * Handles a DIB pattern brush record by wrapping its source bitmap in an EmfDibObject and storing
 * it in the object table at the record's index.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfPatternBrushHandler : WmfRecordHandler
{
    public override void ExecuteRecord(WmfObject a, bool b, IPositionable c)
    {
        WmfDibCreatePatternBrush record = a as WmfDibCreatePatternBrush;
        if (record == null)
        {
            // A record of any other type is rejected here, before anything is stored in the table.
            throw new ArgumentException(GetType().Name + " can not parse object of type " + a.GetType().Name);
        }

        EmfObjectTable handleTable = c.__n5494c4c189119ddac4bbeb55().bxzg();
        int index = record.Index;
        EmfDibObject bmp = new EmfDibObject();
        bmp.SetBitmap(record.SourceBitmap);
        handleTable.StoreObject(index, bmp);
    }
}
