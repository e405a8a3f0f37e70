/*
 * Turns curved paths into straight-line ones by walking a PathGroup as an IPathVisitor and
 * sampling each arc into points. FlattenPath sets the step sizes, then Accept drives the visitor.
 * Visiting a figure starts a new figure with one empty polyline, each polyline or arc segment
 * appends points to that polyline, and ending the figure stores it in the result. CloneShape wraps
 * this to copy a shape's fill, stroke and transform onto the flattened path.
 */
using System;

internal sealed class PathFlattener2 : global::IPathVisitor
{
    private global::PathFigure currentFigure;

    private global::FirstDeclaration currentPolyline;

    private readonly global::PathGroup result = new global::PathGroup();

    private float maxStepSize = 0.15f;

    private float minStepSize = 0.1f;

    public static global::Shape2 CloneShape(global::Shape2 shape, bool fine)
    {
        global::Shape2 copy = new global::Shape2(FlattenPath(shape.GetPathGroup(), fine));
        copy.SetPaint(shape.GetFill());
        copy.SetStroke(shape.GetStroke());
        copy.SetTransform(shape.GetTransform());
        return copy;
    }

    public static global::PathGroup FlattenPath(global::PathGroup path, bool fine)
    {
        PathFlattener2 flattener = new PathFlattener2();
        if (fine)
        {
            flattener.maxStepSize = 0.025f;
            flattener.minStepSize = 0.025f;
        }
        else
        {
            flattener.maxStepSize = 0.15f;
            flattener.minStepSize = 0.1f;
        }

        // The clamps keep both steps within 0.01 to 0.5, and the check below keeps the minimum no
        // larger than the maximum.
        flattener.maxStepSize = global::MathUtil.Clamp(flattener.maxStepSize, 0.01f, 0.5f);
        flattener.minStepSize = global::MathUtil.Clamp(flattener.minStepSize, 0.01f, 0.5f);
        if (flattener.minStepSize > flattener.maxStepSize)
        {
            flattener.minStepSize = flattener.maxStepSize;
        }

        path.Accept(flattener);
        flattener.result.SetAttributes(path.GetAttributes());
        return flattener.result;
    }

    bool global::IPathVisitor.Visit(global::PathFigure figure)
    {
        currentFigure = new global::PathFigure();
        currentFigure.SetStartPoint(figure.GetStartPoint());
        currentPolyline = new global::FirstDeclaration();
        return true;
    }

    bool global::IPathVisitor.EndVisit(global::PathFigure figure)
    {
        currentFigure.GetSegments().Add(currentPolyline);
        result.GetFigures().Add(currentFigure);
        return true;
    }

    bool global::IPathVisitor.Visit(global::FirstDeclaration polyline)
    {
        currentPolyline.GetPoints().AddRange(polyline.GetPoints());
        currentPolyline.SetIsCurved(false);
        return true;
    }

    bool global::IPathVisitor.Visit(global::ArcSegment arc)
    {
        this.FlattenArc(arc, maxStepSize, minStepSize);
        currentPolyline.SetIsCurved(false);
        return true;
    }

    private void FlattenArc(global::ArcSegment arc, float maxStep, float minStep)
    {
        if (arc == null)
        {
            return;
        }
        float step = 1f;
        global::LineSegment chord = new global::LineSegment(arc.GetStartPoint(), arc.GetEndPoint());
        // When both control points lie on the chord, step stays 1, so only the points at t = 0 and
        // t = 1 are emitted.
        if (!chord.Contains(arc.GetFirstControlPoint()) || !chord.Contains(arc.GetSecondControlPoint()))
        {
            step = ComputeStep(arc, maxStep, minStep);
        }

        // Starting distance at maxStep means the first increment reaches maxStep, so the point at
        // t = 0 is always emitted.
        float distance = maxStep;
        for (float t = 0f; t <= 1f + step / 2f; t += step)
        {
            double curvature = arc.GetCurvatureAt(t);
            distance += step;
            // A point is added where curvature exceeds 0.003, once maxStep of t has passed since
            // the last point, or at the end. The bound 1 + step/2 keeps float drift from skipping
            // the last sample, and clamping t to 1 ends the loop on the next increment.
            if (curvature > 0.003 || distance >= maxStep || t >= 1f)
            {
                if (t > 1f)
                {
                    t = 1f;
                }

                currentPolyline.GetPoints().Add(arc.GetPointAt(t));
                distance = 0f;
            }
        }
    }

    private static float ComputeStep(global::ArcSegment arc, float maxStep, float minStep)
    {
        // With maxStep 0.15 and length 45, (45 - 5) / 10 truncates to 4, so step is 0.15 / 5 =
        // 0.03, which a minStep of 0.1 raises to 0.1. Any length from 0 up to just under 15 gives
        // a divisor of 1.
        float step = maxStep / ((int)((arc.GetLength() - 5.0) / 10.0) + 1);
        if (step < minStep)
        {
            step = minStep;
        }

        return step;
    }
}
