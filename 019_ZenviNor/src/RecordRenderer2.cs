/// <summary>
/// Casts the key to CacheKey and passes its id and profile to bobv on the context's object table.
/// </summary>
internal sealed class RecordRenderer2 : SealedPipelineStage
{
    internal override void Apply(FileCacheKey key, DeviceContext context)
    {
        CacheKey cacheKey = (CacheKey)(object)key;
        context.GetObjectTable().bobv(cacheKey.GetId(), cacheKey.GetProfile());
    }
}
