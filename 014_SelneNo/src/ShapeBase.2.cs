/// <summary>
/// Holds the transform and clip state of a shape: a user transform, a base transform created lazily
/// by the subclass, and a cached combination of the two. The clip is kept either as a Region or as
/// a path and converted between the two on demand. Each change to the user transform first calls
/// the changed handler and then drops the cached combination, so the next GetCombinedTransform
/// rebuilds it. Brush, origin and fill mode are plain stored values.
/// </summary>
[Configuration((FormatKind)1)]
internal abstract class ShapeBase
{
    [Serialized]
    private readonly ShapeBase.ChangedHandler changedHandler;
    [Serialized]
    private Transform2D transform;
    [Serialized]
    private Transform2D baseTransform;
    /// <summary>
    /// Cache of the base transform multiplied by the user transform; any change to either must null
    /// it, or GetCombinedTransform returns a stale result.
    /// </summary>
    [Serialized]
    private Transform2D combinedTransform;
    /// <summary>
    /// The setters keep only one of clipRegion and clipPath; the getters fill in the other as a
    /// cached conversion.
    /// </summary>
    [Serialized]
    private System.Drawing.Region clipRegion;
    [Serialized]
    private Aspose.Rendering.GarmenixPath clipPath;
    private ArcDirection3 brush;
    private SelneNo.PointF origin;
    private System.Drawing.Drawing2D.FillMode fillMode;

    protected abstract Transform2D CreateTransform();

    [DefaultConstructor]
    public ShapeBase(ShapeBase.ChangedHandler handler)
    {
        // ResetState is virtual, so a derived override runs here, before the derived constructor
        // body and before changedHandler is assigned.
        ResetState();
        changedHandler = handler;
    }

    public System.Drawing.Region GetClipRegion()
    {
        if (clipRegion == null && clipPath != null)
        {
            clipRegion = GraphicsConversions.ToRegion(clipPath);
        }

        if (clipRegion == null)
        {
            return null;
        }

        // A clone is returned, so the caller's changes do not reach the stored region.
        return clipRegion.Clone();
    }

    public void SetClipRegion(System.Drawing.Region region)
    {
        clipRegion = region;
        clipPath = null;
    }

    public Aspose.Rendering.GarmenixPath GetClipPath()
    {
        if (clipRegion != null && clipPath == null)
        {
            clipPath = GraphicsConversions.ToAspose(clipRegion);
        }

        // Unlike GetClipRegion, this returns the cached path instance itself.
        return clipPath;
    }

    public void SetClipPath(Aspose.Rendering.GarmenixPath path)
    {
        clipRegion = null;
        clipPath = path;
    }

    public bool HasClipRegion()
    {
        return clipRegion == null;
    }

    /// <summary>
    /// Looks only at the stored path, so it is true when only a region has been set and not yet
    /// converted.
    /// </summary>
    public bool HasNoClipPath()
    {
        return clipPath == null;
    }

    public Transform2D GetCombinedTransform()
    {
        if (combinedTransform == null)
        {
            // The base is cloned before multiplying so the cached base stays unaltered; with no
            // user transform the combination equals the base.
            Transform2D combined = GetBaseTransform().Clone();
            if (transform != null)
            {
                combined.Multiply(transform);
            }

            combinedTransform = combined;
        }

        return combinedTransform.Clone();
    }

    /// <summary>
    /// Returns the stored instance, so changing it in place does not clear the combined cache.
    /// </summary>
    public Transform2D GetBaseTransform()
    {
        if (baseTransform == null)
        {
            baseTransform = CreateTransform();
        }

        return baseTransform;
    }

    public ArcDirection3 GetBrush()
    {
        return brush;
    }

    public void SetBrush(ArcDirection3 value)
    {
        brush = value;
    }

    public SelneNo.PointF GetOrigin()
    {
        return origin;
    }

    public void SetOrigin(SelneNo.PointF value)
    {
        origin = value;
    }

    public System.Drawing.Drawing2D.FillMode GetFillMode()
    {
        return fillMode;
    }

    public void SetFillMode(System.Drawing.Drawing2D.FillMode value)
    {
        fillMode = value;
    }

    private Transform2D GetOrCreateTransform()
    {
        if (transform == null)
        {
            transform = new Transform2D();
        }

        return transform;
    }

    /// <summary>
    /// Drops the user transform and the cache but keeps the base transform.
    /// </summary>
    public void ResetTransforms()
    {
        RaiseChanged();
        ClearPending();
    }

    public void MultiplyTransform(Transform2D matrix, System.Drawing.Drawing2D.MatrixOrder order)
    {
        RaiseChanged();
        GetOrCreateTransform().Multiply(matrix, order);
        ClearCombined();
    }

    public void RotateTransform(float angle, bool append)
    {
        RaiseChanged();
        GetOrCreateTransform().Rotate(angle, append ? System.Drawing.Drawing2D.MatrixOrder.Append : System.Drawing.Drawing2D.MatrixOrder.Prepend);
        ClearCombined();
    }

    public void ScaleTransform(float scaleX, float scaleY, bool append)
    {
        RaiseChanged();
        GetOrCreateTransform().Scale(scaleX, scaleY, append ? System.Drawing.Drawing2D.MatrixOrder.Append : System.Drawing.Drawing2D.MatrixOrder.Prepend);
        ClearCombined();
    }

    public void TranslateTransform(float offsetX, float offsetY, bool append)
    {
        RaiseChanged();
        GetOrCreateTransform().Translate(offsetX, offsetY, append ? System.Drawing.Drawing2D.MatrixOrder.Append : System.Drawing.Drawing2D.MatrixOrder.Prepend);
        ClearCombined();
    }

    public void SetTransform(Transform2D value)
    {
        RaiseChanged();
        transform = value;
        ClearCombined();
    }

    /// <summary>
    /// Unlike the other transform setters, this does not call the changed handler.
    /// </summary>
    public void SetBaseTransform(Transform2D value)
    {
        baseTransform = value;
        ClearCombined();
    }

    /// <summary>
    /// Only non-null fields are copied, so the target keeps its own values where this shape has
    /// none; transforms and the path are cloned, the region is shared by reference, and brush,
    /// origin and fill mode are not copied.
    /// </summary>
    public void CopyTo(ShapeBase target)
    {
        if (transform != null)
        {
            target.transform = transform.Clone();
        }

        if (baseTransform != null)
        {
            target.baseTransform = baseTransform.Clone();
        }

        if (combinedTransform != null)
        {
            target.combinedTransform = combinedTransform.Clone();
        }

        if (clipRegion != null)
        {
            target.clipRegion = clipRegion;
        }

        if (clipPath != null)
        {
            target.clipPath = clipPath.Clone();
        }
    }

    protected virtual void ResetState()
    {
        transform = null;
        baseTransform = null;
        combinedTransform = null;
        clipRegion = null;
        clipPath = null;
    }

    protected void ClearCaches()
    {
        baseTransform = null;
        combinedTransform = null;
    }

    protected void ClearPending()
    {
        transform = null;
        combinedTransform = null;
    }

    protected void ClearCombined()
    {
        combinedTransform = null;
    }

    /// <summary>
    /// Called before each user-transform change, so the handler runs while the old state is still
    /// in place.
    /// </summary>
    private void RaiseChanged()
    {
        if (changedHandler != null)
        {
            changedHandler.Invoke();
        }
    }

    public delegate void ChangedHandler();
}
