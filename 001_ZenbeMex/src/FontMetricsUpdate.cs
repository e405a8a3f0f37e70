/// <summary>
/// Looks up spacing settings by the name taken from the block's first argument and, when found,
/// copies their top and bottom spacing onto the current position.
/// </summary>
internal sealed class FontMetricsUpdate : BlockBase
{
    public FontMetricsUpdate(BlockSource source) : base(LayoutKind.Spacing, source, 1)
    {
    }

    internal override void abla()
    {
        cqfv();
        string name = cqfs(cqfs()[0]);
        SpacingSettings spacing = cqft().GetFormat().aziw().bgld(name);
        if (spacing != null)
        {
            cqft().GetPosition().dsvw(spacing.TopSpacing());
            cqft().GetPosition().dsvv(spacing.BottomSpacing());
        }
    }
}
