/// <summary>
/// A class with no members.
/// </summary>
internal class ReservedMarker8
{
    ///  <summary>
    /// Initializes a new instance of the <see cref="ReservedMarker8" /> class.
    ///  </summary>
    public ReservedMarker8()
    {
    }
}
