/// <summary>
/// Packs arrays of two or three ushort channels into a uint output for a count and an index array.
/// It also converts single ushort or uint values through overloads of Pack, Unpack, Combine and
/// Encode that differ only by parameter and return types.
/// </summary>
internal interface IPixelPacker
{
    void Pack(int count, int[] indexes, ushort[] red, ushort[] green, ushort[] blue, uint[] output);

    void Pack(int count, int[] indexes, ushort[] first, ushort[] second, uint[] output);

    ushort Pack(ushort high, ushort low);

    ushort Pack(ushort value);

    ushort Unpack(ushort value);

    ushort Unpack(ushort high, ushort low);

    uint Combine(ushort high, ushort low);

    ushort Pack(uint value);

    ushort Combine(ushort value);

    uint Encode(ushort value);
}
