/// <summary>
/// Holds two mutable strings set by the constructor and read or replaced through First and Second.
/// Nulls are stored as given.
/// </summary>
internal sealed class TextPair
{
	internal string FirstValue;

	internal string SecondValue;

	internal TextPair(string name, string datamember)
	{
		FirstValue = name;
		SecondValue = datamember;
	}

	public string First()
	{
            TextPair inst = this;
		return inst.FirstValue;
	}

	public void First(string value)
	{
		FirstValue = value;
	}

	public string Second()
	{
            TextPair inst = this;
		return inst.SecondValue;
	}

	public void Second(string value)
	{
		SecondValue = value;
	}
}
