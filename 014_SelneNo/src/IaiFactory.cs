[Tag]
internal sealed class IaiFactory : IHasTransformer
{
    /// <summary>
    /// Creates the transformer.
    /// </summary>
    /// <returns></returns>
    public StyledElement GetTransformer()
    {
        // Returns a new instance on every call, so no instance is shared.
        return new HelixCurveData();
    }
}
