/*
 * Value record for a text run: an owner token, an unsigned start, a signed length, a kind byte,
 * fill flags and two private bytes.
 */
using System.Diagnostics;

internal struct TextRunRecord
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public TokenKind2 Owner;
    /// <summary>
    /// Start is uint while Length is int, so in C# an expression such as Start + Length is promoted
    /// to long.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public uint Start;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Length;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public byte Kind;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public FillFlags Fill;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte reserved2;
}
