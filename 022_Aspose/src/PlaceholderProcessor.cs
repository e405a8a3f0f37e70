/// <summary>
/// Non-sealed IdTableBase subclass, open to further derivation, with only an empty constructor.
/// </summary>
internal class PlaceholderProcessor : IdTableBase
{
    public PlaceholderProcessor()
    {
    }
}
