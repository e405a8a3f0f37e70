/*
 * Fixed header record made of a short version, an int length, twenty reserved bytes and an int
 * flags field, with its marshaled size computed once into HeaderSize. Every field is hidden from
 * debugger views.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// As a C# struct with no StructLayout attribute it uses sequential layout, so the field order here
/// is the order Marshal.SizeOf measures.
/// </summary>
internal struct InteropHeader2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short version;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int length;

    /// <summary>
    /// reserved01 through reserved20 form one contiguous 20-byte block; changing their count shifts
    /// flags and changes HeaderSize.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved01;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved02;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved03;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved04;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved05;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved06;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved07;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved08;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved09;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved10;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved11;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved12;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved13;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved14;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved15;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved16;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved17;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved18;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte reserved19;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved20;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int flags;

    /// <summary>
    /// With natural alignment, version sits at 0, two pad bytes follow, length at 4, the reserved
    /// bytes at 8 to 27 and flags at 28, so HeaderSize is 32.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly short HeaderSize = (short)Marshal.SizeOf(typeof(InteropHeader2));
}
