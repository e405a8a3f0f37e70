/// <summary>
/// A NodeBase subclass whose only member is an empty parameterless constructor.
/// </summary>
internal sealed class DefaultAdapter : NodeBase
{
    public DefaultAdapter()
    {
    }
}
