/// <summary>
/// Built from another context through the base constructor, carrying one settable ContextData
/// value.
/// </summary>
internal sealed class WrappedContext : ContextBase
{
	private ContextData context;
	internal WrappedContext(ContextBase source) : base(source)
	{
	}
	internal ContextData GetContext()
	{
		return context;
	}
	internal void SetContext(ContextData value)
	{
		context = value;
	}
}
