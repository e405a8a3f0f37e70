/// <summary>
/// Exposes the ChunkInfo that backs a data source.
/// </summary>
internal interface IDataSourceHolder
{
	ChunkInfo GetSource();
}
