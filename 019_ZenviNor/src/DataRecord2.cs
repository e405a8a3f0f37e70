/*
 * Record carrying a kind, an offset, a length, a payload file and two fields that must stay zero.
 * It is built from an existing RecordWithTarget and copies that record's kind and target. Equality
 * extends the base comparison with every field of this class, and the hash code combines the same
 * fields so equal records hash alike.
 */
using System;

internal sealed class DataRecord2 : RecordWithTarget
{
    private MetaVersion kind;

    private short reserved;

    private uint offset;

    private int unused;

    private uint length;

    private DocumentFile payload;

    internal DataRecord2(RecordWithTarget source)
        : base(source)
    {
        // Kind and target are copied explicitly through source's accessors after the base
        // constructor has run.
        SetYcbKind(source.GetYcbKind());
        SetIlqTarget(source.GetIlqTarget());
    }

    internal MetaVersion GetKind()
    {
        return kind;
    }

    internal void SetKind(MetaVersion value)
    {
        kind = value;
    }

    internal short GetReserved()
    {
        return reserved;
    }

    internal void SetReserved(short value)
    {
        // Only 0 is accepted; any other value throws before the field is assigned.
        if (value != 0)
        {
            throw new ArgumentOutOfRangeException("StyleObject.Unknown1 must be set to 0.");
        }

        reserved = value;
    }

    internal uint GetOffset()
    {
        return offset;
    }

    internal void SetOffset(uint value)
    {
        offset = value;
    }

    internal int GetUnused()
    {
        return unused;
    }

    internal void SetUnused(int value)
    {
        // Same rule as SetReserved: a nonzero value throws and the field keeps its old value.
        if (value != 0)
        {
            throw new ArgumentOutOfRangeException("StyleObject.Unknown2 must be set to 0.");
        }

        unused = value;
    }

    internal uint GetLength()
    {
        return length;
    }

    internal void SetLength(uint value)
    {
        length = value;
    }

    internal DocumentFile GetPayload()
    {
        return payload;
    }

    internal void SetPayload(DocumentFile value)
    {
        payload = value;
    }

    public override string ToString()
    {
        // The labels are positional: kind prints as TextStyle and the payload prints as ShapeNum.
        return string.Format("{0}, TextStyle: {1}, Unknown1: {2}, Unknown2: {3}, Unknown3: {4}, Unknown4: {5}, ShapeNum: {6}", base.ToString(), GetKind(), GetReserved(), GetOffset(), GetUnused(), GetLength(), GetPayload());
    }

    protected bool IsEqualTo(DataRecord2 other)
    {
        if (!base.IsEqualTo(other))
        {
            return false;
        }

        if (kind != other.kind)
        {
            return false;
        }

        if (reserved == other.reserved && offset == other.offset && unused == other.unused && length == other.length)
        {
            // object.Equals accepts a null payload on either side, and two null payloads compare
            // equal.
            return object.Equals(payload, other.payload);
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((DataRecord2)obj);
    }

    public override int GetHashCode()
    {
        // A null payload contributes 0, which matches the null handling in IsEqualTo.
        return ((((((base.GetHashCode() * 397) ^ (ushort)kind) * 397 ^ reserved.GetHashCode()) * 397 ^ (int)offset) * 397 ^ unused) * 397 ^ (int)length) * 397 ^ ((payload != null) ? payload.GetHashCode() : 0);
    }
}
