/*
 * Value type naming a scan mode, with two predefined values: Progressive (0) and Interlace (1).
 * Names and equality depend only on the stored byte, so default(ScanMode) equals Progressive.
 * ShortName maps 0 to "progressive" and any other byte to "interlace". FullName adds a "scan: "
 * prefix. Equals accepts another INamed only when it is a ScanMode.
 */
using System;
using System.Diagnostics;

internal struct ScanMode : IOrientation, INamed, IEquatable<INamed>, IEquatable<ScanMode>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    private ScanMode(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ScanMode Progressive = new ScanMode(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly ScanMode Interlace = new ScanMode(1);

    public string FullName()
    {
        return "scan: " + ShortName();
    }

    public string ShortName()
    {
        return value == 0 ? "progressive" : "interlace";
    }

    public bool Equals(ScanMode other)
    {
        return value == other.value;
    }

    public bool Equals(INamed other)
    {
        if (!(other is ScanMode))
        {
            return false;
        }
        return Equals((ScanMode)other);
    }

    public override bool Equals(object obj)
    {
        return obj is ScanMode && Equals((ScanMode)obj);
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }
}
