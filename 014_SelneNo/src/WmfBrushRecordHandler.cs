/*
 * Reads and writes the brush fields of a WMF object. Both methods reject any object that is not a
 * WmfCreateBrushInDirect with ArgumentException. They then handle the style as int16, the colour
 * reference, and the hatch as int16, in that order.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfBrushRecordHandler : WmfSelectObjectRecordHandler
{
    public WmfBrushRecordHandler()
    {
    }

    /// <summary>
    /// Loads object data.
    /// </summary>
    public override void ProcessRecord(WmfObject wmfObject, BinaryStreamReader reader, WmfRecord record)
    {
        WmfCreateBrushInDirect brush = wmfObject as WmfCreateBrushInDirect;
        if (brush == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);
        }

        // The base handler reads first, so the brush fields start where it stops.
        base.ProcessRecord(brush, reader, record);
        brush.LogBrush.BrushStyle = (WmfBrushStyle)reader.ReadInt16();
        brush.LogBrush.Argb32ColorRef = reader.ReadColorRef();
        brush.LogBrush.BrushHatch = (EmfHatchStyle)reader.ReadInt16();
    }
    
    public override void SelectObjectHandle(WmfObject wmfObject, WmfWriter writer)
    {
        WmfCreateBrushInDirect brush = wmfObject as WmfCreateBrushInDirect;
        if (brush == null)
        {
            throw new System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);
        }

        // The writes mirror the read order; changing one side without the other misaligns the
        // record.
        writer.cjgo((short)brush.LogBrush.BrushStyle);
        writer.cjhb(brush.LogBrush.Argb32ColorRef);
        writer.cjgo((short)brush.LogBrush.BrushHatch);
    }
}
