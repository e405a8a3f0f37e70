/*
 * Pair of int bounds that is read from a BinaryReader or written through RecordWriter, always
 * Start first and then End.
 */
using System.IO;


internal sealed class Range
{
    internal Range(int start, int end)
    {
        this.Start = start;
        this.End = end;
    }

    internal Range(BinaryReader reader)
    {
        this.Start = reader.ReadInt32();
        this.End = reader.ReadInt32();
    }

    public override string ToString()
    {
        // Both bounds are formatted through a string-table format string.
        return string.Format(StringTable.cgza(1247583308), this.Start, this.End);
    }

    internal void Write(RecordWriter writer)
    {
        writer.bowd(this.Start);
        writer.bowd(this.End);
    }

    internal int Start;
    internal int End;
}
