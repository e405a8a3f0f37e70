[Label]
internal abstract class PixelPacker
{
    private int bitDepth;

    internal abstract int GetWidth();

    internal abstract int GetHeight();

    internal abstract byte[] GetHeaderBytes();

    internal abstract byte[] GetDataBytes();

    internal abstract byte[][] GetChannelTables();

    internal abstract void SetRowBytes(byte[] rowBytes);

    /// <summary>
    /// Check the bit at the specific position is set or not.
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    protected abstract bool GetBitFlag(int position);

    protected abstract int GetBitCount();

    public PixelPacker(int bitDepth)
    {
        this.bitDepth = bitDepth; 
    }

    public int GetBitDepth()
    {
        return bitDepth;
    }
    /// <summary>
    /// Creates tables that map each byte value to itself.
    /// </summary>
    /// <param name="tableCount">Number of tables</param>
    /// <returns></returns>
    internal static byte[][] CreateIdentityTables(int tableCount)
    {
        byte[][] tables = new byte[tableCount][];
        byte[] identity = new byte[256];

        //Initialize id table.
        for (int i = 0; i < 256; i++)
        {
            identity[i] = (byte)i;
        }

        //Copy id table into character tables.
        for (int t = 0; t < tableCount; t++)
        {
            tables[t] = new byte[256];
            System.Array.Copy(identity, tables[t], 256);
        }
        return tables;
    }
    /// <summary>
    /// Check if the position of the value is 1 or 0.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="position"></param>
    /// <returns></returns>
    internal static bool TestBit(int value, int position)
    {
        // if Lth bit is set
        return (value & (byte)(1 << position)) == (byte)(1 << position);
    }

    internal byte[] GetCombinedBytes()
    {
        byte[] header = GetHeaderBytes();
        byte[] data = GetDataBytes();

        var result = new byte[header.Length + data.Length];
        System.Array.Copy(header, 0, result, 0, header.Length);
        System.Array.Copy(data, 0, result, header.Length, data.Length);
        return result;
    }

    internal int BuildBitMask()
    {
        var mask = 0;
        for (var bit = 0; bit < GetBitCount(); bit++)
        {
            // if bit is set
            if (GetBitFlag(bit))
            {
                //set bit
                mask |= (byte)(1 << bit);
            }
        }

        return mask;
    }
}
