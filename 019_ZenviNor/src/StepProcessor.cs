/// <summary>
/// Path resolver that always reports itself resolved and whose Resolve does nothing.
/// </summary>
internal sealed class StepProcessor : IPathResolver
{
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsResolved()
	{
		return true;
	}

	public void Resolve(IToolCursor cursor, ref TextScanner scanner, ref ShapeGroup group)
	{
	}
}
