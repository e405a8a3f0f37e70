/// <summary>
/// Path item that reports the type name it was given at construction.
/// </summary>
internal sealed class TextBodyProvider : PathItem
{
	private readonly string typeName;

	public TextBodyProvider(SubstringView source, string name) : base(source)
	{
		typeName = name;
	}

	public override string TypeName()
	{
		return typeName;
	}
}
