/*
 * Serves as a base container element that carries an optional clip transform and an optional
 * nested shape group. The clip transform, unless suppressed, is composed into bounds, render
 * transforms and pen scaling, and a nested entity limits the element's bounds to its own box. The
 * Add* helpers each build one Transform2 and send it through a TransformAction visitor, which
 * folds it into the nested entity's transform rather than into this element's own.
 */
using System;

[Serializable]
internal abstract class ClippedDrawable : ContainerElement, IHistoryEntry
{
    /// <summary>
    /// Clipping transform.
    /// </summary>
    protected Transform2 clipTransform;

    /// <summary>
    /// The nested entity.
    /// </summary>
    protected ShapeGroup nestedEntity;

    public Transform2 GetCurrent()
    {
        // When the transform is suppressed, every caller below behaves as if no clip transform
        // existed.
        if (IsTransformSuppressed)
        {
            return null;
        }
        return clipTransform;
    }

    public void SetCurrent(Transform2 value)
    {
        clipTransform = value;
    }

    public virtual ShapeGroup GetNestedEntity()
    {
        return nestedEntity;
    }

    public virtual void SetNestedEntity(ShapeGroup value)
    {
        nestedEntity = value;
    }

    /// <summary>
    /// Calculates the bounds.
    /// </summary>
    /// <param name="min">Minimum point.</param>
    /// <param name="max">Maximum point.</param>
    /// <param name="matrix">Transformation.</param>
    /// <param name="inner">If set to true - calculate inner bounds.</param>
    internal override void Recalculate(ref Vector3D2 min, ref Vector3D2 max, Transform2 matrix, bool inner = false)
    {
        Transform2 wrappedTransform;
        if (matrix != null && GetCurrent() != null)
        {
            // The incoming matrix is cloned before the clip transform is multiplied in, so the
            // caller's matrix is left unchanged.
            wrappedTransform = matrix.Clone();
            wrappedTransform.Multiply(GetCurrent());
        }
        else
        {
            wrappedTransform = matrix ?? GetCurrent();
        }
        if (nestedEntity == null)
        {
            base.Recalculate(ref min, ref max, wrappedTransform, inner);
            return;
        }
        // The extents start inverted so that the first point recalculated sets both bounds.
        Vector3D2 minEmbedded = new Vector3D2(double.MaxValue, double.MaxValue);
        Vector3D2 maxEmbedded = new Vector3D2(double.MinValue, double.MinValue);
        nestedEntity.Recalculate(ref minEmbedded, ref maxEmbedded, wrappedTransform, inner);
        Vector3D2 minThis = new Vector3D2(double.MaxValue, double.MaxValue);
        Vector3D2 maxThis = new Vector3D2(double.MinValue, double.MinValue);
        base.Recalculate(ref minThis, ref maxThis, wrappedTransform, inner);

        // The element's own box and the nested box are intersected on each axis: the larger
        // minimum and the smaller maximum. For example, [0,10] and [2,5] give [2,5].
        double minX = (minThis.GetX() > minEmbedded.GetX()) ? minThis.GetX() : minEmbedded.GetX();
        double maxX = (maxThis.GetX() > maxEmbedded.GetX()) ? maxEmbedded.GetX() : maxThis.GetX();

        double minY = (minThis.GetY() > minEmbedded.GetY()) ? minThis.GetY() : minEmbedded.GetY();
        double maxY = (maxThis.GetY() > maxEmbedded.GetY()) ? maxEmbedded.GetY() : maxThis.GetY();

        //bounds from outside.
        minX = (minX < min.GetX()) ? minX : min.GetX();
        maxX = (maxX > max.GetX()) ? maxX : max.GetX();
        minY = (minY < min.GetY()) ? minY : min.GetY();
        maxY = (maxY > max.GetY()) ? maxY : max.GetY();

        min.SetX(minX);
        min.SetY(minY);
        max.SetX(maxX);
        max.SetY(maxY);
    }

    protected override void AdjustBounds(Vector3D2 min, Vector3D2 max, Transform2 transform, out Vector3D2 clippedMin, out Vector3D2 clippedMax)
    {
        if (nestedEntity == null)
        {
            base.AdjustBounds(min, max, transform, out clippedMin, out clippedMax);
            return;
        }
        // The given min and max are clamped to the nested entity's box under the same transform.
        // For example, (0,0)-(10,10) against (2,-1)-(5,12) gives (2,0)-(5,10).
        Vector3D2 clipMin = new Vector3D2(double.MaxValue, double.MaxValue);
        Vector3D2 clipMax = new Vector3D2(double.MinValue, double.MinValue);
        nestedEntity.Recalculate(ref clipMin, ref clipMax, transform, false);
        double minX = clipMin.GetX() > min.GetX() ? clipMin.GetX() : min.GetX();
        double minY = clipMin.GetY() > min.GetY() ? clipMin.GetY() : min.GetY();
        double maxX = clipMax.GetX() < max.GetX() ? clipMax.GetX() : max.GetX();
        double maxY = clipMax.GetY() < max.GetY() ? clipMax.GetY() : max.GetY();
        clippedMin = new Vector3D2(minX, minY);
        clippedMax = new Vector3D2(maxX, maxY);
    }

    protected override Transform2 EnsureTransform(Transform2 transform, RenderMode5 mode, double tolerance, out bool changed)
    {
        Transform2 result = base.EnsureTransform(transform, mode, tolerance, out changed);
        if (GetCurrent() != null)
        {
            // A clip offset larger than the tolerance on either axis counts as a change, even if
            // the base reported none.
            if (Math.Abs(clipTransform.GetOffsetX()) > tolerance || Math.Abs(clipTransform.GetOffsetY()) > tolerance)
            {
                changed = true;
            }
            // In direct mode with a change, a copy of the clip transform alone is returned and the
            // base result is ignored. Otherwise the base result times the clip transform is
            // returned, built on clones so the stored transforms stay untouched.
            if (mode == RenderMode5.Direct & changed)
            {
                return clipTransform.Clone();
            }
            Transform2 combined = result.Clone();
            combined.Multiply(clipTransform);
            return combined;
        }
        return result;
    }

    protected override PenSettings AdjustTransform(PenSettings pen, Transform2 transform)
    {
        PenSettings result = base.AdjustTransform(pen, transform);
        if (result != null)
        {
            // The scale is the longer of the transform's two column lengths. Scaling x by 2 and y
            // by 3 gives 3, so a pen of width 1 becomes 3, and alignment and every dash length
            // grow by the same factor.
            double scaleX = Math.Sqrt(transform.GetM11() * transform.GetM11() + transform.GetM21() * transform.GetM21());
            double scale = Math.Max(Math.Sqrt(transform.GetM12() * transform.GetM12() + transform.GetM22() * transform.GetM22()), scaleX);
            // The pen is cloned and the dash pattern is rebuilt in a new array, so the pen
            // returned by the base is not changed.
            result = result.Clone();
            result.SetWidth((float)(result.GetWidth() * scale));
            result.SetAlignment((float)(result.GetAlignment() * scale));
            if (result.GetDashPattern() != null && result.GetDashPattern().Length != 0)
            {
                float[] dashes = result.GetDashPattern();
                result.SetDashPattern(new float[dashes.Length]);
                for (int i = 0; i < result.GetDashPattern().Length; i++)
                {
                    result.GetDashPattern()[i] = (float)(dashes[i] * scale);
                }
            }
        }
        return result;
    }

    protected override void OnMerged(PenSettings pen, Transform2 transform)
    {
        if (GetNestedEntity() != null)
        {
            Vector3D2 min = new Vector3D2(double.MinValue, double.MinValue);
            Vector3D2 max = new Vector3D2(double.MaxValue, double.MaxValue);
            // The nested entity is rendered in bounds-only mode with min set to MinValue, max set
            // to MaxValue and the largest tolerance, before the base merge runs.
            GetNestedEntity().Render(min, max, transform, 0, null, false, RenderMode5.BoundsOnly, double.MaxValue, false);
        }
        base.OnMerged(pen, transform);
    }

    protected override Transform2 CreateItem()
    {
        // The live clip transform is returned when there is one; otherwise a fresh Transform2 is
        // created.
        Transform2 current = GetCurrent();
        if (current != null)
        {
            return current;
        }
        return new Transform2();
    }

    public void AddPoint(float x, float y)
    {
        // The overloads without an order prepend the transform.
        AddPoint(x, y, MatrixOrder.Prepend);
    }

    public void AddPoint(float x, float y, MatrixOrder order)
    {
        Transform2 transform = new Transform2();
        transform.Translate(x, y);
        AddItem(transform, order);
    }

    public void AddOffset(float x, float y)
    {
        AddOffset(x, y, MatrixOrder.Prepend);
    }

    public void AddOffset(float x, float y, MatrixOrder order)
    {
        Transform2 transform = new Transform2();
        transform.Offset(x, y);
        AddItem(transform, order);
    }

    public void AddScale(float scale)
    {
        AddScale(scale, MatrixOrder.Prepend);
    }

    public void AddScale(float scale, MatrixOrder order)
    {
        Transform2 transform = new Transform2();
        transform.Scale(scale);
        AddItem(transform, order);
    }

    public void AddItem(Transform2 transform)
    {
        AddItem(transform, MatrixOrder.Prepend);
    }

    public void AddItem(Transform2 transform, MatrixOrder order)
    {
        Visit(new TransformAction(transform, order));
    }

    private sealed class TransformAction : VisualNode
    {
        private readonly Transform2 transform;
        private readonly MatrixOrder order;

        public TransformAction(Transform2 transform, MatrixOrder order)
        {
            this.transform = transform;
            this.order = order;
        }

        public override void Add4(VisitableNode2 node)
        {
            ApplyTo(node);
        }

        public override void Add2(ShapeGroup node)
        {
            ApplyTo(node);
        }

        /// <summary>
        /// Both node kinds reach this method. A nested entity with no transform gets its own clone,
        /// so later changes to this action's transform do not leak into it; otherwise the existing
        /// transform is multiplied in place in the requested order.
        /// </summary>
        private void ApplyTo(ClippedDrawable target)
        {
            if (target.GetNestedEntity() == null)
            {
                return;
            }
            if (target.GetNestedEntity().GetCurrent() == null)
            {
                target.GetNestedEntity().SetCurrent(transform.Clone());
                return;
            }
            target.GetNestedEntity().GetCurrent().Multiply(transform, order);
        }
    }
}
