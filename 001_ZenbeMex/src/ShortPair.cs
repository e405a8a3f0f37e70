/// <summary>
/// Pair of 16-bit values read from and written to binary streams, with X first and Y second in both
/// directions so that a written pair reads back in order.
/// </summary>
internal struct ShortPair
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short X;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal short Y;

    internal ShortPair(short x, short y)
    {
        this.X = x;
        this.Y = y;
    }

    internal ShortPair(BinaryInput input)
    {
        this.X = input.emre();
        this.Y = input.emre();
    }

    internal void Write(ByteWriter writer)
    {
        writer.aono(this.X);
        writer.aono(this.Y);
    }
}
