/// <summary>
/// Holds three byte arrays, each passed through ByteArrayHelper.achy on the way in and again in its
/// getter. Concatenate hands all three, in first, second, third order, to ByteArrayHelper.achx. The
/// base is built with true and the profile. The fields are internal, so assembly code can also read
/// them directly.
/// </summary>
internal sealed class SerializedBytesTriple : ResourceBackedItem
{
    public SerializedBytesTriple(CipherProfile profile, byte[] first, byte[] second, byte[] third) : base(true, profile)
    {
        this.FirstBlock = ByteArrayHelper.achy(first);
        this.SecondBlock = ByteArrayHelper.achy(second);
        this.ThirdBlock = ByteArrayHelper.achy(third);
    }

    public byte[] Concatenate()
    {
        return ByteArrayHelper.achx(new byte[][]
        {
            this.FirstBlock,
            this.SecondBlock,
            this.ThirdBlock
        });
    }

    public byte[] GetFirstBlock()
    {
        return ByteArrayHelper.achy(this.FirstBlock);
    }

    public byte[] GetSecondBlock()
    {
        return ByteArrayHelper.achy(this.SecondBlock);
    }

    public byte[] GetThirdBlock()
    {
        return ByteArrayHelper.achy(this.ThirdBlock);
    }

    internal readonly byte[] FirstBlock;

    internal readonly byte[] SecondBlock;

    internal readonly byte[] ThirdBlock;
}
