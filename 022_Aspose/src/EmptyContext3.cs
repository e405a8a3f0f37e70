/// <summary>
/// A sealed class with no fields or behaviour beyond its parameterless constructor.
/// </summary>
internal sealed class EmptyContext3
{
    public EmptyContext3()
    {
    }
}
