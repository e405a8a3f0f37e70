/// <summary>
/// A RecordBase3 whose constructor sets Capacity to 250.
/// </summary>
internal sealed class CacheSettings : RecordBase3
{
    internal CacheSettings()
    {
        Capacity = 250;
    }
}
