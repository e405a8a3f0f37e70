/// <summary>
/// Empty sealed class with no fields, methods or behavior.
/// </summary>
internal sealed class PlaceholderType4
{
}
