/// <summary>
/// IdTableBase subtype with no fields and only a parameterless constructor.
/// </summary>
internal sealed class PlaceholderDrawable : IdTableBase {
    public PlaceholderDrawable() {
    }
}
