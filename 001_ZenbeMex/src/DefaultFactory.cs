/// <summary>
/// Empty class whose only member is an explicit public parameterless constructor.
/// </summary>
internal sealed class DefaultFactory
{
    public DefaultFactory()
    {
    }
}
