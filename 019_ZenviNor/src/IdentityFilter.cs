/// <summary>
/// Apply returns the buffer it receives unchanged and does no filtering.
/// </summary>
internal sealed class IdentityFilter : TextRunBuffer
{
    public TextRunBuffer Apply(TextRunBuffer buffer)
    {
        return buffer;
    }
}
