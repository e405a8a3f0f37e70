/// <summary>
/// Reads one value from a JsonReader as a run of up to three named properties, holding a string, an
/// int and a double. int.MinValue and NaN mark the numeric fields as unset. IsEmpty is therefore
/// true only while all three fields are unset, and a stored int.MinValue reads as unset. ReadFrom
/// stops at a null name, at an unrecognized name, or at a name whose field is already set; in the
/// last two cases it calls ResetToValueStart before returning.
/// </summary>
internal sealed class ParsedValue
{
	private string text;
	private int intValue = int.MinValue;
	private double doubleValue = double.NaN;
	public ParsedValue()
	{
	}
	internal static ParsedValue ReadFrom(JsonReader reader)
	{
		ParsedValue result = new ParsedValue();
		string name = reader.ReadString();
		while (name != null)
		{
			if (name == StringTable.cgza(1247169995))
			{
				result.SetText(reader.ReadStringProperty());
			}
			else if (name == StringTable.cgza(1247169991))
			{
				result.intValue = reader.ReadInt();
			}
			else if (name == StringTable.cgza(1247169969))
			{
				result.doubleValue = reader.ReadDouble();
			}
			else
			{
				reader.ResetToValueStart();
				return result;
			}
			name = reader.ReadString();
			// A repeated name ends this value instead of overwriting the field.
			if (result.HasValueFor(name))
			{
				reader.ResetToValueStart();
				return result;
			}
		}
		return result;
	}
	private bool HasValueFor(string name)
	{
		if (!(name == StringTable.cgza(1247169995)))
		{
			if (!(name == StringTable.cgza(1247169991)))
			{
				if (!(name == StringTable.cgza(1247169969)))
				{
					return false;
				}
				return !double.IsNaN(doubleValue);
			}
			return intValue != int.MinValue;
		}
		return GetText() != null;
	}
	internal bool IsEmpty()
	{
		if (GetText() == null && GetInt() == int.MinValue)
		{
			return double.IsNaN(doubleValue);
		}
		return false;
	}
	internal string GetText()
	{
		return text;
	}
	private void SetText(string value)
	{
		text = value;
	}
	internal int GetInt()
	{
		return intValue;
	}
	internal double GetDouble()
	{
		return doubleValue;
	}
}
internal sealed class XslRecordFactory : ElementList<ListEntry>
{
	internal XslRecordFactory()
		: base(22)
	{
	}
	protected override ISerializable2 CreateRecord(System.IO.BinaryReader reader)
	{
		return new ListEntry(reader);
	}
}
