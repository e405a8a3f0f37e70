/// <summary>
/// Casts the key to CellKey and passes its row and owner to bobv on the context's object table.
/// </summary>
internal sealed class PositionMoveOperator : SealedPipelineStage
{
    internal override void Apply(FileCacheKey key, DeviceContext context)
    {
        CellKey cellKey = (CellKey)(object)key;
        context.GetObjectTable().bobv(cellKey.GetRow(), cellKey.GetOwner());
    }
}
