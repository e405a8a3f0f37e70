/// <summary>
/// A class with nothing but an empty parameterless constructor.
/// </summary>
internal sealed class EmptyTag
{
    public EmptyTag()
    {
    }
}
