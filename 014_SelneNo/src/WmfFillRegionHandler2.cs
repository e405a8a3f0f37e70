/*
 * Reads and writes a fill-region record's two 16-bit values, the region index then the brush
 * index, in the same order both ways, and rejects any object that is not a WmfFillRegion.
 */
using System;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfFillRegionHandler2 : WmfRecordHandler
{
    public WmfFillRegionHandler2()
    {
    }

    public override void ProcessRecord(WmfObject obj, BinaryStreamReader reader, WmfRecord record)
    {
        var wmfFillRegion = obj as WmfFillRegion;
        if (!(obj is WmfFillRegion))
        {
            // The message names the type actually passed in.
            throw new ArgumentException(this.GetType().Name + " can be used only to handle " + nameof(WmfFillRegion) + ". Obj type is: " + obj.GetType().Name);
        }

        wmfFillRegion.RegionIndex = reader.ReadUInt16();
        wmfFillRegion.BrushIndex = reader.ReadUInt16();
    }

    public override void SelectObjectHandle(WmfObject obj, WmfWriter writer)
    {
        var wmfFillRegion = obj as WmfFillRegion;
        if (wmfFillRegion == null)
        {
            throw new ArgumentException(this.GetType().Name + " can be used only to handle " + nameof(WmfFillRegion) + ". Obj type is: " + obj.GetType().Name);
        }

        // Pushed in the order ProcessRecord reads them, region first, then brush.
        writer.AddPushToRecordData(wmfFillRegion.RegionIndex);
        writer.AddPushToRecordData(wmfFillRegion.BrushIndex);
    }
}
