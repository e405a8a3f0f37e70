/*
 * Value record for a table cell: an owner token, unsigned width, height and spacing, alignment and
 * shading kinds, one flag byte and signed left and right margins.
 */
using System.Diagnostics;

internal struct TableCellRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TokenKind2 Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Width;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Spacing;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public LevelKind2 Alignment;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FlagState Shading;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flags;

    /// <summary>
    /// Private, so only code inside this struct can reach it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int LeftMargin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int RightMargin;
}
