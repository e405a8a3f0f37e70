/// <summary>
/// Builds a ContextBase-derived object from an existing ContextBase, adding nothing.
/// </summary>
internal sealed class CUqWrapper : ContextBase
{
	internal CUqWrapper(ContextBase source)
		: base(source)
	{
	}
}
