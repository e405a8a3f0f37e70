/// <summary>
/// Reads consecutive known keys from a JsonReader into two string values, stopping at the first
/// other key or when ReadString returns null.
/// </summary>
internal sealed class KeyValueReader
{
	private string firstValue;

	private string secondValue;

	public KeyValueReader()
	{
	}

	internal static KeyValueReader ReadPair(JsonReader reader)
	{
		KeyValueReader result = new KeyValueReader();
		for (string key = reader.ReadString(); key != null; key = reader.ReadString())
		{
			if (key == StringTable2.Lookup(-2076914704))
			{
				result.SetFirstValue(reader.ReadStringField());
			}
			else if (key == StringTable2.Lookup(-2076744260))
			{
				result.SetSecondValue(reader.ReadStringField());
			}
			else
			{
				// Rewinds so the caller can still read the unrecognised key; a key that appears
				// twice keeps its last value.
				reader.Rewind();
				return result;
			}
		}
		return result;
	}

	internal string FirstValue()
	{
		return firstValue;
	}

	private void SetFirstValue(string value)
	{
		firstValue = value;
	}

	internal string SecondValue()
	{
		return secondValue;
	}

	private void SetSecondValue(string value)
	{
		secondValue = value;
	}
}
