/// <summary>
/// Holds one BrushDescriptor given at construction and returns it from GetInner.
/// </summary>
internal sealed class ValueHolder7 : IValueHolder
{
	private BrushDescriptor brush;

	public BrushDescriptor GetInner()
	{
		return brush;
	}

	public ValueHolder7(BrushDescriptor brush)
	{
		this.brush = brush;
	}
}
