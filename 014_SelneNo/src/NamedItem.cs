/// <summary>
/// Wraps a value node and stores its string value as a name only when IsFlagNode holds; otherwise
/// the name stays null and HasName returns false.
/// </summary>
internal sealed class NamedItem : ValueNodeBase
{
	private readonly string name;

	private NamedItem(ValueBase value) : base(value)
	{
		if (IsFlagNode())
		{
			name = GetStringValue();
		}
	}

	internal static NamedItem Create(ValueBase value)
	{
		return new NamedItem(value);
	}

	public string GetName() { return name; }

	public bool HasName() { return !string.IsNullOrEmpty(name); }
}
