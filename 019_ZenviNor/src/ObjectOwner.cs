/// <summary>
/// Creates a single RasterOperation2 bound to itself at construction and returns that same instance
/// each time as its target.
/// </summary>
internal sealed class ObjectOwner : PathSegmentHandlerBase
{
	private readonly RecordHandlerBase2 target;

	public ObjectOwner()
	{
		target = new RasterOperation2(this);
	}

	public override RecordHandlerBase2 GetTarget()
	{
		return target;
	}
}
