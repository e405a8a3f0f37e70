/// <summary>
/// Holds static values: three strings fetched from a resource table by numeric id, and two integer
/// constants. The private constructor blocks instances.
/// </summary>
[Marker]
internal sealed class ConfigValues
{
	public static readonly string EncodedTextA = ResourceStrings.GetString(-1405729291);

	public static readonly string EncodedTextB = ResourceStrings.GetString(-1405729513);

	public static readonly string EncodedTextC = ResourceStrings.GetString(-1405729513);

	public static readonly int BitmapDataOffset = 22;

	public static readonly int ChannelCount = 3;

	private ConfigValues()
	{
	}
}
