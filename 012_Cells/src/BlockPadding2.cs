/// <summary>
/// Pads a block by writing a 0x80 marker at the offset and zeros to the end. ReadBytes strips it by
/// scanning back past trailing zeros to that marker and throws CryptoException2 when it isn't
/// there. Both return the pad length, marker included.
/// </summary>
internal sealed class BlockPadding2: IStringWriter
{
    public void Write(RandomSource3 random) { }
    [System.Runtime.CompilerServices.SpecialName]
    public string ReadText() { return StringPool.Lookup( -188373746); }
    public int WriteBytes(byte[] input, int offset) { int count = input.Length - offset; input[offset] = (byte)128; offset++; for(; offset< input.Length; offset++) { input[offset] = 0; continue; } return count; }
    public int ReadBytes(byte[] input)
    {
    int position = input.Length - 1;
    for(; position > 0 && input[position]== 0; position--)
    {
    }
    if(input[position]!= 128) { throw new CryptoException2( StringPool.Lookup( -188373708)); }
    return input.Length - position;
    }
}
