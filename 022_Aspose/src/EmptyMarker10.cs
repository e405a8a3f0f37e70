/// <summary>
/// The sealed class 'EmptyMarker10'.
/// </summary>
internal sealed class EmptyMarker10
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmptyMarker10"/> class.
    /// </summary>
    public EmptyMarker10()
    {
    }
}
