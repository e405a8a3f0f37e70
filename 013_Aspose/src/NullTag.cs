/// <summary>
/// Marked class with no fields whose parameterless constructor does nothing.
/// </summary>
[MarkerAttribute3]
internal sealed class NullTag
{
    public NullTag()
    {
    }
}
