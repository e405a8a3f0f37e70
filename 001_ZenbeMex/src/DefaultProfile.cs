/// <summary>
/// An IBorders implementation with no members beyond a parameterless constructor.
/// </summary>
internal sealed class DefaultProfile : IBorders {
    public DefaultProfile() {
    }
}
