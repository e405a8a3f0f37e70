/*
 * A value type that packs a node's category, two sets of flag bits and two booleans, and answers
 * each bit through its own test method. The category is held as a byte and widened back to
 * Category2 when read. Equality and hashing compare flags, category and the two booleans but not
 * the style flags, so two values that differ only in style flags are equal and hash alike.
 * ToString prints both flag sets in binary.
 */
using System;
using System.Diagnostics;

internal struct FallbackNode : IEquatable<FallbackNode>
{
    /// <summary>
    /// These fields are hidden from the debugger's view; ToString gives the readable form.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImportFlagBits flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ImportFlagByte styleFlags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte category;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isLeaf;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isEmptyElement;

    internal FallbackNode(Category2 category, ImportFlagByte styleFlags, ImportFlagBits flags, bool isLeaf, bool isEmptyElement)
    {
        // Clearing the struct first gives every field a defined value before the assignments
        // below.
        this = default(FallbackNode);
        // The category is narrowed to a byte, so only values from 0 to 255 come back unchanged
        // from Kind().
        this.category = ((byte)(category));
        this.styleFlags = styleFlags;
        this.flags = flags;
        this.isLeaf = isLeaf;
        this.isEmptyElement = isEmptyElement;
    }

    public Category2 Kind()
    {
        return (Category2)category;
    }

    public bool HasFlagOne()
    {
        // Each Has method masks a single bit of flags. A nonzero result means that bit is set,
        // whatever the other bits hold.
        return (flags & ImportFlagBits.FlagOne) != 0;
    }

    public bool HasFlagTwo()
    {
        return (flags & ImportFlagBits.FlagTwo) != 0;
    }

    public bool HasFlagFour()
    {
        return (flags & ImportFlagBits.FlagFour) != 0;
    }

    public bool HasFlagEight()
    {
        return (flags & ImportFlagBits.FlagEight) != 0;
    }

    public bool HasFlag4096()
    {
        return (flags & ImportFlagBits.Flag4096) != 0;
    }

    public bool HasFlag8192()
    {
        return (flags & ImportFlagBits.Flag8192) != 0;
    }

    public bool HasFlag16384()
    {
        return (flags & ImportFlagBits.Flag16384) != 0;
    }

    public bool HasFlag32768()
    {
        return (flags & ImportFlagBits.Flag32768) != 0;
    }

    public bool HasFlag64()
    {
        return (flags & ImportFlagBits.Flag64) != 0;
    }

    public bool HasFlag128()
    {
        return (flags & ImportFlagBits.Flag128) != 0;
    }

    public bool HasFlag256()
    {
        return (flags & ImportFlagBits.Flag256) != 0;
    }

    public bool HasFlag512()
    {
        return (flags & ImportFlagBits.Flag512) != 0;
    }

    public bool HasFlag32()
    {
        return (flags & ImportFlagBits.Flag32) != 0;
    }

    public bool HasFlag2048()
    {
        return (flags & ImportFlagBits.Flag2048) != 0;
    }

    public bool HasFlag16()
    {
        return (flags & ImportFlagBits.Flag16) != 0;
    }

    public bool HasStyleFlagOne()
    {
        // The style tests mask the separate byte-sized flag set in the same way.
        return (styleFlags & ImportFlagByte.StyleFlagOne) != 0;
    }

    public bool HasStyleFlagTwo()
    {
        return (styleFlags & ImportFlagByte.StyleFlagTwo) != 0;
    }

    public bool HasStyleFlagEight()
    {
        return (styleFlags & ImportFlagByte.StyleFlagEight) != 0;
    }

    public bool HasStyleFlag16()
    {
        return (styleFlags & ImportFlagByte.StyleFlag16) != 0;
    }

    public bool HasStyleFlagFour()
    {
        return (styleFlags & ImportFlagByte.StyleFlagFour) != 0;
    }

    public bool HasStyleFlag32()
    {
        return (styleFlags & ImportFlagByte.StyleFlag32) != 0;
    }

    /// <summary>
    /// These three always return false, whatever the stored fields hold.
    /// </summary>
    public bool IsReservedA()
    {
        return false;
    }

    public bool IsReservedB()
    {
        return false;
    }

    public bool IsReservedC()
    {
        return false;
    }

    public bool IsLeaf()
    {
        return isLeaf;
    }

    public bool IsEmptyElement()
    {
        return isEmptyElement;
    }

    public static bool operator ==(FallbackNode left, FallbackNode right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(FallbackNode left, FallbackNode right)
    {
        return !left.Equals(right);
    }

    public override string ToString()
    {
        // Both flag sets are printed in base 2 through Convert.ToString without leading zeros, so
        // style flags of 5 appear as 101.
        return String.Format(StringTable2.Lookup(-2076551257), new object[] {Kind(), Convert.ToString(((int)(byte)styleFlags), 2), Convert.ToString(((int)flags), 2), IsEmptyElement() ? StringTable2.Lookup(-2076551655) : StringTable2.Lookup(-2076551192), IsLeaf() ? StringTable2.Lookup(-2076551623) : StringTable2.Lookup(-2076551660)});
    }

    public override int GetHashCode()
    {
        // XORs the same four fields that Equals compares, so equal values always hash alike. The
        // style flags are left out on both sides.
        return flags.GetHashCode() ^ isLeaf.GetHashCode() ^ isEmptyElement.GetHashCode() ^ category.GetHashCode();
    }

    public override bool Equals(Object obj)
    {
        // A boxed value of any other type, or null, is never equal.
        return obj is FallbackNode && Equals(((FallbackNode)obj));
    }

    public bool Equals(FallbackNode other)
    {
        return flags == other.flags && isLeaf == other.isLeaf && isEmptyElement == other.isEmptyElement && category == other.category;
    }
}
