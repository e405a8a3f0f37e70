/// <summary>
/// Sealed BuilderBase subclass that adds only a parameterless constructor.
/// </summary>
internal sealed class DefaultRecord : BuilderBase
{
    public DefaultRecord()
    {
    }
}
