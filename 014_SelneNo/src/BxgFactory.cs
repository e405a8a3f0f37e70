/// <summary>
/// Hands out a new DwgEllipse on every GetTransformer call.
/// </summary>
[Tag]
internal sealed class BxgFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new DwgEllipse();
    }
}
