/*
 * Interop record with two inline fixed-size strings; CharSet.Auto picks the character width for
 * them from the platform default.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal struct NativeNamedItem
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Size;

    /// <summary>
    /// ByValTStr embeds Name as a fixed buffer of 260 characters, so the struct's size never
    /// depends on the string's length.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Name;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Description;
}
