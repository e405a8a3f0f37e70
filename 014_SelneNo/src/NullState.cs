/// <summary>
/// An empty sealed class with no members beyond its default constructor.
/// </summary>
internal sealed class NullState
{
}
