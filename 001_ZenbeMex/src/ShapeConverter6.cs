/// <summary>
/// Rebuilds a shape tree by visiting it. Apply sets the font factory, log sink and flag on a fresh
/// converter, runs d.Accept with it, and returns currentGroup afterwards. Visits add converted
/// shapes to currentGroup, and RefreshTarget moves it up to its parent.
/// </summary>
internal sealed class ShapeConverter6 : INodeVisitor2
{
    private ShapeGroup rootGroup;
    private ShapeGroup currentGroup;
    private IFontFactory fontFactory;
    private ILogSink logSink;
    private bool conversionFlag;

    public ShapeConverter6()
    {
    }

    internal static ShapeGroup Apply(ShapeGroup d, bool e, IFontFactory x, ILogSink y)
    {
        ShapeConverter6 z = new ShapeConverter6();
        z.fontFactory = x;
        z.logSink = y;
        z.conversionFlag = e;
        d.Accept(z);
        return z.currentGroup;
    }

    /// <summary>
    /// A group with no parent stays current, so the top group remains for Apply to return.
    /// </summary>
    public override void RefreshTarget(ShapeGroup d)
    {
        if (currentGroup.GetParent() != null)
            currentGroup = currentGroup.GetParent();
    }

    public override void VisitSegment(DrawingShape d)
    {
        currentGroup.AddChild(ShapeFactory3.Create(d, conversionFlag));
    }

    public override void VisitMarker(Border3 d)
    {
        currentGroup.AddChild(d);
        base.VisitMarker(d);
    }

    public override void VisitGroup(ShapeNode2 d)
    {
        // Empty nodes add nothing; other nodes become drawing shapes built with the builder's last
        // argument set to false.
        if (d.IsEmpty())
            return;

        DrawingShape[] fs = TextPathBuilder.BuildFromShape(d, fontFactory, logSink, false);
        currentGroup.AddChildren(fs);
    }
}
