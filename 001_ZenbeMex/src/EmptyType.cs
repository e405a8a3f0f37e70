/// <summary>
/// Sealed class with no members, so instances carry no data.
/// </summary>
internal sealed class EmptyType
{
}
