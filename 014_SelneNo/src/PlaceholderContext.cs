/// <summary>
/// Carries no state and has only a public parameterless constructor.
/// </summary>
internal sealed class PlaceholderContext
{
    public PlaceholderContext()
    {
    }
}
