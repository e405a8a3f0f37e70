/// <summary>
/// Empty abstract base that only subclasses can instantiate.
/// </summary>
internal abstract class DocumentComponent
{
    protected DocumentComponent()
    {
    }
}
