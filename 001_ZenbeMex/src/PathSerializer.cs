using System.Drawing;

/// <summary>
/// Class that walks through path segments and writes them as path commands to a drawing surface.
/// </summary>
internal sealed class PathSerializer : IAccessChecker
{
    public PathSerializer(DrawingSurface pathFig)
    {
        mPathFig = pathFig;
    }

    /// <summary>
    /// Starts a new path.
    /// </summary>
    /// <param name="pathFigure">Interested figure.</param>
    /// <returns>
    /// Always returns true.
    /// </returns>
    bool IAccessChecker.BeginPath(PathFigure pathFigure)
    {
        // Each figure starts over, so its first point is written as a move.
        mIsFirstSegmentPoint = true;
        mPrevPt = PointF.Empty;
        return true;
    }

    /// <summary>
    /// Closes the path when it is filled and has points.
    /// </summary>
    /// <param name="closePath">Interested figure.</param>
    /// <returns>
    /// Always returns true.
    /// </returns>
    bool IAccessChecker.CanEdit(PathFigure closePath)
    {
        // The close command is written only for a filled figure that has already written a point.
        // Empty or unfilled figures stay open.
        if (!mIsFirstSegmentPoint && closePath.IsFilled())
            mPathFig.WriteCommand(StringTable.GetString(1247024233));
        return true;
    }

    /// <summary>
    /// Writes the points of a line segment.
    /// </summary>
    /// <param name="lineSegment">Interested segment.</param>
    /// <returns>
    /// Always returns true.
    /// </returns>
    bool IAccessChecker.AddCurve(CurveEvent lineSegment)
    {
        // An empty segment writes nothing and leaves mPrevPt unchanged. This guard also keeps the
        // index at count - 1 from becoming -1.
        if (lineSegment.GetPoints().GetCount() <= 0)
            return true;

        // Only the first point of a figure becomes a move, so a first segment of 3 points writes M
        // p0, L p1, L p2. In later segments every point, the first one included, is written as a
        // line.
        for (int i = 0; i < lineSegment.GetPoints().GetCount(); i++)
        {
            if (mIsFirstSegmentPoint)
            {
                emf_M(lineSegment.GetPoints()[0]);
                mIsFirstSegmentPoint = false;
            }
            else
            {
                emf_L(lineSegment.GetPoints()[i]);
            }
        }

        mPrevPt = lineSegment.GetPoints()[lineSegment.GetPoints().GetCount() - 1];
        return true;
    }

    /// <summary>
    /// Writes a bezier segment.
    /// </summary>
    /// <param name="bezierSegment">Interested segment.</param>
    /// <returns>
    /// Always returns true.
    /// </returns>
    bool IAccessChecker.MarkBreak(QuadPointShape bezierSegment)
    {
        if (mIsFirstSegmentPoint)
        {
            emf_M(bezierSegment.GetFirstPoint());
            mIsFirstSegmentPoint = false;
        }
        else if (mPrevPt != bezierSegment.GetFirstPoint())
        {
            emf_L(bezierSegment.GetFirstPoint());
        }

        // The first point is already the current point, so only the two control points and the end
        // point are operands of the curve command.
        PointF[] points = new PointF[3];
        points[0] = bezierSegment.GetSecondPoint();
        points[1] = bezierSegment.GetThirdPoint();
        points[2] = bezierSegment.GetFourthPoint();
        emf_C(points);

        mPrevPt = bezierSegment.GetFourthPoint();
        return true;
    }

    /// <summary>
    /// Method outputs a move segment.
    /// </summary>
    /// <param name="point">The point coordinates.</param>
    private void emf_M(PointF point)
    {
        // The point comes before its command text, which puts the operands first.
        mPathFig.Write(point);
        mPathFig.Write(StringTable.GetString(1247091851));
    }

    /// <summary>
    /// Method outputs a line segment.
    /// </summary>
    /// <param name="pt">The point coordinates.</param>
    private void emf_L(PointF pt)
    {
        mPathFig.Write(pt);
        mPathFig.Write(StringTable.GetString(1247091841));
    }

    /// <summary>
    /// Method outputs a curve segment.
    /// </summary>
    /// <param name="points">The point coordinates.</param>
    private void emf_C(PointF[] points)
    {
        for (int i = 0; i < points.Length; i++)
        {
            mPathFig.Write(points[i]);
            // Operands are separated from each other, with no separator after the last one.
            if (i < points.Length - 1)
                mPathFig.WriteSeparator();
        }
        mPathFig.Write(StringTable.GetString(1247091839));
    }

    private readonly DrawingSurface mPathFig;
    private bool mIsFirstSegmentPoint;
    private PointF mPrevPt;
}
