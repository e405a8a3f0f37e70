/*
 * Header record with a fixed layout whose unmanaged size is measured once through Marshal.SizeOf
 * and cached in StructSize. A C# struct without a layout attribute uses sequential layout, so the
 * fields keep their declaration order. With default packing, HeaderVersion is followed by two
 * bytes of padding, Flags sits at offset 4, the twenty single bytes fill offsets 8 to 27, Checksum
 * sits at 28, and StructSize is 32.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

#pragma warning disable 1591

internal struct NativeHeader {
    /// <summary>
    /// Every field is hidden from debugger variable windows, so reading the values needs code or an
    /// explicit watch.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short HeaderVersion;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved0;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved10;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved11;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved12;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved13;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved14;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved15;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved16;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved17;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal byte Reserved18;
    /// <summary>
    /// Although private, this byte is still part of the layout and of the measured size.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte Reserved19;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Checksum;
    /// <summary>
    /// Static fields are not part of an instance, so this value does not count itself toward the
    /// size.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly short StructSize = (short)Marshal.SizeOf(typeof(NativeHeader));
}
