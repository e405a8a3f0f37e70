/// <summary>
/// Fixed tag texts and lengths.
/// </summary>
[ConstantsMarker]
internal sealed class TagConstants
{
	/// <summary>
	/// The private constructor prevents instances; every member is static.
	/// </summary>
	private TagConstants()
	{
	}

	public static readonly string HeaderTag = StringTable.GetString(1625565656);

	/// <summary>
	/// Looked up with the same key as HeaderTag, so both hold the same text.
	/// </summary>
	public static readonly string FooterTag = StringTable.GetString(1625565656);

	public static readonly string TrailerTag = StringTable.GetString(1625565652);

	public static readonly int AlphabetSize = 26;

	public static readonly int PrefixLength = 11;
}
