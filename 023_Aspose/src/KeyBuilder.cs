/// <summary>
/// Joins GlobalState.Version, a numbered resource string and GlobalState.Source into one string.
/// </summary>
internal sealed class KeyBuilder {
    public KeyBuilder() {
    }
    public static string Build() {
        return GlobalState.Version + ResourceStrings.GetString(-1405633765) + GlobalState.Source;
    }
}
