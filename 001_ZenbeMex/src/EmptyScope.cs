/// <summary>
/// A ScopeBase subtype that adds nothing beyond a public parameterless constructor.
/// </summary>
internal sealed class EmptyScope : ScopeBase {
    public EmptyScope() {
    }
}
