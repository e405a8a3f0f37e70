/// <summary>
/// Creates one RasterOperation2 bound to itself and returns it as its fixed target.
/// </summary>
internal sealed class NodeProvider : ElementHandlerBase
{
	private readonly RecordHandlerBase2 target;

	public NodeProvider()
	{
		target = new RasterOperation2(this);
	}

	public override RecordHandlerBase2 GetTarget()
	{
		return target;
	}
}
