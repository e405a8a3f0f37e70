/// <summary>
/// Abstract class with no members; derived types inherit nothing from it.
/// </summary>
internal abstract class PlaceholderBase
{
}
