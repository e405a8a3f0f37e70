/*
 * Holds five settings, each with a setter that also ORs a bit into Flags to record that it was
 * set: hash algorithm 1, cipher mode 2, version 8, length 16 and padding 32. None of these setters
 * uses bit 4. The constructor assigns cipherMode 5 and hashAlgorithm 25 without setting flags, so
 * HasFlag tells an explicit value apart from a default. CopyFrom and Matches cover all five values
 * plus Flags.
 */
using System;


internal sealed class ShapeGeometry5
{
    private int version;
    private int length;
    private int padding;
    private ValueKind8 hashAlgorithm;
    private Visibility cipherMode;
    internal byte Flags;

    internal ShapeGeometry5()
    {
        cipherMode = (Visibility)5;
        hashAlgorithm = (ValueKind8)25;
    }

    internal ValueKind8 GetHashAlgorithm()
    {
        return hashAlgorithm;
    }

    internal void SetHashAlgorithm(ValueKind8 value)
    {
        hashAlgorithm = value;
        SetFlag(1);
    }

    internal Visibility GetCipherMode()
    {
        return cipherMode;
    }

    internal void SetCipherMode(Visibility value)
    {
        cipherMode = value;
        SetFlag(2);
    }

    internal int GetVersion()
    {
        return version;
    }

    internal void SetVersion(int value)
    {
        version = value;
        SetFlag(8);
    }

    internal int GetLength()
    {
        return length;
    }

    internal void SetLength(int value)
    {
        length = value;
        SetFlag(16);
    }

    internal int GetPadding()
    {
        return padding;
    }

    internal void SetPadding(int value)
    {
        padding = value;
        SetFlag(32);
    }

    internal void CopyFrom(ShapeGeometry5 other)
    {
        hashAlgorithm = other.hashAlgorithm;
        cipherMode = other.cipherMode;
        version = other.version;
        length = other.length;
        padding = other.padding;
        Flags = other.Flags;
    }

    /// <summary>
    /// Two instances with equal values but different Flags do not match, for example one set
    /// explicitly to the default value and one left at it.
    /// </summary>
    internal bool Matches(ShapeGeometry5 other)
    {
        if (hashAlgorithm != other.hashAlgorithm)
        {
            return false;
        }
        if (cipherMode != other.cipherMode)
        {
            return false;
        }
        if (version != other.version)
        {
            return false;
        }
        if (length != other.length)
        {
            return false;
        }
        if (padding != other.padding)
        {
            return false;
        }
        if (Flags != other.Flags)
        {
            return false;
        }
        return true;
    }

    internal bool HasFlag(int flag)
    {
        return (Flags & flag) != 0;
    }

    /// <summary>
    /// Flags only accumulate; ClearFlags resets them and leaves the stored values unchanged.
    /// </summary>
    internal void SetFlag(int flag)
    {
        Flags |= (byte)flag;
    }

    internal void ClearFlags()
    {
        Flags = 0;
    }
}
