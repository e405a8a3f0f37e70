/*
 * Reads and writes the pen fields of a WmfCreatePenInDirect record: the style as a 16-bit word,
 * then the width as a point, then a colour reference.
 */
using System;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Objects;

internal sealed class CreatePenRecordHandler : GraphicObjectRecordHandler
{
    public override void Apply(WmfObject parent, WmfReader stream, WmfRecord record)
    {
        var obj = parent as WmfCreatePenInDirect;
        if (!(parent is WmfCreatePenInDirect))
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + parent.GetType().Name);
        // Base fields are read before the pen fields. Write emits the pen fields in the same order
        // of style, width and colour, so the two methods must change together.
        base.Apply(parent, stream, record);
        obj.LogPen.PenStyle = (EmfPenStyle)stream.ReadUInt16();
        obj.LogPen.Width = stream.ReadPoint();
        obj.LogPen.Argb32ColorRef = stream.ReadColor();
    }

    public override void Write(WmfObject parent, BinaryStreamWriter writer)
    {
        WmfCreatePenInDirect obj = parent as WmfCreatePenInDirect;
        if (obj == null)
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920581) + parent.GetType().Name);
        writer.WriteWord((int)obj.LogPen.PenStyle);
        writer.WritePoint(obj.LogPen.Width);
        writer.WriteColorRef(obj.LogPen.Argb32ColorRef);
    }
}
