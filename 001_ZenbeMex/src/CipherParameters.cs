/// <summary>
/// Holds three byte arrays plus a BlockInfo2, which is handed to the ScopedOptionsBase constructor
/// together with true. Each array passes through ByteUtil.bxfv when stored and again in its Copy
/// accessor. Concatenate hands all three to ByteUtil.bxfu in first, second, third order.
/// </summary>
internal sealed class CipherParameters : ScopedOptionsBase
{
    internal readonly byte[] FirstPart;
    internal readonly byte[] SecondPart;
    internal readonly byte[] ThirdPart;

    public CipherParameters(BlockInfo2 info, byte[] firstPart, byte[] secondPart, byte[] thirdPart)
      : base(true, info)
    {
        this.FirstPart = ByteUtil.bxfv(firstPart);
        this.SecondPart = ByteUtil.bxfv(secondPart);
        this.ThirdPart = ByteUtil.bxfv(thirdPart);
    }

    public byte[] Concatenate()
    {
        return ByteUtil.bxfu(new byte[][] {this.FirstPart, this.SecondPart, this.ThirdPart});
    }

    public byte[] CopyFirstPart()
    {
        return ByteUtil.bxfv(this.FirstPart);
    }

    public byte[] CopySecondPart()
    {
        return ByteUtil.bxfv(this.SecondPart);
    }

    public byte[] CopyThirdPart()
    {
        return ByteUtil.bxfv(this.ThirdPart);
    }
}
