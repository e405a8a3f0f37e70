/*
 * Declares a cell walk with first, last, empty and value queries, a byte conversion contract, a
 * pair of selection getters, and two nearly identical overlay records. The records share the same
 * first nine fields and differ only in their last field.
 */
using System.Collections.Generic;

/// <summary>
/// Inherits both the generic and non-generic enumerable interfaces, so a foreach over a walk yields
/// ZenbeMex.Tables.Cell items.
/// </summary>
internal interface ICellWalk : IEnumerable<ZenbeMex.Tables.Cell>, System.Collections.IEnumerable
{
    /// <summary>
    /// IsFirst, IsLast and IsEmpty are methods, so each check is a call on the walk rather than a
    /// stored flag.
    /// </summary>
    bool IsFirst();
    bool IsLast();
    CellCursor GetStart();
    CellCursor GetEnd();
    FieldValueBase GetValue();
    bool IsEmpty();
}

internal interface IByteConverter
{
    byte[] GetBytes();
    /// <summary>
    /// Has a parameterless form and a form that takes an existing byte array; both return an array.
    /// </summary>
    byte[] GetBytes(byte[] bytes);
}

internal interface ISelectionSource
{
    Selection GetSelection();

    Selection GetAlternateSelection();
}

/// <summary>
/// Under sequential layout, Kind plus three private reserved bytes fill four bytes, so Code starts
/// on a 4-byte boundary.
/// </summary>
internal struct OverlayPartTub
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Size;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Count;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte reserved1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte reserved2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte reserved3;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Code;
    /// <summary>
    /// Private ushort trailing Code, keeping the same width as the public Level field in
    /// OverlayPartXgb.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ushort reserved4;
}

internal struct OverlayPartXgb
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ResultCode Handle;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public uint Size;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public int Count;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public byte Kind;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte reserved1;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte reserved2;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private byte reserved3;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Code;
    /// <summary>
    /// Occupies the position where OverlayPartTub has its private ushort, so the two records have
    /// the same size but expose this field differently.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public short Level;
}
