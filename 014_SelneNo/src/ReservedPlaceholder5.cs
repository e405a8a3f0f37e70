/// <summary>
/// An empty class with no members beyond the default constructor.
/// </summary>
internal sealed class ReservedPlaceholder5
{
}
