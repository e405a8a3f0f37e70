/// <summary>
/// Empty class with only a parameterless constructor; it holds no state.
/// </summary>
internal sealed class PlaceholderState
{
    public PlaceholderState()
    {
    }
}
