/// <summary>
/// Holds no state; it has only a public parameterless constructor.
/// </summary>
internal sealed class EmptyState2 {
	public EmptyState2() {}
}
