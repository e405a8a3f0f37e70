/// <summary>
/// Wraps the scope and the container, cast to StyleResolver, in a SelectionBinder.
/// </summary>
internal sealed class ResourceFactory
{
	public IStringList2 CreateResource(StyleScope scope, IContainer2 container)
	{
		return new SelectionBinder(scope, (StyleResolver)container);
	}
}
