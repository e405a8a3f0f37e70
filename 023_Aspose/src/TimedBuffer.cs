/*
 * Groups a byte array, offset and length with a UTC stamp set one tick past creation.
 */
using System;

internal sealed class TimedBuffer
{
    public byte[] Data;
    public int Offset;
    public int Length;
    public DateTime Stamp = DateTime.UtcNow.AddTicks(1L);
}
