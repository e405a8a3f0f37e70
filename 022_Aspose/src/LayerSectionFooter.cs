/// <summary>
/// An empty sealed type; it holds no state and defines nothing.
/// </summary>
internal sealed class LayerSectionFooter
{
}
