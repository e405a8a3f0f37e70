/*
 * Supplies bounding boxes for drawables whose corner points come from subclasses. MinPoint and
 * MaxPoint fill both corners together on first read: the raw points from GetPoints are passed
 * through ComputeTransform, which combines the item's own matrix with one matrix per item of its
 * container. Subclasses supply the points and the kind flags, and the container is fixed at
 * construction.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using ZenviNor.Primitives;

/// <summary>
/// Base class for drawable items
/// </summary>
internal abstract class BoundedDrawable2 : DwfWhipDrawable
{
    /// <summary>
    /// The item's own matrix, applied before the container items' matrices; it is also copied into
    /// clones by FillClone.
    /// </summary>
    private Matrix4 transform;

    private StyledElement container;

    public abstract List<Point3D> GetPoints();

    protected abstract DrawableKind GetFlags();

    protected BoundedDrawable2(StyledElement container)
    {
        this.SetContainer(container);
        this.IsVisible = true;
    }

    /// <summary>
    /// Read lazily: both corners are computed in one pass when either one is still null, and are
    /// then cached.
    /// </summary>
    public override Cad3DPoint MinPoint
    {
        get
        {
            if (this.minPoint == null)
            {
                SetMinAndMaxPoints();
            }

            return this.minPoint;
        }
    }

    public override Cad3DPoint MaxPoint
    {
        get
        {
            if (this.maxPoint == null)
            {
                SetMinAndMaxPoints();
            }

            return this.maxPoint;
        }
    }

    public Matrix4 GetTransform()
    {
        return this.transform;
    }

    public void SetTransform(Matrix4 value)
    {
        this.transform = value;
    }

    internal override IDwfDrawableVisitor CreateRenderer()
    {
        return new DrawableConverter();
    }

    internal StyledElement GetContainer()
    {
        return this.container;
    }

    private void SetContainer(StyledElement value)
    {
        this.container = value;
    }

    /// <summary>
    /// Calls Transform with the combined matrix on each point and returns the same list it was
    /// given, not a new one.
    /// </summary>
    public List<Point3D> TransformPoints(List<Point3D> points)
    {
        Matrix4 total = this.ComputeTransform();
        foreach (Point3D point in points)
        {
            point.Transform(total);
        }

        return points;
    }

    /// <summary>
    /// Starts from a clone of this item's transform and multiplies in the container items' matrices
    /// in list order. When the container has no item list, the result is just the clone.
    /// </summary>
    public Matrix4 ComputeTransform()
    {
        Matrix4 result = (Matrix4)this.GetTransform().Clone();
        if (this.GetContainer().GetItems() != null)
        {
            foreach (PercentMarked item in this.GetContainer().GetItems())
            {
                result *= item.ToVector();
            }
        }

        return result;
    }

    /// <summary>
    /// Only the transform is copied onto a BoundedDrawable2 target; the container is set through
    /// the target's own constructor.
    /// </summary>
    protected override void FillClone(DwfWhipDrawable target)
    {
        base.FillClone(target);
        BoundedDrawable2 shape = target as BoundedDrawable2;
        if (shape == null)
        {
            return;
        }

        shape.SetTransform(this.GetTransform());
    }

    /// <summary>
    /// Starts the corners at the opposite extremes, so the first point sets both of them. With no
    /// points, min stays at MaxValue and max at MinValue.
    /// </summary>
    private void SetMinAndMaxPoints()
    {
        List<Point3D> points = this.GetPoints();
        points = this.TransformPoints(points);
        this.minPoint = new Cad3DPoint(double.MaxValue, double.MaxValue, double.MaxValue);
        this.maxPoint = new Cad3DPoint(double.MinValue, double.MinValue, double.MinValue);

        foreach (Point3D point in points)
        {
            this.minPoint.X = Math.Min(this.minPoint.X, point.X);
            // Y is negated before it is compared, so the Y range is mirrored. For points (1,2,0)
            // and (3,-4,5), min is (1,-2,0) and max is (3,4,5).
            this.minPoint.Y = Math.Min(this.minPoint.Y, -point.Y);
            this.minPoint.Z = Math.Min(this.minPoint.Z, point.Z);
            this.maxPoint.X = Math.Max(this.maxPoint.X, point.X);
            this.maxPoint.Y = Math.Max(this.maxPoint.Y, -point.Y);
            this.maxPoint.Z = Math.Max(this.maxPoint.Z, point.Z);
        }
    }
}
