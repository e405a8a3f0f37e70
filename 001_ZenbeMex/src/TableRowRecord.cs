/*
 * Value record for a table row: an owner token, unsigned height and spacing, shading, a flag byte,
 * two private bytes and an embedded border set.
 */
using System.Diagnostics;

internal struct TableRowRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TokenKind2 Owner;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Height;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Spacing;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FlagState Shading;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Flags;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved2;

    /// <summary>
    /// Embedded by value, so copying a row also copies its borders.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CellBorderSet Borders;
}
