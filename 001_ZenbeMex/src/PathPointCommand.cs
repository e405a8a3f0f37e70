/*
 * Command of kind LayoutKind.cqex, built with the value 2 passed to its base. AppendPoint takes
 * the first two target values as a point and maps it through cqft().elmg().dsvs().elfp. It adds
 * the result to the line's SeriesHolder, creating that holder on first use.
 */
using System.Drawing;

internal sealed class PathPointCommand : OperationBase
{
    public PathPointCommand(BlockSource line) : base(LayoutKind.cqex, line, 2) {}

    protected override void AppendPoint(ItemList<float> targets)
    {
        BlockSource line = cqft();
        if (line.elmh() == null)
            line.elme(new SeriesHolder());
        PointF point = new PointF(targets[0], targets[1]);
        point = cqft().elmg().dsvs().elfp(point);
        cqft().elmh().cjbq(point);

        System.Collections.Generic.List<PathFigure> splineToPoints = cqft().elmh().cjbq().dbye().aeha();
        // A new PathFigure is appended when the list is empty or when the last figure's copj() is
        // above zero. Later points therefore start a fresh figure instead of extending one with
        // content.
        if (splineToPoints.Count == 0 || splineToPoints[splineToPoints.Count - 1].copj() > 0)
            cqft().elmh().cjbq().dbye().aeha().Add(new PathFigure());
    }
}
