/// <summary>
/// Accessor pair for a metadata Cache: one overload gets it and the other sets it.
/// </summary>
internal interface IMetadataHolder
{
    Cache Metadata();

    void Metadata(Cache cache);
}
