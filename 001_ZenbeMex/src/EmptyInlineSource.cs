/// <summary>
/// Stateless singleton: GetInline always returns null and GetPainter returns
/// NoProofingApplier.Instance, and the private constructor leaves Instance as the only object.
/// </summary>
internal sealed class EmptyInlineSource : IInlineProvider
{
    private EmptyInlineSource()
    {
    }

    public ZenbeMex.Inline GetInline()
    {
        return null;
    }

    public IPainter GetPainter()
    {
        return NoProofingApplier.Instance;
    }

    internal static readonly EmptyInlineSource Instance = new EmptyInlineSource();
}
