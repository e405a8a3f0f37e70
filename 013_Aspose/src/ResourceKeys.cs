/// <summary>
/// Static holder of string keys read from the table plus two integer constants; it cannot be
/// instantiated.
/// </summary>
[MarkerAttribute3]
internal sealed class ResourceKeys
{
	public static readonly string PrimaryKey = StringTable.d(2013296855);

	public static readonly string SecondaryKey = StringTable.d(2013296841);

	/// <summary>
	/// Same table entry as SecondaryKey.
	/// </summary>
	public static readonly string TertiaryKey = StringTable.d(2013296841);

	public static readonly int SliceLength = 22;

	public static readonly int ChannelCount = 3;

	private ResourceKeys()
	{
	}
}
