/// <summary>
/// Style info that exposes options and metadata, reads a long given a string key and a long
/// argument, and sets a long.
/// </summary>
internal interface IConfigurationStore : IStyleInfo
{
	IStringList2 GetOptions();
	IDataSeries GetMetadata();
	long ReadLong(string p0, long p1);
	void SetLong(long p0);
}
