/// <summary>
/// Builds reversed copies of path groups. Figures are taken from last to first, and each one calls
/// back into the visitor methods through eqjr. Those methods insert each copied item at index 0 of
/// newFigure, so the order of items inside each figure is reversed too. newFigure is shared state
/// that must be set before eqjr runs. ReverseCopy creates a new copier for each group.
/// </summary>
internal sealed class ReverseCopier : IPathVisitor
{
    private PathFigure newFigure;

    public ReverseCopier()
    {
    }

    internal static Shape2 ReverseChain(Shape2 shape)
    {
        return shape.ciot(ReverseCopy(shape.ciov()));
    }

    internal static PathGroup ReverseCopy(PathGroup group)
    {
        ReverseCopier copier = new ReverseCopier();
        return copier.Reverse(group);
    }

    private PathGroup Reverse(PathGroup group)
    {
        // When cmcv() returns 0, the result of group.cmcs() is returned and no figures are
        // visited.
        if (group.cmcv() == 0)
        {
            return group.cmcs();
        }

        PathGroup newGroup = new PathGroup();
        for (int i = group.cmct().Count - 1; i >= 0; --i)
        {
            PathFigure figure = group.cmct()[i];
            newFigure = new PathFigure();
            newFigure.eqjs(figure.eqjw());

            figure.eqjr(this);

            newGroup.cmct().Add(newFigure);
        }

        return newGroup;
    }

    bool IPathVisitor.acgc(PathFigure item)
    {
        return true;
    }

    bool IPathVisitor.acgd(PathFigure item)
    {
        return true;
    }

    bool IPathVisitor.acgc(FirstDeclaration item)
    {
        // A FirstDeclaration is rebuilt through a PathBuilder2 with dkom applied, rather than
        // copied unchanged.
        PathBuilder2 builder = new PathBuilder2(item.dmlr());
        builder.dkom();
        FirstDeclaration newItem = new FirstDeclaration(builder, false);
        newFigure.eqjv().Insert(0, newItem);
        return true;
    }

    bool IPathVisitor.acgc(ArcSegment item)
    {
        ArcSegment newItem = new ArcSegment(item.ddcl(), item.ddck(), item.ddci(), item.ddcg());
        newFigure.eqjv().Insert(0, newItem);
        return true;
    }
}
