/// <summary>
/// Casts the value returned by the PacketReader2's pfy() to DataSource and keeps it for the
/// adapter.
/// </summary>
sealed class DataSourceAdapter : DataAdapterBase
{
	private readonly DataSource dataSource;

	public DataSourceAdapter(PacketReader2 inputDrawingParam)
	{
		dataSource = (DataSource)(object)inputDrawingParam.pfy();
	}
}
