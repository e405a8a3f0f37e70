/// <summary>
/// Creates one RasterOperation2 bound to itself and returns it from GetTarget.
/// </summary>
internal sealed class AdapterHost : PointChainBase
{
	private readonly RecordHandlerBase2 target;

	public AdapterHost()
	{
		target = new RasterOperation2(this);
	}

	public override RecordHandlerBase2 GetTarget()
	{
		return target;
	}
}
