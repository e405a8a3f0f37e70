/// <summary>
/// Empty class with no state and only a parameterless constructor.
/// </summary>
internal sealed class PlaceholderSlot {
    public PlaceholderSlot() {
    }
}
