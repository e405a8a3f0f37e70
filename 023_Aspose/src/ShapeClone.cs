/// <summary>
/// Wraps a context by passing it to the base constructor and adds nothing.
/// </summary>
internal sealed class ShapeClone : ContextBase
{
    internal ShapeClone(ContextBase context) : base(context)
	{
	}
}
