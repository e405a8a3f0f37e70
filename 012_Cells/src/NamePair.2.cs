/// <summary>
/// Mutable key and value strings, stored as given without checks.
/// </summary>
internal sealed class NamePair
{
	internal string Key;

	internal string Value;

	internal NamePair(string key, string value)
	{
		this.Key = key;
		this.Value = value;
	}
}
