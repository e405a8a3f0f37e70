/// <summary>
/// Holds the mutable state of a byte codec: a key, nonce and salt, four scalar byte settings, a
/// four-level lookup table, an optional row set and a work buffer. The constructor gives every
/// array field except rows a fixed-size zeroed array, so callers can index them right away. The
/// byte fields start at zero. Every accessor hands out or stores the array reference itself, so
/// writes through a returned array change this state directly.
/// </summary>
internal sealed class CodecState
{
    private byte[] key;

    private byte mode;

    private byte phase;

    private byte counter;

    private byte seed;

    private byte[] nonce;

    private byte[] salt;

    private byte[][][][] table;

    /// <summary>
    /// Not allocated by the constructor, so this stays null until SetRows is called.
    /// </summary>
    private byte[][] rows;

    private byte[] buffer;

    public CodecState()
    {
        // Sizes are 3 bytes for the key, 4 for the nonce and 3 for the salt.
        SetKey(new byte[3]);
        SetNonce(new byte[4]);
        SetSalt(new byte[3]);
        // Fills a 4 by 16 by 3 table of 11-byte rows, 2112 bytes in all, so a lookup needs four
        // indexes within those bounds.
        SetTable(new byte[4][][][]);
        for (var i = 0; i < 4; i++)
        {
            GetTable()[i] = new byte[16][][];
            for (int j = 0; j < 16; j++)
            {
                GetTable()[i][j] = new byte[3][];
                for (int n = 0; n < 3; n++)
                    GetTable()[i][j][n] = new byte[11];
            }
        }

        // The work buffer is 16 bytes.
        SetBuffer(new byte[16]);
    }

    public byte[] GetKey()
    {
        return key;
    }

    public void SetKey(byte[] value)
    {
        this.key = value;
    }

    public byte GetMode()
    {
        return mode;
    }

    public void SetMode(byte value)
    {
        this.mode = value;
    }

    public byte GetPhase()
    {
        return phase;
    }

    public void SetPhase(byte value)
    {
        this.phase = value;
    }

    public byte GetCounter()
    {
        return counter;
    }

    public void SetCounter(byte value)
    {
        this.counter = value;
    }

    public byte GetSeed()
    {
        return seed;
    }

    public void SetSeed(byte value)
    {
        this.seed = value;
    }

    public byte[] GetNonce()
    {
        return nonce;
    }

    public void SetNonce(byte[] value)
    {
        this.nonce = value;
    }

    public byte[] GetSalt()
    {
        return salt;
    }

    public void SetSalt(byte[] value)
    {
        this.salt = value;
    }

    public byte[][][][] GetTable()
    {
        return table;
    }

    public void SetTable(byte[][][][] value)
    {
        this.table = value;
    }

    public byte[][] GetRows()
    {
        return rows;
    }

    public void SetRows(byte[][] value)
    {
        this.rows = value;
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(byte[] value)
    {
        this.buffer = value;
    }
}
