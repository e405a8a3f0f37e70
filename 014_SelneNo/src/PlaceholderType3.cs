/// <summary>
/// Empty sealed class carrying only the Label attribute.
/// </summary>
[Label]
internal sealed class PlaceholderType3
{
}
