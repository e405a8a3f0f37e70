/// <summary>
/// Append precomputes 32 lookup tables from a key; Prepend then replaces a block's first 16 bytes
/// with the XOR of 32 table entries. Append must therefore run first, because until then the table
/// slots are null. Each table has 16 four-word entries. Table 2i is indexed by the low nibble of
/// block byte i, and table 2i+1 by its high nibble.
/// </summary>
internal sealed class GaloisHashKey : IByteWriter
{
    private readonly uint[][][] tables = new uint[32][][];

    public GaloisHashKey()
    {
    }

    public void Append(byte[] key)
    {
        tables[0] = new uint[16][];
        tables[1] = new uint[16][];
        tables[0][0] = new uint[4];
        tables[1][0] = new uint[4];
        // Table 1 entry 8 holds the key. Entries 4, 2 and 1 each come from the entry at twice
        // their index via MultiplyByX, and table 0 continues that chain from table 1 entry 1.
        tables[1][8] = GaloisFieldOps.BytesToWords(key);
        for (int num = 4; num >= 1; num >>= 1)
        {
            uint[] array = (uint[])tables[1][num + num].Clone();
            GaloisFieldOps.MultiplyByX(array);
            tables[1][num] = array;
        }
        uint[] array2 = (uint[])tables[1][1].Clone();
        GaloisFieldOps.MultiplyByX(array2);
        tables[0][8] = array2;
        for (int num2 = 4; num2 >= 1; num2 >>= 1)
        {
            uint[] array3 = (uint[])tables[0][num2 + num2].Clone();
            GaloisFieldOps.MultiplyByX(array3);
            tables[0][num2] = array3;
        }
        int num3 = 0;
        while (true)
        {
            // Fills the other indices by XOR of smaller entries, e.g. entry 13 = entry 8 XOR entry
            // 5, where entry 5 = entry 4 XOR entry 1; entry 0 stays all zero.
            for (int num4 = 2; num4 < 16; num4 += num4)
            {
                for (int num5 = 1; num5 < num4; num5++)
                {
                    uint[] array4 = (uint[])tables[num3][num4].Clone();
                    GaloisFieldOps.XorWords(array4, tables[num3][num5]);
                    tables[num3][num4 + num5] = array4;
                }
            }
            if (++num3 == 32)
            {
                break;
            }
            if (num3 <= 1)
            {
                continue;
            }
            // Tables 2 to 31 are seeded from the table two places earlier via MultiplyByX8, then
            // completed by the XOR loop above.
            tables[num3] = new uint[16][];
            tables[num3][0] = new uint[4];
            for (int num6 = 8; num6 > 0; num6 >>= 1)
            {
                uint[] array5 = (uint[])tables[num3 - 2][num6].Clone();
                GaloisFieldOps.MultiplyByX8(array5);
                tables[num3][num6] = array5;
            }
        }
    }

    public void Prepend(byte[] block)
    {
        uint[] array = new uint[4];
        // For example, byte 0x3A at index 2 selects tables[4][0xA] and tables[5][0x3]; the order
        // of the XORs does not change the result.
        for (int num = 15; num >= 0; num--)
        {
            uint[] array2 = tables[num + num][block[num] & 0xF];
            array[0] = (array[0] ^ array2[0]);
            array[1] = (array[1] ^ array2[1]);
            array[2] = (array[2] ^ array2[2]);
            array[3] = (array[3] ^ array2[3]);
            array2 = tables[num + num + 1][(block[num] & 0xF0) >> 4];
            array[0] = (array[0] ^ array2[0]);
            array[1] = (array[1] ^ array2[1]);
            array[2] = (array[2] ^ array2[2]);
            array[3] = (array[3] ^ array2[3]);
        }
        ByteOrderConverter.WriteUInt32BigEndian(array[0], block, 0);
        ByteOrderConverter.WriteUInt32BigEndian(array[1], block, 4);
        ByteOrderConverter.WriteUInt32BigEndian(array[2], block, 8);
        ByteOrderConverter.WriteUInt32BigEndian(array[3], block, 12);
    }
}
