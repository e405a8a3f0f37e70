/// <summary>
/// Empty abstract base with only a protected constructor; subclasses supply all behavior.
/// </summary>
internal abstract class ElementMarker
{
    protected ElementMarker()
        : base()
    {
    }
}
