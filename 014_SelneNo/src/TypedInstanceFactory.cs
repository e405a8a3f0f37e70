/// <summary>
/// Returns a new CadCoordinateEntity as the transformer on every GetTransformer call.
/// </summary>
[Tag]
internal sealed class TypedInstanceFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new CadCoordinateEntity();
    }
}
