/*
 * Joins byte chunks into one in-memory stream and records the running end offset of each chunk.
 * Finish then puts the bytes, offsets, chunk count and flag byte into a RunLengthTable2. Finish
 * closes the stream, so WriteChunk cannot follow it.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ChunkedStreamWriter
{
    private MemoryStream stream;

    private List<int> offsets = new List<int>();

    private int length;

    private byte flags;

    public ChunkedStreamWriter(byte flags)
    {
        stream = new MemoryStream();
        this.flags = flags;
    }

    public void WriteChunk(byte[] chunk)
    {
        if (offsets.Count == 0)
        {
            offsets.Add(0);
        }
        stream.Write(chunk, 0, chunk.Length);
        length += chunk.Length;
        offsets.Add(length);
    }

    public RunLengthTable2 Finish()
    {
        RunLengthTable2 table = new RunLengthTable2();
        stream.Close();
        table.SetData(stream.ToArray());
        if (offsets.Count == 0)
        {
            offsets.Add(0);
        }
        // There is one more offset than chunks. Chunks of 3 and 5 bytes give offsets {0,3,8} and a
        // count of 2. With no chunks, the lone 0 gives a count of 0.
        table.SetCount(offsets.Count - 1);
        table.SetRuns(offsets.ToArray());
        table.SetFlags(flags);
        return table;
    }
}
