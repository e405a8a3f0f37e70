/// <summary>
/// An empty sealed class with no members and no state.
/// </summary>
internal sealed class Placeholder6
{
}
