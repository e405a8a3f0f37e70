/// <summary>
/// A sealed class with an empty public constructor and no other members.
/// </summary>
internal sealed class DefaultFactory
{
    public DefaultFactory()
    {
    }
}
