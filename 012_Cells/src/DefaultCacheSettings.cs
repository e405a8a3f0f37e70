/// <summary>
/// Record whose only setup is fixing its cagp code to 252.
/// </summary>
internal sealed class DefaultCacheSettings : RecordBase3
{
	internal DefaultCacheSettings()
	{
		this.cagp = 252;
	}
}
