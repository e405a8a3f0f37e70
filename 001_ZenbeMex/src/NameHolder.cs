/// <summary>
/// Holds a mutable name, which stays null until the setter runs.
/// </summary>
internal sealed class NameHolder : OverlayLayer {
    private string name;

    /// <summary>
    /// Initializes a new instance of the NameHolder class.
    /// </summary>
    public NameHolder() {
    }

    internal string Name() {
        return this.name;
    }

    internal void Name(string value) {
        name = value;
    }
}
