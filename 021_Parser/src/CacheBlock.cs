/*
 * Mutable record pairing a byte array, an offset and a length with a DateTime timestamp.
 */
using System;

internal sealed class CacheBlock
{
    public byte[] Buffer;
    public int Offset;
    public int Length;
    public DateTime Timestamp;
}
