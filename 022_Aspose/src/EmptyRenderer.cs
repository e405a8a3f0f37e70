/// <summary>
/// Sealed class with no members and no base class of its own.
/// </summary>
internal sealed class EmptyRenderer
{
}
