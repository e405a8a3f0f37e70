/*
 * Holds a byte array slice with its creation time, stamped one tick after the current UTC time.
 */
using System;

internal sealed class CachedBuffer
{
    public byte[] Data;
    public int Offset;
    public int Length;
    public DateTime CreatedUtc = DateTime.UtcNow.AddTicks(1);
}
