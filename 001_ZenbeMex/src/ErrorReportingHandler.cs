/// <summary>
/// Produces no drawing: RenderShape logs a rendering warning carrying node.annz() and returns a
/// ShapeGroup built with null.
/// </summary>
internal sealed class ErrorReportingHandler: IBuilder
{
    private readonly CloneableNode3 node;

    public ErrorReportingHandler(CloneableNode3 d)
    {
        node = d;
    }

    public Drawable RenderShape(BuildInput d)
    {
        d.czkd().bruo().beti(LogLevel.Warning, LogCategory.Rendering, StringTable2.Lookup(-2076758662), node.annz());
        return new ShapeGroup(null);
    }
}
