/// <summary>
/// Holds two multiprecision numbers as an ordered pair, either read in sequence from a ByteReader
/// or built from two BigNumbers. WriteParts writes them back in the same first-then-second order.
/// Any exception from the base encoding is caught, and null is returned instead.
/// </summary>
internal sealed class PgpCompositeData : BlockBase, ICaptioned
{
    private readonly MpiPacket firstPart;
    private readonly MpiPacket secondPart;

    public PgpCompositeData(ByteReader reader)
    {
      // The read order defines which value is first and must match the order used in WriteParts.
      this.firstPart = new MpiPacket(reader);
      this.secondPart = new MpiPacket(reader);
    }

    public PgpCompositeData(BigNumber first, BigNumber second)
    {
      this.firstPart = new MpiPacket(first);
      this.secondPart = new MpiPacket(second);
    }

    public BigNumber GetSecondPart()
    {
      return this.secondPart.GetValue();
    }

    public BigNumber GetFirstPart()
    {
      return this.firstPart.GetValue();
    }

    public string GetCaption()
    {
      return "PGP";
    }

    public override byte[] GetEncodedBytes()
    {
      try
      {
        return base.GetEncodedBytes();
      }
      catch (System.Exception)
      {
        return null;
      }
    }

    public override void WriteParts(ByteWriter writer)
    {
      BlockBase[] parts = new BlockBase[2];
      parts[0] = this.firstPart;
      parts[1] = this.secondPart;
      writer.WriteBlocks(parts);
    }
}
