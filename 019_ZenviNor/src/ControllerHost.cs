/// <summary>
/// A StrokePathRenderer whose GetTarget always returns the one RasterOperation2 built around this
/// host.
/// </summary>
internal sealed class ControllerHost : StrokePathRenderer
{
	private readonly RecordHandlerBase2 target;

	public ControllerHost()
	{
		target = new RasterOperation2(this);
	}

	public override RecordHandlerBase2 GetTarget()
	{
		return target;
	}
}
