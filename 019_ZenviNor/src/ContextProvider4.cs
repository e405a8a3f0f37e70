/// <summary>
/// Creates one RasterOperation2 bound to this writer at construction and returns that same instance
/// from every GetTarget call.
/// </summary>
internal sealed class ContextProvider4 : DrawCommandWriter
{
	private readonly RecordHandlerBase2 target;
	public ContextProvider4()
	{
		target = new RasterOperation2(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override RecordHandlerBase2 GetTarget()
	{
		return target;
	}
}
