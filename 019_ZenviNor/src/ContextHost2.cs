/// <summary>
/// Builds one DefaultComponentHandler over itself and returns that same instance from GetInner.
/// </summary>
internal sealed class ContextHost2 : PointWriterBase
{
	private readonly ShapeRenderer9 _inner;

	public ContextHost2()
	{
		_inner = new DefaultComponentHandler(this);
	}

	public override ShapeRenderer9 GetInner()
	{
		return _inner;
	}
}
