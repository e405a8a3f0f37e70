/*
 * Reads and writes 16-bit values as two bytes through ByteConverter's bit-level helpers.
 */
using System;

internal sealed class ShortStreamAccessor : CadObjectBase2 {
    public short ReadShort() {
        byte[] a = ByteConverter.ReadBytesFromBits(Buffer, GetOffset(), 2);
        // Advances the position by 16 bits so the next read starts after this value.
        BitPosition = BitPosition + 16L;
        return ByteConverter.ReadInt16At(a, 0);
    }
    public byte[] GetShortBytes(short a) {
        BitBuffer g = new BitBuffer(System.BitConverter.GetBytes(a), false);
        return ByteConverter.ReadBytesFromBits(g, 0L, 2);
    }
    public void WriteShort(short a, bool b) {
        BitBuffer c = new BitBuffer(ByteConverter.ReadBytesFromBits(new BitBuffer(System.BitConverter.GetBytes(a), false), 0L, 2), false);
        GetOwner().AppendBits(c);
        // When b is set, RefreshData runs after the bits are appended.
        if (b) {
            RefreshData();
        }
    }
}
