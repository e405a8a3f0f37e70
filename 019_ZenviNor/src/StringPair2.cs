/// <summary>
/// Holds a Key and Value string, both fixed at construction.
/// </summary>
internal sealed class StringPair2
{
	internal readonly string Key;

	internal readonly string Value;

	internal StringPair2(string key, string value)
	{
		Key = key;
		Value = value;
	}
}
