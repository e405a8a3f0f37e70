/// <summary>
/// This type has no members beyond a public parameterless constructor.
/// </summary>
internal sealed class NullPlaceholder
{
    public NullPlaceholder()
    {
    }
}
