/*
 * Mutable holder with public fields for a byte array, an offset, a length and a timestamp.
 */
using System;

internal sealed class ChunkInfo
{
    public byte[] Data;
    public int Offset;
    public int Length;
    public DateTime Timestamp;
}
