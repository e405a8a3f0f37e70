/// <summary>
/// Static values set once at type initialisation: three strings from StringDecoder.DecodeString,
/// with keyB and keyC taken from the same argument, plus two integers.
/// </summary>
[TagAttribute]
internal sealed class StringConstants2
{
	public static readonly string keyA = StringDecoder.DecodeString(312607308);
	public static readonly string keyB = StringDecoder.DecodeString(312607342);

	public static readonly string keyC = StringDecoder.DecodeString(312607342);

	public static readonly int LevelCount = 26;

	public static readonly int LevelOffset = 11;
}
