/// <summary>
/// GetTransformer builds and returns a new PlaneSurfaceEntity on every call.
/// </summary>
[TagAttribute]
internal sealed class DefaultFactory6 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new PlaneSurfaceEntity();
    }
}
