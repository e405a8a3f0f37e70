/// <summary>
/// Stores two byte arrays by reference and writes them in order, followed by a single byte holding
/// the second array's length, of which only the low eight bits are kept; a length of 300 is written
/// as 44.
/// </summary>
internal sealed class KeyBlock
{
    //----------------------------------------------------------------------

    /// <internal/>
    internal KeyBlock(byte[] headerContainers, byte[] nameEtcContainer)
    {
        this.headerContainers = headerContainers;
        this.nameEtcContainer = nameEtcContainer;
    }

    /// <internal/>
    internal void WriteTo(BinaryWriter2 writer)
    {
        writer.Write(this.headerContainers);
        writer.Write(this.nameEtcContainer);
        writer.Write((byte)(this.nameEtcContainer.Length));
    }

    /// <internal/>
    private readonly byte[] headerContainers;
    /// <internal/>
    private readonly byte[] nameEtcContainer;
}
