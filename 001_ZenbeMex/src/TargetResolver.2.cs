/// <summary>
/// Resolves a ColorValue2 for a TextFormat against the stored render context. Lookup goes through
/// the format's Frame(), and LookupAll goes through Language().arij().
/// </summary>
internal sealed class TargetResolver : IInserter
{
    private readonly RenderContext6 renderContext;

    public TargetResolver(RenderContext6 value) {
        renderContext = value;
    }

    public ColorValue2 Lookup(TextFormat context) {
        return context.Frame().aquz(renderContext);
    }

    public ColorValue2 LookupAll(TextFormat context) {
        // With no arij value this returns ColorValue2.Auto instead of failing.
        if ((context.Language().arij() == null))
            return ColorValue2.Auto;
        return context.Language().arij().aquz(renderContext);
    }
}
