/*
 * Reads and writes the brush fields of a WMF create-brush-indirect record: the style as a 16-bit
 * value, the colour reference, and the hatch as a 16-bit value, in the same order in both
 * directions.
 */
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using System;

/// <summary>
/// Represents 'Create Brush In Direct' record
/// </summary>
internal sealed class WmfCreateBrushCodec : GraphicObjectRecordHandler
{
    public override void Apply(WmfObject wmfObject, WmfReader reader, WmfRecord record)
    {
        // Any other record object type throws ArgumentException naming both the handler type and
        // the object type.
        WmfCreateBrushInDirect brush = wmfObject as WmfCreateBrushInDirect;
        if (brush == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        // Base fields are read first, so the brush fields are read from the bytes that follow
        // them.
        base.Apply(brush, reader, record);
        brush.LogBrush.BrushStyle = (WmfBrushStyle)reader.ReadInt16();
        brush.LogBrush.Argb32ColorRef = reader.ReadColor();
        brush.LogBrush.BrushHatch = (SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle)reader.ReadInt16();
    }
    
    public override void Write(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        WmfCreateBrushInDirect brush = wmfObject as WmfCreateBrushInDirect;
        if (brush == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        // Values are narrowed to short to match the 16-bit fields that Apply reads.
        writer.WriteShort((short)brush.LogBrush.BrushStyle);
        writer.WriteColorRef(brush.LogBrush.Argb32ColorRef);
        writer.WriteShort((short)brush.LogBrush.BrushHatch);
    }
}
