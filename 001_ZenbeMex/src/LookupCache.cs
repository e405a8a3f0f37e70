/// <summary>
/// Static lookups by id that all go through one index, created once at type initialization from
/// PoolFactory.GetInstance().
/// </summary>
internal sealed class LookupCache
{
	private LookupCache()
	{
	}

	private static readonly IIndexLookup index = PoolFactory.GetInstance().CreateIndexLookup();

	public static LevelKey GetNameEntry(int id)
	{
		return index.GetCell(id);
	}

	public static SessionConfig GetTypeEntry(int id)
	{
		return index.GetTable(id);
	}

	public static System.Guid GetGuid(int id)
	{
		return index.GetId(id);
	}
}
