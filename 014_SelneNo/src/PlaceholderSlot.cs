/// <summary>
/// Empty sealed class with no fields or methods.
/// </summary>
internal sealed class PlaceholderSlot {
}
