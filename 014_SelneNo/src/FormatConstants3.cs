/// <summary>
/// Holds three decoded strings, set once when the type initializes, and two fixed lengths.
/// </summary>
[TagAttribute]
internal sealed class FormatConstants3
{
	public static readonly string TextValueOne = StringDecoder.DecodeString(312607308);
	public static readonly string TextValueTwo = StringDecoder.DecodeString(312607342);
	/// <summary>
	/// Decodes the same id as TextValueTwo, so both fields hold equal strings.
	/// </summary>
	public static readonly string TextValueThree = StringDecoder.DecodeString(312607342);
	public static readonly int BlockLength = 26;
	public static readonly int ChunkLength = 11;
}
