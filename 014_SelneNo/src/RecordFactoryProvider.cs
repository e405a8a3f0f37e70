/// <summary>
/// Supplies a new TableObject as the transformer on each call.
/// </summary>
[Tag]
internal sealed class RecordFactoryProvider : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new TableObject();
    }
}
