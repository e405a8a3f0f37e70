/*
 * Pairs two 16-bit values, First then Second. One constructor reads them in that order with
 * ReadInt16Reversed, and WriteTo writes them in the same order through a BigEndianWriter.
 */
using System.Diagnostics;

internal struct ShortPair
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short First;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal short Second;
    internal ShortPair(short first, short second)
    {
        First = first;
        Second = second;
    }

    internal ShortPair(BinaryStreamReader2 reader)
    {
        First = reader.ReadInt16Reversed();
        Second = reader.ReadInt16Reversed();
    }

    internal void WriteTo(BigEndianWriter writer)
    {
        writer.WriteInt16(First);
        writer.WriteInt16(Second);
    }
}
