/// <summary>
/// Creates a Meta box at the given position by reading eight consecutive 32-bit fields from the bit
/// stream in declaration order, with the fifth and seventh kept signed. It formats itself as the
/// box type, a decoded string and the box size.
/// </summary>
internal sealed class MetaBoxHeader : Box
{
	public uint ValueOne;

	public uint ValueTwo;

	public uint ValueThree;

	public uint ValueFour;

	public int ValueFive;

	public uint ValueSix;

	public int ValueSeven;

	public uint ValueEight;

	public MetaBoxHeader(BitStreamReader stream, ulong pos)
		: base(BoxType.Meta, pos)
	{
		ValueOne = (uint)stream.ReadBits(32);
		ValueTwo = (uint)stream.ReadBits(32);
		ValueThree = (uint)stream.ReadBits(32);
		ValueFour = (uint)stream.ReadBits(32);
		ValueFive = stream.ReadBits(32);
		ValueSix = (uint)stream.ReadBits(32);
		ValueSeven = stream.ReadBits(32);
		ValueEight = (uint)stream.ReadBits(32);
	}

	public string ToDisplayString()
	{
		return $"{BoxType}{StringDecoder.DecodeString(312671569)}{BoxSize}";
	}
}
