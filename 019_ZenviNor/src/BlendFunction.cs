/*
 * Packs and unpacks a blend setting held as a uint. The low byte is the blend operation and the
 * next byte holds the flags, which are always zero. The third byte is a constant source alpha and
 * the top byte an alpha format. Instances compare and hash by all four fields.
 */
using System;

internal sealed class BlendFunction
{
    private byte blendOp;
    private byte blendFlags;
    private byte sourceConstantAlpha;
    private AlphaFormat alphaFormat;

    /// <summary>
    /// The second byte of value is dropped and the flags are set to zero. For 0x01FF0003 this gives
    /// operation 3, alpha 255 and AC_SRC_ALPHA, and ToUInt32 returns 0x01FF0003 again, while
    /// 0x0000FF00 comes back as 0.
    /// </summary>
    internal BlendFunction(uint value)
    {
        SetBlendOp((byte)value);
        SetBlendFlags(0);
        SetSourceConstantAlpha((byte)((value & 0x00FF0000) >> 16));
        SetAlphaFormat((AlphaFormat)(byte)((value & 0xFF000000) >> 24));
    }

    internal uint ToUInt32()
    {
        return (uint)(GetBlendOp() | (GetBlendFlags() << 8) | (GetSourceConstantAlpha() << 16) | ((byte)GetAlphaFormat() << 24));
    }

    internal byte GetBlendOp()
    {
        return blendOp;
    }

    internal void SetBlendOp(byte value)
    {
        blendOp = value;
    }

    internal byte GetBlendFlags()
    {
        return blendFlags;
    }

    /// <summary>
    /// Any nonzero value throws, so the flags byte stays zero for every instance.
    /// </summary>
    internal void SetBlendFlags(byte value)
    {
        if (value != 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923734146));
        }

        blendFlags = value;
    }

    internal byte GetSourceConstantAlpha()
    {
        return sourceConstantAlpha;
    }

    internal void SetSourceConstantAlpha(byte value)
    {
        sourceConstantAlpha = value;
    }

    internal AlphaFormat GetAlphaFormat()
    {
        return alphaFormat;
    }

    internal void SetAlphaFormat(AlphaFormat value)
    {
        alphaFormat = value;
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923734205), ToUInt32(), GetBlendOp(), GetBlendFlags(), GetSourceConstantAlpha(), GetAlphaFormat());
    }

    protected bool IsEqualTo(BlendFunction other)
    {
        if (blendOp != other.blendOp)
        {
            return false;
        }

        if (blendFlags != other.blendFlags)
        {
            return false;
        }

        if (sourceConstantAlpha != other.sourceConstantAlpha)
        {
            return false;
        }

        return alphaFormat == other.alphaFormat;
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

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((BlendFunction)obj);
    }

    /// <summary>
    /// Multiplies by 397 and xors in each field in the same order IsEqualTo checks them, so equal
    /// instances hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        return (((blendOp.GetHashCode() * 397 ^ blendFlags.GetHashCode()) * 397 ^ sourceConstantAlpha.GetHashCode()) * 397 ^ (byte)alphaFormat);
    }

    internal enum AlphaFormat : byte
    {
        NotTransparency = 0,
        AC_SRC_ALPHA = 1
    }
}
