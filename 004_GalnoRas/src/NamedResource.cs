/// <summary>
/// Wraps a source substring and reports the given bookmark name as its display name.
/// </summary>
internal sealed class NamedResource : NodeContextBase
{
	private readonly string name;

	public NamedResource(SubString source, string bookmarkName)
		: base(source)
	{
		name = bookmarkName;
	}

	public override string GetDisplayName()
	{
		return name;
	}
}
