/// <summary>
/// Builds a CellFormat whose cache key is null, on each call.
/// </summary>
internal sealed class EmptyHandleFactory
{
	public CellFormat CreateEmpty()
	{
		return new CellFormat((CacheKey)null);
	}
}
