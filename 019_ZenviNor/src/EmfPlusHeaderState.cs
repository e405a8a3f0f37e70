/*
 * Holds the state of an EMF+ header record on top of a base class that is tagged at construction
 * with the EmfPlusHeader record type. The state is a flags word whose low bit marks the header as
 * embedded, plus a kind, a size and an attached header payload. IsValidHeader accepts the header
 * only when the base record type, two base values and the payload version all match fixed
 * constants. Equality and hashing use only flags, kind, size and payload, and do not consult
 * IsPersistent or any base-class value.
 */
using System;

internal sealed class EmfPlusHeaderState : EndOfFileBase
{
    private uint flags = 0;

    private int kind = 0;

    private int size = 0;

    private EmfPlusHeaderRecord payload = null;

    internal EmfPlusHeaderState()
    {
        ajyi(EmfPlusRecordType.EmfPlusHeader);
    }

    internal bool IsPersistent()
    {
        return ajyr(0);
    }

    internal void SetPersistent(bool val)
    {
        ajyt(0, val);
    }

    internal bool IsEmbedded()
    {
        return (GetFlags() & 1) != 0;
    }

    internal void SetEmbedded(bool val)
    {
        // Bit 0 is cleared first and then set only when val is true, and the other bits are kept:
        // flags 6 with true becomes 7, and flags 7 with false becomes 6.
        SetFlags(GetFlags() & ~(uint)1);
        if (val)
        {
            SetFlags(GetFlags() | 1);
        }
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint val)
    {
        flags = val;
    }

    internal int GetKind()
    {
        return kind;
    }

    internal void SetKind(int val)
    {
        kind = val;
    }

    internal int GetSize()
    {
        return size;
    }

    internal void SetSize(int val)
    {
        size = val;
    }

    internal EmfPlusHeaderRecord GetPayload()
    {
        return payload;
    }

    internal void SetPayload(EmfPlusHeaderRecord val)
    {
        payload = val;
    }

    internal bool IsValidHeader()
    {
        // GetPayload is checked for null before GetVersion is read, so a state with no payload is
        // reported as invalid and does not throw.
        return ajyh() == EmfPlusRecordType.EmfPlusHeader && __n4cb840a9d4b88ce8b95d9b0b() == 28 && __n788b216b4540ce400b8dc1d4() == 16 && GetPayload() != null && GetPayload().GetVersion() == 900097;
    }

    public override string ToString()
    {
        return String.Format(ResourceStrings2.GetString(-922809363), base.ToString(), IsPersistent(), IsEmbedded(), GetFlags(), GetKind(), GetSize(), GetPayload(), IsValidHeader());
    }

    protected bool EqualsState(EmfPlusHeaderState settings)
    {
        return GetFlags() == settings.GetFlags()
            && GetKind() == settings.GetKind()
            && GetSize() == settings.GetSize()
            && Object.Equals(GetPayload(), settings.GetPayload());
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact type match is required, so a state is never equal to an instance of a type
        // derived from it.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsState((EmfPlusHeaderState)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // The hash mixes the same four values that EqualsState compares, so states that are
            // equal always hash alike; a null payload contributes 0.
            int hashCode = (int)GetFlags();
            hashCode = (hashCode * 397) ^ GetKind();
            hashCode = (hashCode * 397) ^ GetSize();
            hashCode = (hashCode * 397) ^ (GetPayload() != null ? GetPayload().GetHashCode() : 0);
            return hashCode;
        }
    }
}
