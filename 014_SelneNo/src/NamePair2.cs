/// <summary>
/// Pairs a key string with a value string, both fixed by the constructor.
/// </summary>
internal sealed class NamePair2
{
	internal readonly string Key;

	internal readonly string Value;

	internal NamePair2(string key, string value)
	{
		Key = key;
		Value = value;
	}
}
