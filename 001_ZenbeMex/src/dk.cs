/*
 * Declares three calendar flags, content, theme and indexed int accessors, and four plain structs
 * mixing int, nint and bool fields hidden from debugger views. NativeRasterInfo and
 * NativeBitmapInfo open with the same five fields in the same order, so those members sit at
 * identical offsets in both. The structs have no methods or constructors, so every field stays
 * zero or false until set.
 */
using System;
using System.Numerics;
using  System.Xml.Linq;
using System.Diagnostics;
using ZenbeMex.Themes;

internal interface ICalendarOptions
{
    /// <summary>
    /// Nothing here makes the three flags mutually exclusive; an implementation may report any
    /// combination of them.
    /// </summary>
    bool UseLunarCalendar { get; }

    bool UseSakaEraCalendar { get; }

    bool UseUmAlQuraCalendar { get; }
}

internal interface IContentSource : IBufferReader
{
    IStreamWriter GetContent();
}

internal interface IThemeSource
{
    Theme GetTheme();
}

internal interface IValueAccessor
{
    int ReadValue(object target, int index);

    void WriteValue(object target, int index);
}

internal struct DeviceState
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Status;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    /// <summary>
    /// Without a MarshalAs attribute, a bool field is marshalled as a four-byte Win32 BOOL, so its
    /// native size differs from the one-byte managed field.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool IsActive;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Context;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;
}

internal struct NativeRasterInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeHandle4 Style;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Enabled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Target;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Source;

    /// <summary>
    /// Width and Height are separate fields, so nothing here keeps them equal to Right minus Left
    /// or Bottom minus Top. For example, setting Left to 10 and Right to 50 does not set Width to
    /// 40.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Right;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Bottom;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Width;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Height;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Flags;
}

/// <summary>
/// Style, Handle, Enabled, Target and Source match the opening fields of NativeRasterInfo. Extra,
/// Left and Top follow instead of the four edges plus size.
/// </summary>
internal struct NativeBitmapInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public NativeHandle4 Style;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Enabled;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Target;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Source;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Extra;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Top;
}

internal struct NativeEventInfo
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Id;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Handle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public bool Active;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Target;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int X;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Y;

    /// <summary>
    /// Flags is a uint here, unlike the int Flags in NativeRasterInfo, so a set bit 31 reads as a
    /// large positive value rather than a negative one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Flags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public nint Data;
}
