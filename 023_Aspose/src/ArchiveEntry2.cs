/*
 * Holds an entry's offset, owner, length, flags and payload bytes on top of a ReadContext-based
 * wrapper, each behind a get/set pair with no checks. Equals and GetHashCode both cover the base
 * state and all five fields, so two entries compare by content rather than by reference.
 */
using System;

internal sealed class ArchiveEntry2 : BaseWrapper
{
    private uint offset;

    private EntryOwner owner;

    private uint length;

    private uint flags;

    private byte[] payload;

    internal ArchiveEntry2(ReadContext context) : base(context)
    {
    }

    internal uint GetOffset()
    {
        return offset;
    }

    internal void SetOffset(uint value)
    {
        offset = value;
    }

    internal EntryOwner GetOwner()
    {
        return owner;
    }

    internal void SetOwner(EntryOwner value)
    {
        owner = value;
    }

    internal uint GetLength()
    {
        return length;
    }

    internal void SetLength(uint value)
    {
        length = value;
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint value)
    {
        flags = value;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    internal void SetPayload(byte[] value)
    {
        payload = value;
    }

    protected bool IsEqualTo(ArchiveEntry2 other)
    {
        // Checks the base state first, then each field; && stops at the first mismatch, and
        // object.Equals lets two null owners match.
        return base.d((ReadContext)other) && offset == other.offset && object.Equals(owner, other.owner) && length == other.length && flags == other.flags && ArrayComparer2.d<byte>(payload, other.payload);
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
        // Requires an exact runtime type match, so the cast below cannot fail.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((ArchiveEntry2)obj);
    }

    private static int PayloadHash(byte[] bytes)
    {
        int hash = 0;
        // Multiply-by-31 rolling hash that wraps on overflow through unchecked; for bytes {1, 2}
        // it gives 0*31+1 = 1, then 1*31+2 = 33. The array must be non-null.
        foreach (byte b in bytes)
        {
            hash = unchecked(hash * 31 + b);
        }
        return hash;
    }

    public override int GetHashCode()
    {
        // The payload term is computed from the array's bytes, so entries that Equals treats as equal
        // hash alike.
        return ((((base.GetHashCode() * 397 ^ (int)offset) * 397 ^ ((owner != null) ? owner.GetHashCode() : 0)) * 397 ^ (int)length) * 397 ^  (int)flags) * 397 ^ ((payload != null) ? PayloadHash(payload) : 0);
    }
}
