/// <summary>
/// Empty type with only a constructor.
/// </summary>
internal sealed class PlaceholderOwner {
    public PlaceholderOwner() {
    }
}
