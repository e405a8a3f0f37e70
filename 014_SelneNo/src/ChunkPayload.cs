/*
 * Holds a compressed byte array and, as a ChecksummedBlock, supplies its payload as a fixed 32-bit
 * tag written big-endian, followed by the stored bytes.
 */
using System;

internal sealed class ChunkPayload : ChecksummedBlock
{
    private byte[] payload;

    public ChunkPayload()
    {
    }

    public ChunkPayload(byte[] imageCompressed)
    {
        payload = imageCompressed;
    }

    public byte[] GetPayload3()
    {
        return payload;
    }

    public void SetPayload(byte[] value)
    {
        payload = value;
    }

    protected override byte[] GetPayload()
    {
        // Example: a 10-byte payload yields 14 bytes. The payload must be set, or reading its
        // Length throws.
        byte[] array = new byte[4 + payload.Length];
        BigEndianConverter.WriteBytesBigEndianUInt32(1951551059u, array, 0);
        Array.Copy(payload, 0, array, 4, payload.Length);
        return array;
    }
}
