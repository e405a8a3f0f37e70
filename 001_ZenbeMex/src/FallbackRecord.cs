/*
 * Packs a rectangle as four shorts, an ImportFlagBits set read both as line flags and as fill
 * flags, two bytes, an enabled flag and an index. SetValues writes any chosen subset of the
 * rectangle edges and bytes from one short, complementing top and bottom and rescaling the bytes.
 * Equality and hashing use the rectangle, line flags, fill flags and enabled flag only, so two
 * records that differ only in the byte pair or index compare equal.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Stores layout properties of a shape.
/// </summary>
internal struct FallbackRecord : IEquatable<FallbackRecord>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImportFlagBits flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private short left;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private short top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private short right;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private short bottom;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte firstByte;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte secondByte;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool enabled;

    public FixedPointRectangle GetRectangle()
    {
        return new FixedPointRectangle(left, top, right, bottom);
    }

    public LineFlagSet GetLineFlags()
    {
        return new LineFlagSet(flags);
    }

    public FillFlagSet GetFillFlags()
    {
        return new FillFlagSet(flags);
    }

    public NormalizedBytePair GetBytePair()
    {
        return new NormalizedBytePair(firstByte, secondByte);
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public int GetIndex()
    {
        return index;
    }

    public override string ToString()
    {
        return string.Format("{0}{1}{2}{3}{4}", GetRectangle(), GetBytePair(), GetLineFlags(), GetFillFlags(), GetEnabled());
    }

    public override int GetHashCode()
    {
        // XORs the same parts that Equals compares, so equal records get equal hashes.
        return GetRectangle().GetHashCode() ^ GetLineFlags().GetHashCode() ^ GetFillFlags().GetHashCode() ^ GetEnabled().GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return (obj is FallbackRecord) && Equals((FallbackRecord)obj);
    }

    public bool Equals(FallbackRecord p)
    {
        return GetRectangle() == p.GetRectangle() && GetLineFlags() == p.GetLineFlags() && GetFillFlags() == p.GetFillFlags() && GetEnabled() == p.GetEnabled();
    }

    /// <summary>
    /// what is a bit mask, so one call can write several fields from the same value; for example,
    /// Left|Right writes value to both edges.
    /// </summary>
    internal void SetValues(ImportFlagByte what, short value)
    {
        if ((what & ImportFlagByte.Left) != 0)
        {
            left = value;
        }

        if ((what & ImportFlagByte.Top) != 0)
        {
            // Top is stored as its bitwise complement, -value - 1: 10 becomes -11, and -1 becomes
            // 0.
            top = (short)~value;
        }

        if ((what & ImportFlagByte.Right) != 0)
        {
            right = value;
        }

        if ((what & ImportFlagByte.Bottom) != 0)
        {
            // Bottom uses the same complement as top.
            bottom = (short)~value;
        }

        if ((what & ImportFlagByte.FirstByte) != 0)
        {
            // The subtraction runs in int, shifting the signed range to 0..65535, and only the
            // high byte is kept: short.MinValue gives 0, 0 gives 128 and short.MaxValue gives 255.
            firstByte = (byte)((value - short.MinValue) >> 8);
        }

        if ((what & ImportFlagByte.SecondByte) != 0)
        {
            // Same mapping as firstByte, so passing FirstByte|SecondByte gives both bytes the same
            // value.
            secondByte = (byte)((value - short.MinValue) >> 8);
        }
    }

    /// <summary>
    /// Sets or clears every bit of what at once and leaves the other bits unchanged.
    /// </summary>
    internal void SetFlag(ImportFlagBits what, bool value)
    {
        if (value)
        {
            flags |= what;
        }
        else
        {
            flags &= ~what;
        }
    }
        
    internal void SetEnabled(bool isActive)
    {
        enabled = isActive;
    }

    /// <summary>
    /// Unlike SetValues, stores both bytes exactly as given, without rescaling.
    /// </summary>
    internal void SetBytes(byte x, byte y)
    {
        firstByte = x;
        secondByte = y;
    }

    internal void SetIndex(int order)
    {
        index = order;
    }

    private bool IsValidFlag(ImportFlagByte what)
    {
        // Only the low eight bits of what are checked, against the range 0 through 9.
        int flagValue = (byte)what;
        return flagValue >= 0 && flagValue < 10;
    }

    private bool IsValidIndex(int order)
    {
        // Accepts 0 and 1 only.
        return order >= 0 && order < 2;
    }
}
