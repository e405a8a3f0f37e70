/// <summary>
/// Empty class with only a public parameterless constructor and no state.
/// </summary>
internal sealed class EmptyOptions2 {
    public EmptyOptions2() {
    }
}
