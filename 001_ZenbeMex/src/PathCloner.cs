/// <summary>
/// Builds a reversed copy of a path. Figures are visited from last to first and appended, and
/// within each figure the visitor callbacks insert every copied segment at index 0, so segment
/// order flips; polyline points are also copied in reverse. currentFigure carries the figure being
/// filled from ClonePath into the callbacks, so an instance handles one path at a time. A path
/// whose aehc() is 0 is returned as path.aegz() instead. CloneShape hands the new geometry to the
/// shape's dbyc.
/// </summary>
internal sealed class PathCloner : IAcceptanceRule
{
    private PathFigure currentFigure;

    internal static DrawingShape CloneShape(DrawingShape segment)
    {
        return segment.dbyc(CloneGeometry(segment.dbye()));
    }

    internal static PathData CloneGeometry(PathData path)
    {
        PathCloner copyGeneratingVisitor = new PathCloner();
        return copyGeneratingVisitor.ClonePath(path);
    }

    private PathData ClonePath(PathData path)
    {
        if (path.aehc() == 0)
        {
            return path.aegz();
        }
        else
        {
            var pathElems = path.aeha();
            PathData copiedPath = new PathData();
            for (int i = pathElems.Count - 1; i >= 0; i--)
            {
                var sourcePath = pathElems[i];
                currentFigure = new PathFigure();
                currentFigure.coph(sourcePath.copl());
                sourcePath.copg(this);
                copiedPath.aeha().Add(currentFigure);
            }

            return copiedPath;
        }
    }

    bool IAcceptanceRule.CanAccept(PathFigure path)
    {
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure path)
    {
        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 line)
    {
        PointList2 points = new PointList2(line.dwdj());
        points.Reverse();
        PathShape3 copiedLine = new PathShape3(points, false);
        currentFigure.copk().Insert(0, copiedLine);
        return true;
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 scrorecm)
    {
        BezierSegment2 copiedRecommendation = new BezierSegment2(scrorecm.eeua(), scrorecm.eetz(),
            scrorecm.eetx(), scrorecm.eetv());
        currentFigure.copk().Insert(0, copiedRecommendation);
        return true;
    }
}
