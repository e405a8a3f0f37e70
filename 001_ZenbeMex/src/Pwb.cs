/// <summary>
/// Builds 32 lookup tables of 16 four-word entries from a key, then uses them to transform a
/// 16-byte block in place. Kwb1RIa must run before Kwb1RIb, because the tables start out null.
/// Tables 0 and 1 start from Mwb.c of the key, each later table is derived from the table two below
/// it through Mwb.g, and every table fills its remaining entries through Mwb.k. Kwb1RIb XORs one
/// entry per nibble of the block, taken from tables[2i] and tables[2i+1].
/// </summary>
internal sealed class Pwb : Kwb
{
    /// <summary>
    /// Indexed by table number (0 to 31), then a 4-bit nibble value, then one of four words; entry
    /// 0 of every table stays all zeros.
    /// </summary>
    private readonly uint[][][] tables = new uint[32][][];

    public Pwb()
    {
    }

    public void Kwb1RIa(byte[] hashKey)
    {
        this.tables[0] = new uint[16][];
        this.tables[1] = new uint[16][];
        this.tables[0][0] = new uint[4];
        this.tables[1][0] = new uint[4];
        this.tables[1][8] = Mwb.c(hashKey);
        int table, power, highIndex, lowIndex, offset, shiftIndex;
        uint[] halved;
        // Entries 4, 2 and 1 of table 1 come from Mwb.f applied to the entry at twice the index,
        // so only entry 8 comes straight from the key.
        for (highIndex = 4; highIndex >= 1; highIndex >>= 1)
        {
            // Cloning first means whatever Mwb.f does to its argument never alters the source
            // entry.
            halved = (uint[])this.tables[1][highIndex + highIndex].Clone();
            Mwb.f(halved);
            this.tables[1][highIndex] = halved;
        }

        uint[] first = (uint[])this.tables[1][1].Clone();
        Mwb.f(first);
        this.tables[0][8] = first;
        for (lowIndex = 4; lowIndex >= 1; lowIndex >>= 1)
        {
            uint[] lowHalved = (uint[])this.tables[0][lowIndex + lowIndex].Clone();
            Mwb.f(lowHalved);
            this.tables[0][lowIndex] = lowHalved;
        }

        table = 0;
        while (true)
        {
            // Fills every index that isn't a power of two. For example, power 8 with offset 5
            // gives entry 13 from entries 8 and 5. Smaller powers run first, so each offset entry
            // is ready before it is used.
            for (power = 2; power < 16; power += power)
            {
                for (offset = 1; offset < power; offset++)
                {
                    uint[] sum = (uint[])this.tables[table][power].Clone();
                    Mwb.k(sum, this.tables[table][offset]);
                    this.tables[table][power + offset] = sum;
                }
            }

            // Table 1's base entries were set before the loop, so only tables 2 and up build them
            // here.
            if ((table = table + 1) == 32)
            {
                return;
            }

            if (table > 1)
            {
                this.tables[table] = new uint[16][];
                this.tables[table][0] = new uint[4];
                for (shiftIndex = 8; shiftIndex > 0; shiftIndex >>= 1)
                {
                    uint[] shifted = (uint[])this.tables[table - 2][shiftIndex].Clone();
                    Mwb.g(shifted);
                    this.tables[table][shiftIndex] = shifted;
                }
            }
        }
    }

    public void Kwb1RIb(byte[] block)
    {
        uint[] result = new uint[4];
        for (int i = 15; i >= 0; i--)
        {
            // Example: block[i] = 0xA7 selects entry 7 of table 2i and entry 10 of table 2i+1.
            uint[] entry = this.tables[i + i][block[i] & 15];
            result[0] ^= entry[0];
            result[1] ^= entry[1];
            result[2] ^= entry[2];
            result[3] ^= entry[3];
            entry = this.tables[i + i + 1][(block[i] & 240) >> 4];
            result[0] ^= entry[0];
            result[1] ^= entry[1];
            result[2] ^= entry[2];
            result[3] ^= entry[3];
        }

        // Overwrites the first 16 bytes of block, so the input is replaced by the result.
        Gzb.c(result[0], block, 0);
        Gzb.c(result[1], block, 4);
        Gzb.c(result[2], block, 8);
        Gzb.c(result[3], block, 12);
    }
}
