/// <summary>
/// Passes the wrapped ContextBase to the base constructor and adds nothing else.
/// </summary>
internal sealed class FilterWrapper : ContextBase
{
	internal FilterWrapper(ContextBase d) : base(d) { }
}
