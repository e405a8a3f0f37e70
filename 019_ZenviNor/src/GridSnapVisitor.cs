/*
 * Pushes a path's extreme points out past whole grid units before recording it, and gathers the
 * recorders of nested shape groups into one StoreHandle. Add2 saves the active recorder on a stack
 * and Remove2 restores it, so the two must be called in nested pairs.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Records paths while pushing their outermost points out to whole grid units.
/// </summary>
internal sealed class GridSnapVisitor : PathRecorder2
{
    private readonly Stack<PathBuilder5> pendingRecorders;

    private StoreHandle result;

    public GridSnapVisitor()
    {
        pendingRecorders = new Stack<PathBuilder5>();
    }

    public StoreHandle GetResult()
    {
        return result;
    }

    public override void SetTarget(PointSequence3 points)
    {
        double maxX = double.MinValue;
        double maxY = double.MinValue;
        double minX = double.MaxValue;
        double minY = double.MaxValue;

        foreach (Vector3D2 point in points.GetPoints())
        {
            maxX = Math.Max(maxX, point.GetX());
            maxY = Math.Max(maxY, point.GetY());
            minX = Math.Min(minX, point.GetX());
            minY = Math.Min(minY, point.GetY());
        }

        double ceilX = Math.Ceiling(maxX);
        double ceilY = Math.Ceiling(maxY);
        double floorX = Math.Floor(minX);
        double floorY = Math.Floor(minY);

        // Only points exactly on an extreme move, because double.Epsilon is the smallest positive
        // double. For example, with maxX = 3.2, ceilX is 4 and those points get X = 5. If all X
        // values are equal, the max test fires first, so the min test no longer matches and only
        // the max shift applies.
        foreach (Vector3D2 point in points.GetPoints())
        {
            if (Math.Abs(maxX - point.GetX()) < double.Epsilon)
            {
                point.SetX(ceilX + 1d);
            }

            if (Math.Abs(maxY - point.GetY()) < double.Epsilon)
            {
                point.SetY(ceilY + 1d);
            }

            if (Math.Abs(minX - point.GetX()) < double.Epsilon)
            {
                point.SetX(floorX - 1d);
            }

            if (Math.Abs(minY - point.GetY()) < double.Epsilon)
            {
                point.SetY(floorY - 1d);
            }
        }

        base.SetTarget(points);
    }

    public override void Add2(ShapeGroup group)
    {
        if (GetRecorder() != null)
        {
            pendingRecorders.Push(GetRecorder());
        }

        base.Add2(group);
    }

    public override void Remove2(ShapeGroup group)
    {
        if (group.GetCurrent() != null)
        {
            using (AffineMatrix8 matrix = TransformHexConverter.ToMatrix(group.GetCurrent()))
            {
                GetRecorder().ApplyTransform(matrix);
            }
        }

        // The first finished recorder, after its group's transform, creates the result; each later
        // one is passed to result.Remove.
        if (result == null)
        {
            result = new StoreHandle(GetRecorder());
        }
        else
        {
            result.Remove(GetRecorder());
        }

        if (pendingRecorders.Count != 0)
        {
            SetRecorder(pendingRecorders.Pop());
        }
    }
}
