/*
 * Keeps a header and ordered byte chunks that CopyTo lays out back to back in a target array.
 */
using System;

/// <summary>
/// A header followed by a list of byte chunks.
/// </summary>
internal sealed class SegmentedBuffer2
{
    internal byte[] header;
    internal byte[][] chunks;

    internal SegmentedBuffer2(byte[] header, byte[][] chunks)
    {
        this.header = header;
        this.chunks = chunks;
    }

    /// <summary>
    /// The target needs room for the header plus every chunk, or Array.Copy throws; offset 10 with
    /// a 4-byte header and chunks of 3 and 5 ends at 22.
    /// </summary>
    internal void CopyTo(byte[] target, ref int offset)
    {
        Array.Copy(header, 0, target, offset, header.Length);
        offset = offset + header.Length;
        for (int i = 0; i < chunks.Length; i++)
        {
            Array.Copy(chunks[i], 0, target, offset, chunks[i].Length);
            offset = offset + chunks[i].Length;
        }
    }

    internal byte[] GetHeader()
    {
        return header;
    }

    internal byte[][] GetChunks()
    {
        return chunks;
    }
}
