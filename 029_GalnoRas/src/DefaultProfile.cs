/// <summary>
/// ProcessingException subtype with only a parameterless constructor and no members of its own.
/// </summary>
internal sealed class DefaultProfile : ProcessingException {
	#region Constructors

	public DefaultProfile() {
	}
	#endregion
}
