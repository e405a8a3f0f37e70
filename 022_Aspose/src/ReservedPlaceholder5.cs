/// <summary>
/// Declares an empty sealed class with no members and no behavior.
/// </summary>
internal sealed class ReservedPlaceholder5
{
}
