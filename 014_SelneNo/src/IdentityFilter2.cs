/// <summary>
/// A TextRunMap whose Apply returns its argument unchanged.
/// </summary>
internal sealed class IdentityFilter2 : TextRunMap
{
    public IdentityFilter2()
    {
    }

    public TextRunMap Apply(TextRunMap map) => map;
}
