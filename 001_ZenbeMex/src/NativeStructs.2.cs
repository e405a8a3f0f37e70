/*
 * Declares plain structs with public fields that hold raw handles and pointers as IntPtr beside
 * counts, flags and kinds. Every field carries DebuggerBrowsable(Never), so the debugger's
 * variable windows show none of them. Only ValueBox and NativeFindData set a layout explicitly.
 * The others use C#'s default sequential layout, so declaration order fixes their offsets, and
 * reordering fields changes their memory layout. IntPtr is pointer-sized, so any struct holding
 * one differs in size between 32-bit and 64-bit processes.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Position is unsigned while Length is signed, so assigning one to the other needs an explicit
/// cast.
/// </summary>
internal struct ArrayCursor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TokenKind2 Source;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;
}

/// <summary>
/// The four 4-byte fields put Handle at offset 16 in either process width. The struct is 20 bytes
/// in a 32-bit process and 24 bytes in a 64-bit one.
/// </summary>
internal struct LayoutBox
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Flags;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int X;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Y;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;
}

/// <summary>
/// Offsets step 0, 4, 6, 8, 12, 16 and 20, so Extra ends at byte 24. Primary has four bytes before
/// Secondary, and Secondary only two before Flags. An enum with a wider underlying type would
/// silently overlap the next field, because explicit layout allows overlap.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
internal struct ValueBox
{
    [FieldOffset(0)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public PrimaryKind Primary;
    [FieldOffset(4)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SecondaryKind Secondary;
    [FieldOffset(6)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ushort Flags;
    [FieldOffset(8)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Tag;
    [FieldOffset(12)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Code;
    [FieldOffset(16)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Value;
    [FieldOffset(20)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Extra;
}

internal struct DoublePair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Anchor First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Anchor Second;
}

/// <summary>
/// CharSet.Auto lets the platform pick the character width for the two ByValTStr strings. With
/// two-byte characters FileName alone takes 520 bytes inline, and with one-byte characters it takes
/// 260.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
internal struct NativeFindData
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr IconHandle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Id;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Attributes;
    /// <summary>
    /// ByValTStr embeds a fixed 260-character buffer in the struct. On marshaling, a longer string
    /// is truncated and one slot holds the terminating null, which leaves 259 usable characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string FileName;
    /// <summary>
    /// The same inline rule applies with 80 characters, so at most 79 characters of this string
    /// survive marshaling.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string TypeName;
}

/// <summary>
/// IsActive is one byte in managed memory but four bytes when marshaled by default. Sequential
/// layout pads after it so that Buffer starts on a pointer boundary.
/// </summary>
internal struct NativeFormatState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsActive;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Buffer;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr BufferEnd;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Position;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Limit;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Context;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Cookie;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Callback;
}

/// <summary>
/// The string field makes this struct non-blittable. It cannot be pinned as raw memory, so interop
/// must marshal it field by field.
/// </summary>
internal struct NativeStringInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public string Name;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Data;
}

/// <summary>
/// One IntPtr followed by seventeen ints gives 4 + 68 = 72 bytes in a 32-bit process. In a 64-bit
/// process it gives 8 + 68 = 76, padded to 80 to keep pointer alignment.
/// </summary>
internal struct NativeMatrix
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient10;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient11;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient12;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient13;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient14;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient15;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient16;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Coefficient17;
}

/// <summary>
/// Ten pointer-sized slots take 40 bytes in a 32-bit process and 80 bytes in a 64-bit one.
/// </summary>
internal struct NativeHandleTable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot5;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot6;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot7;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot8;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot9;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr HandleSlot10;
}

/// <summary>
/// IsReady and IsLocked each sit just before an IntPtr, so padding follows each of them. Moving
/// either bool shifts every later offset.
/// </summary>
internal struct NativeWindowInfo2
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Bound1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Bound2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Bound3;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Bound4;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public BrushStyle Start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public BrushStyle End;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Offset1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Offset2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsReady;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Pointer1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Pointer2;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsLocked;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Address1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Address2;
}

/// <summary>
/// Starts with the same five field types as NativeBitmapInfo below (SegmentKind, IntPtr, bool,
/// IntPtr, IntPtr), so sequential layout puts those fields at matching offsets in both structs.
/// NativeFormatState matches only the first three.
/// </summary>
internal struct NativeLaunchOptions
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsStarted;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Context;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Callback;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr State;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsCompleted;
}

internal struct NativeBitmapInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SegmentKind Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Handle;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Flag;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Context;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public IntPtr Callback;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count;
}
