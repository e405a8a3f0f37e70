/// <summary>
/// Passes context and name to the base, then calls bgka with "IFC4x3".
/// </summary>
internal sealed class NamedEntity : ElementBase3
{
	public NamedEntity(ResourceContext context, string name)
		: base(context, name)
	{
		bgka("IFC4x3");
	}
}
