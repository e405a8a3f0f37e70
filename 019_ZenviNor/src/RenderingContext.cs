/// <summary>
/// Creates one DefaultComponentHandler bound to itself at construction and returns that same
/// instance from GetInner.
/// </summary>
internal sealed class RenderingContext : SizedRecordWriter
{
	private readonly ShapeRenderer9 renderer;

	public RenderingContext()
	{
		renderer = new DefaultComponentHandler(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ShapeRenderer9 GetInner()
	{
		return this.renderer;
	}
}
