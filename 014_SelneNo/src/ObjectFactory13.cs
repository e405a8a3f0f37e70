/// <summary>
/// Transformer source that hands out a new SeqEndRecord on each call.
/// </summary>
[TagAttribute]
internal sealed class ObjectFactory13 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new SeqEndRecord();
    }
}
