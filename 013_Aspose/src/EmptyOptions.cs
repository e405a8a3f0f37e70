/// <summary>
/// Carries no state or behaviour; constructing it only creates an instance.
/// </summary>
internal sealed class EmptyOptions
{
    public EmptyOptions()
    {
    }
}
