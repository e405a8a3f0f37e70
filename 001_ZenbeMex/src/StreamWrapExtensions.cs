/*
 * Wraps a ServiceCollection in a BindingSource with ToggleState2 options: the shared defaults, a
 * fresh instance with Primary set, or options the caller supplies.
 */
using static StringTable;
internal static class StreamWrapExtensions
{
    public static BindingSource WrapStream(this ServiceCollection source)
    {
        // Every call through this overload passes the same shared ToggleState2.Instance.
        return WrapStreamWithOptions(source, ToggleState2.Instance);
    }
    public static BindingSource WrapStreamWithFlag(this ServiceCollection source, bool flag)
    {
        ServiceCollection target = source;
        ToggleState2 options = new ToggleState2();
        options.Primary = flag;
        return WrapStreamWithOptions(target, options);
    }
    public static BindingSource WrapStreamWithOptions(this ServiceCollection source, ToggleState2 options)
    {
        // Both arguments are required, and a null for either throws ArgumentNullException.
        if (source == null)
        {
            throw new System.ArgumentNullException(cgza(1247514106));
        }
        if (options == null)
        {
            throw new System.ArgumentNullException(cgza(1247514103));
        }
        return new BindingSource(source, options);
    }
}
