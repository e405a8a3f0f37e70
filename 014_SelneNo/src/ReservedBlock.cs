/// <summary>
/// Keeps a reference to a byte array and exposes its first ten bytes through one getter per index.
/// </summary>
internal sealed class ReservedBlock
{
    /// <summary>
    /// Not checked for null or length, so every getter needs at least ten bytes; a shorter array
    /// makes the higher-index getters throw.
    /// </summary>
    private byte[] data;

    internal ReservedBlock(byte[] data)
    {
        this.data = data;
    }

    public byte GetByte0()
    {
        return this.data[0];
    }

    public byte GetByte1()
    {
        return this.data[1];
    }

    public byte GetByte2()
    {
        return this.data[2];
    }

    public byte GetByte3()
    {
        return this.data[3];
    }

    public byte GetByte4()
    {
        return this.data[4];
    }

    public byte GetByte5()
    {
        return this.data[5];
    }

    public byte GetByte6()
    {
        return this.data[6];
    }

    public byte GetByte7()
    {
        return this.data[7];
    }

    public byte GetByte8()
    {
        return this.data[8];
    }

    public byte GetByte9()
    {
        return this.data[9];
    }
}
