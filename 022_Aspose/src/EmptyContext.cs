/// <summary>
/// Carries nothing: an empty sealed class with a public parameterless constructor.
/// </summary>
internal sealed class EmptyContext
{
    public EmptyContext()
    {
    }
}
