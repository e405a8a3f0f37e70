/// <summary>
/// Stateless sealed class whose only member is an empty constructor.
/// </summary>
internal sealed class DefaultPlaceholder2 {
	public DefaultPlaceholder2() {
	}
}
