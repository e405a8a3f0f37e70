/// <summary>
/// Empty class holding no state beyond its parameterless constructor.
/// </summary>
internal sealed class ReservedPlaceholder3 {
    public ReservedPlaceholder3() {
    }
}
