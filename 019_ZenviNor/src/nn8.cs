/*
 * ModeReader reads a 16-bit value and accepts it only when it names a defined ReadMode, replacing
 * the caller's record with a new IndexedBrushEntry on success. The two visitors cast their shape,
 * pass one of its fields to the device context, and return RenderResult2.cdwc(). PayloadNode wraps
 * a GridBox with value equality built on the base comparison.
 */
using System;
using System.IO;

internal sealed class ModeReader : RecordReader11
{
    protected override bool ReadBody(ref RecordBase3 record, BinaryReader reader)
    {
        IndexedBrushEntry entry = new IndexedBrushEntry(record);
        // BinaryReader always reads little-endian, so this consumes exactly two bytes in that
        // order.
        ushort num = reader.ReadUInt16();
        // Enum.IsDefined throws unless the value's type matches ReadMode's underlying type, so
        // this relies on ReadMode being ushort-based. An undefined value such as one with no
        // matching member returns false.
        if (Enum.IsDefined(typeof(ReadMode), num))
            entry.SetBrush((ReadMode)num);
        else
            return false;
        // The ref record is replaced only on success, so after a false result the caller still
        // holds the original record.
        record = entry;
        return true;
    }
}

internal sealed class ZunVisitor : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        // The shape must be an ObjectRecord7, and its pen is what sets the context's text metrics.
        ObjectRecord7 objectRecord = (ObjectRecord7)(object)shape;
        context.SetTextMetrics(objectRecord.GetPen());
        return RenderResult2.cdwc();
    }
}

internal sealed class LffVisitor : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 shape, RenderBridge bridge, DeviceContext2 context)
    {
        ContextHolder4 holder = (ContextHolder4)(object)shape;
        // Registers the holder's context with the device context; the cast requires a
        // ContextHolder4.
        context.RegisterHandle(holder.GetContext());
        return RenderResult2.cdwc();
    }
}

internal sealed class PayloadNode : StyleBase2
{
    private GridBox payload;

    internal GridBox GetPayload()
    {
        return payload;
    }

    internal void SetPayload(GridBox value)
    {
        payload = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923737743), base.ToString(), GetPayload());
    }

    protected bool IsPayloadEqual(PayloadNode other)
    {
        if (!IsSameAs(other))
            return false;
        // object.Equals copes with null payloads on either side.
        return object.Equals(this.payload, other.payload);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        return this.IsPayloadEqual((PayloadNode)obj);
    }

    public override int GetHashCode()
    {
        // A null payload hashes as 0, which agrees with object.Equals treating two nulls as equal.
        return (base.GetHashCode() * 397) ^ ((payload != null) ? payload.GetHashCode() : 0);
    }
}
