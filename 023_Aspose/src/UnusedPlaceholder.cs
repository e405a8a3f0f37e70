/// <summary>
/// Sealed class with no state and only an empty public constructor.
/// </summary>
internal sealed class UnusedPlaceholder {

	public UnusedPlaceholder() {
	}
}
