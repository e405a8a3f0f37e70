/*
 * Handles a WMF DIB pattern-brush record. After checking the record type, it wraps the record's
 * source bitmap in a DeviceIndependentBitmapRecord and stores it in the style's object table.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfPatternBrushHandler : WmfObjectHandler
{
    public override void ProcessObject(WmfObject record, bool option, IBorderSettings settings)
    {
        WmfDibCreatePatternBrush wmfDibCreatePatternBrush = record as WmfDibCreatePatternBrush;
        bool flag = wmfDibCreatePatternBrush == null;
        if (flag)
        {
            throw new ArgumentException(GetType().Name + StringTable.GetString(1522765473) + record.GetType().Name);
        }
        // The bitmap record is stored in the slot named by the record's Index, in the table
        // obtained from bpbe.
        EmfObjectTable objectTable = settings.GetStyle().bpbe();
        int index = wmfDibCreatePatternBrush.Index;
        DeviceIndependentBitmapRecord bitmapRecord = new DeviceIndependentBitmapRecord();
        bitmapRecord.SetDibBitmap(wmfDibCreatePatternBrush.SourceBitmap);
        objectTable.SetObject(index, bitmapRecord);
    }
}
