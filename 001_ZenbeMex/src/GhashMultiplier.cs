/// <summary>
/// Multiplies 16-byte blocks by a key element using GcmMath. WriteHeader must run before WriteBody,
/// since the table starts null. It builds 256 entries: entry 1 is the prepared key, entry 2i
/// doubles entry i, and entry 2i+1 adds entry 1 to entry 2i. It skips the rebuild when the key
/// equals the cached one. WriteBody reads bytes from 15 down to 0 and shifts the accumulator right
/// eight bits. It folds the byte shifted out back in with four XORed shifts, XORs in the table
/// entry, and writes the product over the block.
/// </summary>
internal sealed class GhashMultiplier : IByteWriter
{
    private byte[] currentKey;
    private GcmMath.FieldElement[] table;

    public void WriteHeader(byte[] key)
    {
        if (table == null)
            table = new GcmMath.FieldElement[256];
        else if (ArrayComparer.AreEqual(currentKey, key))
            return;

        currentKey = ArrayComparer.Clone(key);
        GcmMath.ToElement(currentKey, out table[1]);
        GcmMath.Prepare(ref table[1]);

        for (int i = 1; i < 128; i++)
        {
            GcmMath.Double(ref table[i], out table[i << 1]);
            GcmMath.Add(ref table[i << 1], ref table[1], out table[(i << 1) + 1]);
        }
    }

    public void WriteBody(byte[] block)
    {
        int index = block[15];
        ulong high = table[index].High;
        ulong low = table[index].Low;

        for (int i = 14; i >= 0; i--)
        {
            index = block[i];
            ulong carry = low << 56;
            low = table[index].Low ^ (low >> 8 | high << 56);
            high = table[index].High ^ high >> 8 ^ carry ^ carry >> 1 ^ carry >> 2 ^ carry >> 7;
        }

        GcmMath.Write(high, low, block);
    }
}
