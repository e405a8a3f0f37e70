/// <summary>
/// Empty sealed options class with only a parameterless constructor and no state.
/// </summary>
internal sealed class DefaultOptions
{
    public DefaultOptions()
    {
    }
}
