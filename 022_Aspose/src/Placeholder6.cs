/// <summary>
/// Empty sealed class with no state and only a parameterless constructor.
/// </summary>
internal sealed class Placeholder6
{
    public Placeholder6()
    {
    }
}
