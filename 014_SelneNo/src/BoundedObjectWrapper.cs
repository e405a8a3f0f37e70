using System;
using SelneNo;

/// <summary>
/// Wraps an object together with its bounds.
/// </summary>
internal sealed class BoundedObjectWrapper : IObjectWithBounds
{
    /// <summary>
    /// Inner object
    /// </summary>
    private readonly TypedWeakReference<IObjectWithBounds> innerObject;

    /// <summary>
    /// The bounds
    /// </summary>
    private readonly Rectangle bounds;

    /// <summary>
    /// The object is held only through a weak reference, so the wrapper does not keep it alive by
    /// itself.
    /// </summary>
    public BoundedObjectWrapper(IObjectWithBounds obj, Rectangle bnds)
        : this(bnds)
    {
        this.innerObject = new TypedWeakReference<IObjectWithBounds>(obj);
    }

    /// <summary>
    /// Built from bounds alone, the wrapper has no inner reference. GetTarget then returns null,
    /// and equality falls back to reference identity.
    /// </summary>
    public BoundedObjectWrapper(Rectangle bnds)
    {
        this.bounds = bnds;
    }

    /// <summary>
    /// Gets the physical size of an object
    /// </summary>
    ///
    /// <value>
    /// The size.
    /// </value>
    public Size Size
    {
        get { return this.Bounds.Size; }
    }

    #region IObjectWithBounds Members

    /// <summary>
    /// Gets the boundary rectangle of an object
    /// </summary>
    ///
    /// <value>
    /// The boundary rectangle.
    /// </value>
    public Rectangle Bounds
    {
        get
        {
            return this.bounds;
        }
    }

    /// <summary>
    /// Gets the object width.
    /// </summary>
    ///
    /// <value>
    /// The width.
    /// </value>
    public int Width
    {
        get { return this.Bounds.Width; }
    }

    /// <summary>
    /// Gets the object height.
    /// </summary>
    ///
    /// <value>
    /// The height.
    /// </value>
    public int Height
    {
        get { return this.Bounds.Height; }
    }

    #endregion IObjectWithBounds Members

    /// <summary>
    /// Returns inner object
    /// </summary>
    ///
    /// <returns>
    /// The inner object.
    /// </returns>
    public IObjectWithBounds GetTarget()
    {
        // This returns null when the wrapper was built from bounds alone.
        TypedWeakReference<IObjectWithBounds> reference = this.innerObject;
        if (reference != null)
        {
            return reference.Target;
        }

        return null;
    }

    /// <summary>
    /// This matches Equals. Wrappers with an inner reference hash by bounds and that reference, and
    /// the others use identity hashing.
    /// </summary>
    public override int GetHashCode()
    {
        if (this.innerObject != null)
        {
            return this.Bounds.GetHashCode() ^ this.innerObject.GetHashCode();
        }

        return base.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        BoundedObjectWrapper other = null;
        BoundedObjectWrapper otherWithBoundsWrapper;
        if ((otherWithBoundsWrapper = obj as BoundedObjectWrapper) != null)
        {
            other = otherWithBoundsWrapper;
        }

        if (other != null)
        {
            // Two wrappers with inner references are equal only when both the references and the
            // bounds are equal. A wrapper without one equals only itself.
            return this.innerObject != null
                ? object.Equals(this.innerObject, other.innerObject) && this.Bounds == other.Bounds
                : base.Equals(obj);
        }
        return false;
    }
}
