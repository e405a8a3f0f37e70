/// <summary>
/// An options type with no members of its own; its constructor does nothing.
/// </summary>
internal sealed class DefaultLoadOptions : IOptionsBase
{
    public DefaultLoadOptions()
    {
    }
}
