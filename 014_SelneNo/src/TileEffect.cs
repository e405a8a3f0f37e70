/// <summary>
/// Declares a filter type that adds nothing to SizedFilter.
/// </summary>
internal sealed class TileEffect : SizedFilter
{
}
