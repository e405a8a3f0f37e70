/// <summary>
/// Casts the key to ValueKey and passes its code and owner to bobv on the context's object table.
/// </summary>
internal sealed class OffsetMoveOperator : SealedPipelineStage
{
    internal override void Apply(FileCacheKey key, DeviceContext context)
    {
        ValueKey valueKey = (ValueKey)(object)key;
        context.GetObjectTable().bobv(valueKey.GetCode(), valueKey.GetOwner());
    }
}
