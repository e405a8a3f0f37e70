using System;

/// <summary>
/// Represents a block with a fixed signature, a checksum and values.
/// </summary>
internal sealed class SignedBlock : RecordBase7
{
    /// <summary>
    /// This value is fixed; the setter only checks input against it and stores nothing.
    /// </summary>
    private const uint Signature = 134248036u;

    private uint checksum;
    private int[] values;

    internal uint GetSignature()
    {
        return Signature;
    }

    internal void SetSignature(uint value)
    {
        // Any other signature throws, which rejects a block whose header does not match.
        if (value != Signature)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923736033), ResourceStrings2.GetString(-923735580));
        }
    }

    internal uint GetChecksum()
    {
        return checksum;
    }

    internal void SetChecksum(uint value)
    {
        checksum = value;
    }

    internal int[] GetValues()
    {
        return values;
    }

    internal void SetValues(int[] value)
    {
        values = value;
    }

    public override string ToString()
    {
        // Values are passed as an array, so the formatted text shows the array type, not its
        // contents.
        return string.Format(ResourceStrings2.GetString(-923735607), GetSignature(), GetChecksum(), GetValues());
    }

    protected bool IsEqualTo(SignedBlock other)
    {
        // The signature is constant, so only the checksum and values are compared.
        return checksum == other.checksum
            && TextLayout2.ArraysEqual(values, other.values);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(null, obj))
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((SignedBlock)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Values are hashed by their contents, so two blocks that compare equal hash
            // the same even when their arrays are distinct.
            return (int)(checksum * 397u) ^ ArrayHelper.GetArrayHashCode(values);
        }
    }
}
