/// <summary>
/// Empty type with no members beyond its constructor.
/// </summary>
internal sealed class Placeholder4
{
    public Placeholder4()
    {
            
    }
}
