/// <summary>
/// Wraps a ComputedStyle in the StyleResolverBase; the private constructor leaves Create as the
/// only way to build one.
/// </summary>
internal sealed class ContextWrapper : StyleResolverBase
{
    private ContextWrapper(ComputedStyle style)
        : base(style)
    {
    }

    internal static ContextWrapper Create(ComputedStyle style)
    {
        return new ContextWrapper(style);
    }
}
