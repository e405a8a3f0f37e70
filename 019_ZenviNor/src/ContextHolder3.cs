/// <summary>
/// Creates one DefaultComponentHandler bound to itself and returns it from GetInner.
/// </summary>
internal sealed class ContextHolder3 : PrimitiveWriter3
{
	private readonly ShapeRenderer9 inner;

	public ContextHolder3()
	{
		inner = new DefaultComponentHandler(this);
	}

	public override ShapeRenderer9 GetInner()
	{
		return inner;
	}
}
