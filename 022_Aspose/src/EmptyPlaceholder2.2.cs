/// <summary>
/// Declares an empty type with no fields or members.
/// </summary>
internal sealed class EmptyPlaceholder2
{
}
