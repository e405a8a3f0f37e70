/// <summary>
/// Record whose only setup is fixing its type code to 252.
/// </summary>
internal sealed class DefaultCacheSettings : RecordBase3
{
	internal DefaultCacheSettings()
	{
		this.typeCode = 252;
	}
}
