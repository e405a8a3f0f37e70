/// <summary>
/// Empty sealed class with only a public parameterless constructor and no state.
/// </summary>
internal sealed class PlaceholderModel
{
    public PlaceholderModel()
    {
    }
}
