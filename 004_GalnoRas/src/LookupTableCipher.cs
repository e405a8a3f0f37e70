/// <summary>
/// Builds sixteen 256-entry tables from a key, then replaces a 16-byte block with the XOR of one
/// table entry per block byte. Append must run before Prepend, because Prepend reads tables that
/// only Append fills.
/// </summary>
internal sealed class LookupTableCipher : IByteWriter
{
    private readonly uint[][][] tables = new uint[16][][];

    public LookupTableCipher()
    {
    }

    public void Append(byte[] key)
    {
        this.tables[0] = new uint[256][];
        this.tables[0][0] = new uint[4];
        this.tables[0][128] = GaloisFieldOps.BytesToWords(key);
        // Table 0 power-of-two entries come from halving the index: entry 64 is entry 128 passed
        // through MultiplyByX, entry 32 is entry 64 passed through it, and so on down to entry 1.
        for (int i = 64; i >= 1; i >>= 1)
        {
            uint[] array = (uint[])this.tables[0][i + i].Clone();
            GaloisFieldOps.MultiplyByX(array);
            this.tables[0][i] = array;
        }
        for (int j = 0; ; )
        {
            // Every other entry is the XOR of its power-of-two parts, e.g. entry 5 = entry 4 XOR
            // entry 1. Entry 0 stays four zero words, so a zero byte adds nothing.
            for (int k = 2; k < 256; k += k)
            {
                for (int l = 1; l < k; l++)
                {
                    uint[] array2 = (uint[])this.tables[j][k].Clone();
                    GaloisFieldOps.XorWords(array2, this.tables[j][l]);
                    this.tables[j][k + l] = array2;
                }
            }
            if (++j == 16)
            {
                break;
            }
            this.tables[j] = new uint[256][];
            this.tables[j][0] = new uint[4];
            // Each later table starts from the previous table's power-of-two entries passed
            // through MultiplyByX8.
            for (int m = 128; m > 0; m >>= 1)
            {
                uint[] array3 = (uint[])this.tables[j - 1][m].Clone();
                GaloisFieldOps.MultiplyByX8(array3);
                this.tables[j][m] = array3;
            }
        }
    }

    public void Prepend(byte[] block)
    {
        uint[] array = new uint[4];
        for (int i = 0; i != 16; i++)
        {
            uint[] array2 = this.tables[i][(int)block[i]];
            array[0] ^= array2[0];
            array[1] ^= array2[1];
            array[2] ^= array2[2];
            array[3] ^= array2[3];
        }
        ByteOrderConverter.WriteUInt32BigEndian(array[0], block, 0);
        ByteOrderConverter.WriteUInt32BigEndian(array[1], block, 4);
        ByteOrderConverter.WriteUInt32BigEndian(array[2], block, 8);
        ByteOrderConverter.WriteUInt32BigEndian(array[3], block, 12);
    }
}
