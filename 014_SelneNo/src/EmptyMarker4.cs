/// <summary>
/// Empty class with no members; only its Label attribute is declared.
/// </summary>
[Label]
internal sealed class EmptyMarker4
{
}
