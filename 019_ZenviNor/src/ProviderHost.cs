/// <summary>
/// Creates one RasterOperation2 bound to this host at construction and returns that same instance
/// as its target.
/// </summary>
internal sealed class ProviderHost : GroupedRecordWriter
{
	private readonly RecordHandlerBase2 target;

	public ProviderHost()
	{
		target = new RasterOperation2(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override RecordHandlerBase2 GetTarget()
	{
		return target;
	}
}
