/// <summary>
/// Contract that sizes by int address and encodes or decodes byte ranges keyed by a long address
/// and a byte.
/// </summary>
internal interface IPacketCodec
{
    int GetSize(int addr);

    byte[] Encode(long addr, byte a, byte[] data, int index, int count);

    byte[] Decode(long addr, byte a, byte[] data, int index, int count);
}
