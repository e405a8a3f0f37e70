/// <summary>
/// Holds fixed keys and sizes, set once from decoded strings when the type is initialized.
/// SecondKey and ThirdKey decode the same id, so their values are equal.
/// </summary>
[TagAttribute]
internal sealed class LoaderConstants
{
	public static readonly string FirstKey = StringDecoder.DecodeString(312607308);

	public static readonly string SecondKey = StringDecoder.DecodeString(312607342);

	public static readonly string ThirdKey = StringDecoder.DecodeString(312607342);

	public static readonly int FirstSize = 26;

	public static readonly int SecondSize = 11;
}
