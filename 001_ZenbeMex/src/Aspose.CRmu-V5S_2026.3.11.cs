/// <summary>
/// Sealed, stateless node type that adds nothing beyond PlaceholderBase.
/// </summary>
internal sealed class PlaceholderNode : PlaceholderBase
{
    public PlaceholderNode()
    {
    }
}
