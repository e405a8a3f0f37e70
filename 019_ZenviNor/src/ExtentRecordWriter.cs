/// <summary>
/// Casts the key to CadObjectRecord, which throws InvalidCastException for any other type. It then
/// registers the record's handle with its owner in the context's object table.
/// </summary>
internal sealed class ExtentRecordWriter : SealedPipelineStage
{
    internal override void Apply(FileCacheKey key, DeviceContext context)
    {
        CadObjectRecord record = (CadObjectRecord)key;
        context.GetObjectTable().Register(record.GetHandle(), record.GetOwner());
    }
}
