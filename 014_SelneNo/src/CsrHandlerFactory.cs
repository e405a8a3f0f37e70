/// <summary>
/// Supplies this handler's transformer as a new AttributeRecord per call, never a shared instance.
/// </summary>
[Tag]
internal sealed class CsrHandlerFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new AttributeRecord();
    }
}
