/// <summary>
/// Holds a fixed unsigned code and its label, both set once at construction and read through
/// accessors.
/// </summary>
internal sealed class NameEntry
{
	private readonly uint code;
	private readonly string label;

	public NameEntry(uint code, string label)
	{
		this.code = code;
		this.label = label;
	}

	public uint Code()
	{
		return this.code;
	}

	public string Label()
	{
		return this.label;
	}
}
