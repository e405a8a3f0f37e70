/// <summary>
/// Casts the record to ObjectHandle4 and passes its id and target to the object table's bobv; any
/// other record type makes the cast throw.
/// </summary>
internal sealed class TranslateProcessor : SealedPipelineStage
{

    internal override void Apply(FileCacheKey record, DeviceContext context)
    {
        ObjectHandle4 handle=(ObjectHandle4)record;
        context.GetObjectTable().bobv(handle.GetId(), handle.GetTarget());
    }
}
