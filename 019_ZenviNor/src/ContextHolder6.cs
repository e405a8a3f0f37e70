/// <summary>
/// Builds one RasterOperation2 bound to itself and returns that same instance from GetTarget.
/// </summary>
internal sealed class ContextHolder6 : PointArrayRenderer
{
	private readonly RecordHandlerBase2 handler;

	public ContextHolder6()
	{
		handler = new RasterOperation2(this);
	}

	public override RecordHandlerBase2 GetTarget()
	{
		return handler;
	}
}
