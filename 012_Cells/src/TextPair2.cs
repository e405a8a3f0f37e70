/// <summary>
/// Holds a key string and a value string; CopyFrom overwrites both from another instance and can be
/// overridden.
/// </summary>
internal class TextPair2
{
	protected string Key;

	protected string Value;

	internal TextPair2(string key, string value)
	{
		Key = key;
		Value = value;
	}

	internal string GetKey()
	{
		return Key;
	}

	internal string GetValue()
	{
		return Value;
	}

	internal virtual void CopyFrom(TextPair2 other)
	{
		Key = other.Key;
		Value = other.Value;
	}
}
