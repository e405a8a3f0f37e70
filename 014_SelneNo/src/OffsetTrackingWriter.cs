/*
 * Collects byte chunks into one buffer and records cumulative end offsets, so chunk i occupies
 * bytes offsets[i] to offsets[i + 1]. Build packs data, chunk count, offsets and kind into a
 * Corner.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class OffsetTrackingWriter
{
    private MemoryStream stream;
    private int length;
    private byte kind;
    private List<int> offsets = new List<int>();

    public OffsetTrackingWriter(byte kind)
    {
        stream = new MemoryStream();
        this.kind = kind;
    }

    public void Append(byte[] bytes)
    {
        // The leading 0 gives offsets one more entry than chunks: appending 3 bytes, then 5, gives
        // 0, 3, 8 and a count of 2.
        if (offsets.Count == 0)
        {
            offsets.Add(0);
        }

        stream.Write(bytes, 0, bytes.Length);
        length += bytes.Length;
        offsets.Add(length);
    }

    public Corner Build()
    {
        Corner result = new Corner();
        // Closing makes the writer single-use, since further Append calls fail on the closed
        // stream.
        stream.Close();
        result.SetData(stream.ToArray());
        // With nothing appended, offsets is just 0 and the count 0.
        if (offsets.Count == 0)
        {
            offsets.Add(0);
        }
        result.SetCount(offsets.Count - 1);
        result.SetOffsets(offsets.ToArray());
        result.SetKind(kind);
        return result;
    }
}
