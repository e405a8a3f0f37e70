/// <summary>
/// Extension method that wraps a resolver and a flag in a new ContainerBuilder.
/// </summary>
internal static class WljExtensions
{
    internal static ContainerBuilder WrapWithFlag(this TypeHandlerResolver resolver, bool flag)
    {
        return new ContainerBuilder(resolver, flag);
    }
}
