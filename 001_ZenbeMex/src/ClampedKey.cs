/*
 * Produces a 32-byte key from a source item with fixed bits forced to zero. LoadParameters stores
 * the item's source and a length of 32. ExportClampedKey takes the base class's bytes and clamps
 * them in place. ValidateScalar accepts only a key whose clamped bits are already clear, so a
 * clamped key passes and a key with any of those bits set throws.
 */
using System;

internal sealed class ClampedKey: KeyGeneratorBase
{
    public ClampedKey()
    {
    }

    protected override void LoadParameters(CountedItem item)
    {
        keyData = item.GetSource();
        keyLength = 32;
    }

    protected override byte[] ExportClampedKey()
    {
        byte[] key = base.ExportClampedKey();
        ClampScalar(key);
        return key;
    }

    public static void ClampScalar(byte[] key)
    {
        if (key.Length != 32)
            throw new ArgumentException(StringTable2.Lookup(-2077766324));
        // Clears the top four bits of bytes 3, 7, 11 and 15 and the low two bits of bytes 4, 8 and
        // 12; for example, 0xFF becomes 0x0F and 0xFC respectively.
        key[3] &= 0x0f;
        key[7] &= 0x0f;
        key[11] &= 0x0f;
        key[15] &= 0x0f;
        key[4] &= 0xfc;
        key[8] &= 0xfc;
        key[12] &= 0xfc;
    }

    public static void ValidateScalar(byte[] key)
    {
        if (key.Length != 32)
            throw new ArgumentException(StringTable2.Lookup(-2077766324));
        CheckClearBits(key[3], unchecked((byte) ~0x0f));
        CheckClearBits(key[7], unchecked((byte) ~0x0f));
        CheckClearBits(key[11], unchecked((byte) ~0x0f));
        CheckClearBits(key[15], unchecked((byte) ~0x0f));
        CheckClearBits(key[4], unchecked((byte) ~0xfc));
        CheckClearBits(key[8], unchecked((byte) ~0xfc));
        CheckClearBits(key[12], unchecked((byte) ~0xfc));
    }

    private static void CheckClearBits(byte value, byte mask)
    {
        if ((value & mask) != 0)
            throw new ArgumentException(StringTable2.Lookup(-2077766297));
    }
}
