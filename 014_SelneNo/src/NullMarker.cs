/// <summary>
/// Marker type.
/// </summary>
[Label]
internal sealed class NullMarker
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NullMarker"/> class.
    /// </summary>
    public NullMarker()
    {
    }
}
