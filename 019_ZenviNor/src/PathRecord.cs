/*
 * Represents a draw-path record tagged EmfPlusDrawPath that carries a flags value limited to 0–63.
 * Equality and hashing depend on flags alone.
 */
using System;

/// <summary>
/// Draw path record with its flags
/// </summary>
internal sealed class PathRecord : ObjectBase2
{
    private uint flags;

    internal PathRecord()
    {
        ajyi(EmfPlusRecordType.EmfPlusDrawPath);
    }

    internal byte ReadByteValue()
    {
        return ajys();
    }

    internal void WriteByteValue(byte value)
    {
        ajyu(value);
    }

    internal uint GetFlags()
    {
        return flags;
    }

    internal void SetFlags(uint value)
    {
        // 63 is six set bits, so 0 through 63 are accepted. A value of 64 throws and leaves flags
        // unchanged.
        if (value > 63u)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-922810024));
        }

        flags = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922810067), base.ToString(), flags);
    }

    protected bool IsFlagsEqual(PathRecord other)
    {
        return flags == other.flags;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact type match is required, not an is-check. Two records of the same type with
        // equal flags compare equal whatever else they hold.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsFlagsEqual((PathRecord)obj);
    }

    public override int GetHashCode()
    {
        // The hash is the flags value itself, which stays consistent with Equals because Equals
        // compares only flags.
        return (int)flags;
    }

    internal override int GetRecordType()
    {
        return 4;
    }
}
