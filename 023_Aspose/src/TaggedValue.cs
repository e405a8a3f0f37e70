/// <summary>
/// Pairs an immutable value with its CapEntryBase descriptor; neither can change after
/// construction.
/// </summary>
internal sealed class TaggedValue
{
	public TaggedValue(object d, CapEntryBase v)
	{
		this.value = d;
		this.descriptor = v;
	}

	public object GetValue()
	{
		return this.value;
	}

	public CapEntryBase GetDescriptor()
	{
		return this.descriptor;
	}

	private readonly object value;

	private readonly CapEntryBase descriptor;
}
