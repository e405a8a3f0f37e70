/// <summary>
/// Sealed class with only a public parameterless constructor and no other members.
/// </summary>
internal sealed class PlaceholderFactory
{
    public PlaceholderFactory()
    {
    }
}
