/// <summary>
/// Empty type with no state or behaviour.
/// </summary>
internal sealed class ReservedPlaceholder2 {
    public ReservedPlaceholder2()
    {
    }
}
