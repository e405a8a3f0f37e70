/// <summary>
/// A key wrapping a string with value equality: two keys are equal when their strings are equal
/// under ordinal comparison, and the hash follows the string.
/// </summary>
internal sealed class StringKey : GlyphBase
{
	private string value;

	private static readonly StringKey defaultKey;

	public StringKey(string name)
	{
		value = name;
	}

	static StringKey()
	{
		// The shared default instance is built once from a decoded string, when the type is first
		// used.
		defaultKey = new StringKey(StringDecoder.DecodeString(312640842));
	}

	public string GetValue()
	{
		return value;
	}

	public void SetValue(string value)
	{
		this.value = value;
	}

	public static StringKey GetDefault()
	{
		return defaultKey;
	}

	public override string ToString()
	{
		return value;
	}

	public override bool Equals(object obj)
	{
		if (obj is StringKey other && value == other.value)
		{
			return true;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	/// <summary>
	/// Clone returns this same instance, so calling SetValue on the copy also changes the original.
	/// </summary>
	public override StringKey Clone()
	{
		return this;
	}
}
