/*
 * Builds one string from key/value pairs, putting one StringTable separator between pairs and
 * another between each key and its value.
 */
using System.Text;

internal sealed class KeyValueBuilder
{
	private readonly StringBuilder builder = new StringBuilder();

	internal void AddPair(string key, string value)
	{
		if (builder.Length > 0)
			builder.Append(StringTable.cgza(1247207946));

		builder.Append(key);
		builder.Append(StringTable.cgza(1247207937));
		builder.Append(value);
	}

	internal void AddPairIfDifferent(string key, string value, string defaultValue)
	{
		// The string != comparison is ordinal, so a null value still differs from a non-null
		// default and gets appended.
		if (value != defaultValue)
			AddPair(key, value);
	}

	public override string ToString()
	{
		return builder.ToString();
	}

	internal bool IsEmpty()
	{
		return builder.Length == 0;
	}
}
