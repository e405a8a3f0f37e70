/// <summary>
/// Builds event arguments whose code marks what they carry: 3 for a name alone, 4 adding an index,
/// 5 adding an index and a source entry, 6 for text, and 7 adding a source with begin and end
/// positions. Each factory sets only the fields its kind carries; the parameterless constructor
/// calls the base's parameterless one.
/// </summary>
internal sealed class ObjectValue : ProcessEventArgs
{
	internal ObjectValue()
	{
	}

	private ObjectValue(string name, ErrorCode code)
		: base(name, code)
	{
	}

	internal static ObjectValue FromIntegerValue(string name, int index)
	{
		ObjectValue value = new ObjectValue(name, (ErrorCode)4);
		value.SetIndex(index);
		return value;
	}

	internal static ObjectValue FromReference(string name, ZipEntry source, int index)
	{
		ObjectValue value = new ObjectValue(name, (ErrorCode)5);
		value.SetIndex(index);
		value.SetSource(source);
		return value;
	}

	internal static ObjectValue FromName(string name)
	{
		return new ObjectValue(name, (ErrorCode)3);
	}

	internal static ObjectValue FromLongRange(string name, ZipEntry source, long begin, long end)
	{
		ObjectValue value = new ObjectValue(name, (ErrorCode)7);
		value.SetSource(source);
		value.SetBeginPosition(begin);
		value.SetEndPosition(end);
		return value;
	}

	internal static ObjectValue FromText(string name)
	{
		return new ObjectValue(name, (ErrorCode)6);
	}
}
