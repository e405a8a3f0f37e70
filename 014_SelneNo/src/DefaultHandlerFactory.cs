/// <summary>
/// Supplies a new LeaderStyleObject as the transformer on each call.
/// </summary>
[TagAttribute]
internal sealed class DefaultHandlerFactory : IHasTransformer
{
    /// <inheritdoc />
    public StyledElement GetTransformer()
    {
        return new LeaderStyleObject();
    }
}
