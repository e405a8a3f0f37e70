/// <summary>
/// Matches purely by length: a name or key matches when its text has exactly dataLength characters,
/// GetName returns that many question marks, and the compare methods return dataLength minus the
/// text length, so 5 against "abc" gives 2.
/// </summary>
internal sealed class FixedWidthText : INamedReference, IExists
{
	private readonly int dataLength;

	public FixedWidthText(int dataLength)
	{
		this.dataLength = dataLength;
	}

	/// <summary>
	/// The argument is ignored, and only the length carries over.
	/// </summary>
	public INamedReference WithName(string value)
	{
		FixedWidthText value2 = new FixedWidthText(this.dataLength);
		return value2;
	}

	public INamedReference WithKey(SortKey value)
	{
		FixedWidthText value2 = new FixedWidthText(this.dataLength);
		return value2;
	}

	public bool Exists(string value)
	{
		bool valueBollean = value.Length == this.dataLength;
		return valueBollean;
	}

	public bool IsResolved()
	{
		bool valueBollean = true;
		return valueBollean;
	}

	public string GetName()
	{
		string value = new string('?', this.dataLength);
		return value;
	}

	public bool HasKey(SortKey value)
	{
		bool valueBollean = value.Text().Length == this.dataLength;
		return valueBollean;
	}

	public int CompareName(string value)
	{
		int value2 = this.dataLength - value.Length;
		return value2;
	}

	public int GetKeyIndex(SortKey value)
	{
		int value2 = this.dataLength - value.Text().Length;
		return value2;
	}
}
