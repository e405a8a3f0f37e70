/// <summary>
/// Empty class with only a parameterless constructor and no members.
/// </summary>
internal sealed class UnusedState
{
    public UnusedState()
    {
    }
}
