/// <summary>
/// Creates one RasterOperation2 bound to itself and returns it from GetTarget.
/// </summary>
internal sealed class StoreHost : RoundedRectangleRenderer
{
	private readonly RecordHandlerBase2 target;

	public StoreHost()
	{
		target = new RasterOperation2(this);
	}

	public override RecordHandlerBase2 GetTarget()
	{
		return target;
	}
}
