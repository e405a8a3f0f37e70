/*
 * Reads and writes binary records. Each reader wraps the caller's key in a more specific record,
 * fills its fields from the stream in a fixed order, and passes the new record back through the
 * ref parameter. Each writer casts the record it receives to its concrete type and writes its
 * fields.
 */
using System.IO;

internal sealed class UvcStreamLoader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey a, System.IO.Stream b)
    {
        KeyedUintItem c = new KeyedUintItem(a);
        System.IO.BinaryReader d = new System.IO.BinaryReader(b);
        c.SetItemValue(d.ReadUInt32());
        a = c;
        return true;
    }
}
internal sealed class ContainerStreamLoader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey a, System.IO.Stream b)
    {
        System.IO.BinaryReader c = new System.IO.BinaryReader(b);
        ResourceKey5 d = new ResourceKey5(a);
        // The field order is fixed: target entity, then a UInt32 ordinal, then the payload entry.
        d.SetTarget((GridBox)new QuadIntReader().ReadEntity(c));
        d.SetOrdinal(c.ReadUInt32());
        d.SetPayload((RegionData)new ComponentReader().ReadEntry(c));
        a = d;
        return true;
    }
}
internal sealed class Container2StreamLoader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey a, System.IO.Stream b)
    {
        System.IO.BinaryReader c = new System.IO.BinaryReader(b);
        CompositeKey3 d = new CompositeKey3(a);
        d.SetCode(c.ReadUInt32());
        d.SetSource((RegionCombineMode)c.ReadUInt32());
        // The code is the payload's byte length. A zero code means no payload is read, and
        // otherwise the entry must use exactly that many bytes; a code of 24 with a 20-byte entry
        // throws InvalidDataException.
        if (d.GetCode() > 0u)
        {
            long e = c.BaseStream.Position;
            d.SetTag((RegionData)new ComponentReader().ReadEntry(c));
            if ((int)(c.BaseStream.Position - e) != d.GetCode())
                throw new System.IO.InvalidDataException();
        }
        a = d;
        return true;
    }
}


internal sealed class DejStreamWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 a, System.IO.Stream b)
    {
        ShortTag c = (ShortTag)a;
        new System.IO.BinaryWriter(b).Write(c.GetValue());
        return true;
    }
}


internal sealed class WtsStreamWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey a, System.IO.BinaryWriter b)
    {
        // The header comes first, then the brush, then the pen, and readers must use the same
        // order.
        BinaryPayloadWriter.WriteHeader(a, b);
        PaintState2 c = (PaintState2)a;
        new PairSerializer4().WriteTo(b, c.GetBrush());
        new QuadWriter().WriteTo(b, c.GetPen());
        return true;
    }
}
