/// <summary>
/// Casts the key to ResourceKey and passes its primary id and options to the context's object
/// table.
/// </summary>
internal sealed class PositionSerializer : SealedPipelineStage
{
    internal override void Apply(FileCacheKey key, DeviceContext context)
    {
        var resourceKey = (ResourceKey)key;
        context.GetObjectTable().bobv(resourceKey.GetPrimaryId(), resourceKey.GetOptions());
    }
}
