/// <summary>
/// Flood-fill operation whose single target, a RasterOperation2 bound to this instance, is created
/// in the constructor.
/// </summary>
internal sealed class DefaultHandlerContext : FloodFillOperationBase
{
	private readonly RecordHandlerBase2 handler;
	public DefaultHandlerContext()
	{
		handler = new RasterOperation2(this);
	}

	public override RecordHandlerBase2 GetTarget() => handler;
}
