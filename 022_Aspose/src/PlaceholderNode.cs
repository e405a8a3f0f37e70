/// <summary>
/// Implements ISerializer while declaring nothing besides an empty public constructor.
/// </summary>
internal sealed class PlaceholderNode : ISerializer
{
    public PlaceholderNode()
    {
    }
}
