/*
 * Holds a fixed bundle of preallocated arrays, a palette-entry array and an integer position. The
 * constructor sizes every array except the entries, which stay null until set_Entries is called,
 * and the position starts at zero. Getters return the stored references, so callers fill the
 * arrays in place. Setters swap in new arrays without checking their lengths.
 */
using ZenviNor;

internal sealed class DecoderTables2
{
    private short[][][] coefficients;
    private short[] codeTable;
    private byte[][] blockCodes;
    private byte[] header;
    private byte[] pixelData;
    private RgbColor4[] entries;
    private int position;
    public DecoderTables2()
    {
        // The sizes built here are a 9-byte header, 6 coefficient tables of 4 rows by 16 shorts
        // each, a 16-short code table, 6 block-code rows of 4 bytes and a 672-byte pixel buffer.
        byte[] headerBytes = new byte[9];
        short[][][] coefficientTables = new short[6][][];
        set_Header(headerBytes);
        set_Coefficients(coefficientTables);
        // Each loop reads its bound back through the getter, so it always matches the array just
        // stored. Every row is allocated separately, giving a jagged array whose rows can later be
        // replaced one at a time.
        for (int table = 0; table < get_Coefficients().Length; table++)
        {
            get_Coefficients()[table] = new short[4][];
            for (int row = 0; row < get_Coefficients()[table].Length; row++)
            {
                get_Coefficients()[table][row] = new short[16];
            }
        }
        set_CodeTable(new short[16]);
        set_BlockCodes(new byte[6][]);
        for (int block = 0; block < get_BlockCodes().Length; block++)
        {
            get_BlockCodes()[block] = new byte[4];
        }
        set_PixelData(new byte[672]);
    }
    public short[][][] get_Coefficients()
    {
        return coefficients;
    }
    public void set_Coefficients(short[][][] value)
    {
        coefficients = value;
    }
    public short[] get_CodeTable()
    {
        return codeTable;
    }
    public void set_CodeTable(short[] value)
    {
        codeTable = value;
    }
    public byte[][] get_BlockCodes()
    {
        return blockCodes;
    }
    public void set_BlockCodes(byte[][] value)
    {
        blockCodes = value;
    }
    public byte[] get_Header()
    {
        return header;
    }
    public void set_Header(byte[] value)
    {
        header = value;
    }
    public byte[] get_PixelData()
    {
        return pixelData;
    }
    public void set_PixelData(byte[] value)
    {
        pixelData = value;
    }
    public RgbColor4[] get_Entries()
    {
        return entries;
    }
    public void set_Entries(RgbColor4[] value)
    {
        entries = value;
    }
    public int get_Position()
    {
        return position;
    }
    public void set_Position(int value)
    {
        position = value;
    }
}
