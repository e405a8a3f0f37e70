/// <summary>
/// Multiplies a 16-byte block in place, using lookup tables built from a key H. InitTable fills 32
/// tables of 16 four-word entries, two tables for each input byte. MultiplyHash XORs one entry for
/// each nibble of the input, so InitTable must run before it. The tables persist between calls and
/// are rebuilt only when the key changes.
/// </summary>
internal sealed class GhashMultiplier : IMultiplier
{
    /// <summary>
    /// Copy of the key the tables were last built from; InitTable compares new keys against it.
    /// </summary>
    private byte[] hashKey;

    /// <summary>
    /// Indexed as table[2*byteIndex + nibbleHalf][nibbleValue]; entry 0 of every table is all
    /// zeros.
    /// </summary>
    private uint[][][] table;

    public void InitTable(byte[] H)
    {
        if (this.table == null)
        {
            this.table = new uint[32][][];
        }
        else if (ByteUtil.mha(this.hashKey, H)) return;

        this.hashKey = ByteUtil.mhb(H);
        this.table[0] = new uint[16][];
        this.table[1] = new uint[16][];
        this.table[0][0] = new uint[4];
        this.table[1][0] = new uint[4];
        // Only entry 8 of table 1 comes straight from H. Entries 4, 2 and 1 each come from the
        // entry at twice their index through bhft, and table 0 continues the same chain starting
        // from table[1][1].
        this.table[1][8] = BigMath2.bhfr(H);
        for (int b = 4; b >= 1; b >>= 1)
        {
            this.table[1][b] = (uint[])this.table[1][b + b].Clone();
            BigMath2.bhft(this.table[1][b]);
        }
        this.table[0][8] = (uint[])this.table[1][1].Clone();
        BigMath2.bhft(this.table[0][8]);
        for (int b = 4; b >= 1; b >>= 1)
        {
            this.table[0][b] = (uint[])this.table[0][b + b].Clone();
            BigMath2.bhft(this.table[0][b]);
        }
        int num = 0;
        for (; ; )
        {
            // Fills the entries whose index is not a power of two: for b = 2, 4 and 8, index b+j
            // combines entry b with entry j through bhfu. So entry 7 is built from 4 and 3, and
            // entry 3 from 2 and 1.
            for (int b = 2; b < 16; b += b)
            {
                for (int j = 1; j < b; j++)
                {
                    this.table[num][b + j] = (uint[])this.table[num][b].Clone();
                    BigMath2.bhfu(this.table[num][b + j], this.table[num][j]);
                }
            }
            num++;
            if (num == 32) break;
            // From index 2 on, each table takes its power-of-two entries from the table two places
            // earlier through bhfs, so the tables must be built strictly in order.
            if (num > 1)
            {
                this.table[num] = new uint[16][];
                this.table[num][0] = new uint[4];
                for (int j = 8; j > 0; j >>= 1)
                {
                    this.table[num][j] = (uint[])this.table[num - 2][j].Clone();
                    BigMath2.bhfs(this.table[num][j]);
                }
            }
        }
    }

    public void MultiplyHash(byte[] H)
    {
        uint[] array = new uint[4];
        for (int b = 15; b >= 0; b--)
        {
            // The low nibble of byte b selects from table 2b and the high nibble from table 2b+1.
            // For example, 0x3A at b=0 reads table[0][10] and table[1][3].
            uint[] array2 = this.table[b + b][(int)H[b] & 15];
            array[0] ^= array2[0];
            array[1] ^= array2[1];
            array[2] ^= array2[2];
            array[3] ^= array2[3];
            array2 = this.table[b + b + 1][((int)H[b] & 240) >> 4];
            array[0] ^= array2[0];
            array[1] ^= array2[1];
            array[2] ^= array2[2];
            array[3] ^= array2[3];
        }
        // The accumulated result overwrites H starting at offset 0.
        ArrayUtil.bgqy(array, H, 0);
    }
}
