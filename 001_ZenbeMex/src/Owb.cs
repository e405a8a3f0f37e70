/// <summary>
/// Builds 16 tables of 256 four-word entries from a key, then transforms a 16-byte block in place
/// by looking up one entry per block byte and XOR-combining the 16 results. Kwb1RIa must run before
/// Kwb1RIb, since the tables start empty. Table 0 entry 128 comes from Mwb.c of the key, and
/// entries 64 down to 1 come from Mwb.f applied to the entry at double the index. Each
/// non-power-of-two index j+k combines entries j and k through Mwb.k, and each following table's
/// power-of-two entries come from Mwb.g.
/// </summary>
internal sealed class Owb : Kwb
{
    private readonly uint[][][] tables;

    public Owb()
    {
        this.tables = new uint[16][][];
    }

    public void Kwb1RIa(byte[] key)
    {
        this.tables[0] = new uint[256][];
        this.tables[0][0] = new uint[4];
        this.tables[0][128] = Mwb.c(key);
        for (int num = 64; num >= 1; num >>= 1)
        {
            uint[] array = (uint[])this.tables[0][num + num].Clone();
            Mwb.f(array);
            this.tables[0][num] = array;
        }
        for (int i = 0; i < 16; i++)
        {
            for (int j = 2; j < 256; j += j)
            {
                for (int k = 1; k < j; k++)
                {
                    uint[] array2 = (uint[])this.tables[i][j].Clone();
                    Mwb.k(array2, this.tables[i][k]);
                    this.tables[i][j + k] = array2;
                }
            }
            if (i == 15)
            {
                break;
            }
            this.tables[i + 1] = new uint[256][];
            this.tables[i + 1][0] = new uint[4];
            for (int num2 = 128; num2 > 0; num2 >>= 1)
            {
                uint[] array3 = (uint[])this.tables[i][num2].Clone();
                Mwb.g(array3);
                this.tables[i + 1][num2] = array3;
            }
        }
    }

    public void Kwb1RIb(byte[] block)
    {
        uint[] array = new uint[4];
        for (int i = 0; i != 16; i++)
        {
            uint[] array2 = this.tables[i][block[i]];
            array[0] ^= array2[0];
            array[1] ^= array2[1];
            array[2] ^= array2[2];
            array[3] ^= array2[3];
        }
        Gzb.c(array[0], block, 0);
        Gzb.c(array[1], block, 4);
        Gzb.c(array[2], block, 8);
        Gzb.c(array[3], block, 12);
    }
}
