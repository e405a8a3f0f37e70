/// <summary>
/// Represents a resettable element.
/// </summary>
internal sealed class MarkedElement : ElementNode2, IResettable
{
    /// <summary>
    /// Declares nothing beyond its base type and the IResettable interface.
    /// </summary>
    public MarkedElement()
    {
    }
}
