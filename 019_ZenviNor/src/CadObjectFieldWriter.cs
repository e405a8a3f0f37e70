/// <summary>
/// Handles an index-pair key by copying its column to the context's X origin and its row to the Y
/// origin.
/// </summary>
internal sealed class CadObjectFieldWriter : ForwardingHandler
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        var pair = (IndexPair2)key;
        context.SetOriginX(pair.GetColumn());
        context.SetOriginY(pair.GetRow());
    }
}
