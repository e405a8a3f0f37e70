/// <summary>
/// Holds three independent byte arrays behind get and set pairs; each setter stores the caller's
/// array reference itself, so later changes to that array show through the getter, and unset blocks
/// read back as null.
/// </summary>
internal sealed class ByteBlocks
{
    private byte[] firstBlock;
    private byte[] secondBlock;
    private byte[] thirdBlock;

    internal byte[] GetFirstBlock()
    {
        return firstBlock;
    }

    internal void SetFirstBlock(byte[] value)
    {
        firstBlock = value;
    }

    internal byte[] GetSecondBlock()
    {
        return secondBlock;
    }

    internal void SetSecondBlock(byte[] value)
    {
        secondBlock = value;
    }

    internal byte[] GetThirdBlock()
    {
        return thirdBlock;
    }

    internal void SetThirdBlock(byte[] value)
    {
        thirdBlock = value;
    }
}
