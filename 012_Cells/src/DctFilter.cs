using System.IO;

/// <summary>
/// Stream filter whose FilterStream hands back the same MemoryStream unchanged. Its name comes from
/// the string pool.
/// </summary>
internal sealed class DctFilter : StreamFilter
{
	internal override MemoryStream FilterStream(MemoryStream s)
	{
		return s;
	}

	protected override FilterOutputStream CreateFilter(Stream s)
	{
		return null;
	}

	protected override string GetFilterName()
	{
		return StringPool.Lookup(-187831946);
	}
}
