/// <summary>
/// Returns a newly created SpatialDimension each time GetTransformer is called.
/// </summary>
[TagAttribute]
internal sealed class CreateHandlerFirst : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new SpatialDimension();
    }
}
