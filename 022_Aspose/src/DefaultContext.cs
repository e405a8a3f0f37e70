/// <summary>
/// ICompressionHandler implementation that adds nothing beyond its empty parameterless constructor.
/// </summary>
internal sealed class DefaultContext : ICompressionHandler
{
    public DefaultContext()
    {
    }
}
