internal sealed partial class SourceWrapper2 : TypedWrapper
{
	/// <summary>
	/// Both fields are readonly, so they can be assigned only while an instance is being
	/// constructed.
	/// </summary>
	private readonly WeightedOwner valueSource;

	private readonly ContainerNode parentSource;

	/// <summary>
	/// The only way to create an instance; it wraps the given coded value.
	/// </summary>
	internal static SourceWrapper2 CreateFromSource(CodedValue source)
	{
		return new SourceWrapper2(source);
	}

	public WeightedOwner GetValueSource()
	{
		return valueSource;
	}

	public ContainerNode GetParentSource()
	{
		return parentSource;
	}

	public bool HasValueSource()
	{
		return valueSource == null;
	}
}
