/// <summary>
/// Empty sealed class with only a default constructor and no state.
/// </summary>
internal sealed class PlaceholderLoader
{

    public PlaceholderLoader()
    {
    }

}
