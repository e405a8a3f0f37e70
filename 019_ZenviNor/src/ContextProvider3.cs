/// <summary>
/// Provides the record handler used for raster operations.
/// </summary>
internal sealed class ContextProvider3 : PolygonSerializer
{
	private readonly RecordHandlerBase2 _decoder;

	public ContextProvider3()
	{
		_decoder = new RasterOperation2(this);
	}

	/// <summary>
	/// Record decoder
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override RecordHandlerBase2 GetTarget()
	{
		return _decoder;
	}
}
