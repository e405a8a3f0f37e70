/*
 * Declares a value type whose fields all start at byte zero, so one block of storage can be read
 * or written as any of sixteen record types or as raw bytes. Writing through one view changes what
 * every other view reads. Nothing here records which view was last written.
 */
#region Usings

using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

#endregion Usings

/// <summary>
/// Explicit layout lets every FieldOffset(0) field overlap; under sequential layout the views would
/// be placed one after another.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
[SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
internal unsafe struct OverlayUnion
{
    /// <summary>
    /// Every view is hidden from the debugger, which would otherwise show the same bytes sixteen
    /// different ways.
    /// </summary>
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ResultCode PrimaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public OverlayPartMqs SecondaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FrameRecord TertiaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public OverlayPartCex QuaternaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public OverlayPartQez QuinaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TextureRecord SenaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ImageRecord SeptenaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public LayoutBox3 OctonaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public OverlayPartTub NonaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public OverlayPartXgb DenaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public StreamRecord UndenaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public RecordHeader DuodenaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SizeRecord TridenaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ClipRecord QuattuordenaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public DrawRecord QuindenaryView;
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public OverlayPartBzl SexdenaryView;

    /// <summary>
    /// This buffer makes the struct at least 128 bytes, so its size is the larger of 128 and the
    /// largest view. It is why the struct is marked unsafe.
    /// </summary>
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private fixed byte RawBytes[128];
}
