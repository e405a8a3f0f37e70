/// <summary>
/// Supplies a fresh ReportWriter each time a transformer is requested.
/// </summary>
[Tag]
internal sealed class ObjectFactory3 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new ReportWriter();
    }
}
