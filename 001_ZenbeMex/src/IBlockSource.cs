/// <summary>
/// A source that exposes a byte block, its length and a descriptor reader.
/// </summary>
internal interface IBlockSource {
    byte[] GetBlock();
    IByteReader GetDescriptor();
    int GetBlockLength();
}
