/// <summary>
/// Empty sealed class with no members, so instances carry no state.
/// </summary>
internal sealed class DefaultPlaceholder
{
}
