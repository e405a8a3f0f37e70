/// <summary>
/// A class with no members besides a public parameterless constructor.
/// </summary>
internal sealed class NullHolder
{
    public NullHolder()
    {
    }
}
