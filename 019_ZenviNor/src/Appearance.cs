/// <summary>
/// Holds a pen and a brush as two forms of one value: whichever is missing is converted from the
/// other through GeometryConverter3 on first request, and setting one discards the other. A
/// resolved Transform2 is built lazily from the default that CreateDefault supplies plus any
/// overrides, and it stays cached until an override or default change clears it. Each override
/// mutator calls the change callback before it mutates anything. Transform, offset and filter are
/// stored and returned as given, with no effect on the cached values.
/// </summary>
internal abstract class Appearance
{
    public delegate void ChangeCallback();

    /// <summary>
    /// May be null, in which case NotifyChange does nothing.
    /// </summary>
    private readonly ChangeCallback changeCallback;

    private Transform2 overrides;
    private Transform2 defaultTransform;
    private Transform2 resolved;
    private StoreHandle pen;
    private ShapeGroup brush;
    private Transform3 transform;
    private Vector3D2 offset;
    private PolygonFillMode filter;

    protected abstract Transform2 CreateDefault();

    public Appearance(ChangeCallback changeCallback)
    {
        InitializeFields();
        this.changeCallback = changeCallback;
    }

    public StoreHandle GetPen()
    {
        // Conversion happens only when no pen is cached, and its result stays cached, so later
        // calls skip it until SetPen or SetBrush runs.
        if (pen == null && brush != null)
        {
            pen = GeometryConverter3.ToBuffer(brush);
        }

        if (pen == null)
        {
            return null;
        }

        // Hands out the result of Clone rather than the cached pen itself.
        return pen.Clone();
    }

    public void SetPen(StoreHandle value)
    {
        pen = value;
        // Clearing brush makes the next GetBrush rebuild it from this pen.
        brush = null;
    }

    public ShapeGroup GetBrush()
    {
        if (pen != null && brush == null)
        {
            brush = GeometryConverter3.ToPath(pen);
        }

        // Unlike GetPen, this returns the cached instance itself.
        return brush;
    }

    public void SetBrush(ShapeGroup value)
    {
        // Clearing pen makes the next GetPen rebuild it from this brush.
        pen = null;
        brush = value;
    }

    public bool IsPenUnset()
    {
        return pen == null;
    }

    public bool IsBrushUnset()
    {
        return brush == null;
    }

    public Transform2 GetResolved()
    {
        // Built once: ayos on the default, then ayoh with the overrides when there are any; later
        // calls reuse it until ClearResolved, ClearOverrides or ClearCaches empties it.
        if (resolved == null)
        {
            Transform2 prototype = GetDefault().ayos();

            if (overrides != null)
            {
                prototype.ayoh(overrides);
            }

            resolved = prototype;
        }

        return resolved.ayos();
    }

    public Transform2 GetDefault()
    {
        if (defaultTransform == null)
        {
            defaultTransform = CreateDefault();
        }

        return defaultTransform;
    }

    private Transform2 GetOrCreateOverrides()
    {
        if (overrides == null)
        {
            overrides = new Transform2();
        }

        return overrides;
    }

    public Transform3 GetTransform()
    {
        return transform;
    }

    public void SetTransform(Transform3 value)
    {
        transform = value;
    }

    public Vector3D2 GetOffset()
    {
        return offset;
    }

    public void SetOffset(Vector3D2 value)
    {
        offset = value;
    }

    public PolygonFillMode GetFilter()
    {
        return filter;
    }

    public void SetFilter(PolygonFillMode value)
    {
        filter = value;
    }

    public void ResetState()
    {
        // The callback runs first, and then the overrides and the resolved transform are dropped,
        // so the next GetResolved uses the default alone.
        NotifyChange();
        ClearOverrides();
    }

    public void AddOverride(Transform2 matrix, MatrixOrder order)
    {
        NotifyChange();
        GetOrCreateOverrides().ayoh(matrix, order);
        // Every override change clears resolved, so the next GetResolved rebuilds it with the new
        // overrides.
        ClearResolved();
    }

    public void AddScalarOverride(float amount, bool append)
    {
        NotifyChange();
        // When append is true this passes MatrixOrder.Append; when it is false, Prepend.
        GetOrCreateOverrides().ayoi(amount, append ? MatrixOrder.Append : MatrixOrder.Prepend);
        ClearResolved();
    }

    public void AddVectorOverride(float x, float y, bool append)
    {
        NotifyChange();
        GetOrCreateOverrides().ayof(x, y, append ? MatrixOrder.Append : MatrixOrder.Prepend);
        ClearResolved();
    }

    public void AddOffsetOverride(float x, float y, bool append)
    {
        NotifyChange();
        GetOrCreateOverrides().ayog(x, y, append ? MatrixOrder.Append : MatrixOrder.Prepend);
        ClearResolved();
    }

    public void SetOverrides(Transform2 value)
    {
        NotifyChange();
        overrides = value;
        ClearResolved();
    }

    public void SetDefault(Transform2 value)
    {
        // Unlike the override setters, this does not call the change callback.
        defaultTransform = value;
        ClearResolved();
    }

    /// <summary>
    /// Copies only the fields that are set; null fields leave the target's values as they are,
    /// except that copied overrides drop the target's resolved transform and a copied pen drops
    /// its brush. Transform, offset and filter are not copied.
    /// </summary>
    public void CopyTo(Appearance target)
    {
        if (overrides != null)
        {
            target.overrides = overrides.ayos();
            target.resolved = null;
        }

        if (defaultTransform != null)
        {
            target.defaultTransform = defaultTransform.ayos();
        }

        // This runs after the overrides block, so a resolved transform on the source replaces the
        // null set there.
        if (resolved != null)
        {
            target.resolved = resolved.ayos();
        }

        if (pen != null)
        {
            // SetPen also clears target.brush; the next block sets it again when this instance has
            // a brush.
            target.SetPen(pen.Clone());
        }

        if (brush != null)
        {
            target.brush = brush.Clone();
        }
    }

    /// <summary>
    /// The constructor calls this before changeCallback is assigned, so an override runs before any
    /// derived constructor body.
    /// </summary>
    protected virtual void InitializeFields()
    {
        overrides = null;
        defaultTransform = null;
        resolved = null;
        pen = null;
        brush = null;
    }

    protected void ClearCaches()
    {
        // Dropping the default makes the next GetDefault call CreateDefault again.
        defaultTransform = null;
        resolved = null;
    }

    protected void ClearOverrides()
    {
        overrides = null;
        resolved = null;
    }

    protected void ClearResolved()
    {
        resolved = null;
    }

    private void NotifyChange()
    {
        if (changeCallback != null)
        {
            changeCallback();
        }
    }
}
