/// <summary>
/// Pairs a rectangle with an optional wrapped object, and Size, Width and Height all read from the
/// stored bounds. With a target, equality and hashing combine the holder and the bounds; without
/// one, both fall back to object's default reference-based behaviour.
/// </summary>
internal sealed class BoundedObjectWrapper : SelneNo.IObjectWithBounds
{
    private readonly ImageHolder<SelneNo.IObjectWithBounds> holder;
    private readonly SelneNo.Rectangle bounds;

    public BoundedObjectWrapper(SelneNo.IObjectWithBounds target, SelneNo.Rectangle bounds) : this(bounds)
    {
        this.holder = new ImageHolder<SelneNo.IObjectWithBounds>(target);
    }

    public BoundedObjectWrapper(SelneNo.Rectangle bounds)
    {
        this.bounds = bounds;
    }

    public SelneNo.IObjectWithBounds Unwrap()
    {
        // Returns null for instances built from bounds alone, since holder is then never assigned.
        return holder == null ? null : holder.apby();
    }

    public SelneNo.Size Size
    {
        get
        {
            return Bounds.Size;
        }
    }

    public SelneNo.Rectangle Bounds
    {
        get
        {
            return bounds;
        }
    }

    public int Width
    {
        get
        {
            return Bounds.Width;
        }
    }

    public int Height
    {
        get
        {
            return Bounds.Height;
        }
    }

    public override int GetHashCode()
    {
        if (holder != null)
        {
            return Bounds.GetHashCode() ^ holder.GetHashCode();
        }
        else
        {
            return base.GetHashCode();
        }
    }

    public override bool Equals(object obj)
    {
        BoundedObjectWrapper other = obj as BoundedObjectWrapper;

        if (other == null)
        {
            return false;
        }

        if (holder != null)
        {
            // object.Equals defers to ImageHolder's Equals when both holders are set and gives
            // false when only the other wrapper's holder is null.
            return object.Equals(holder, other.holder) && this.Bounds == other.Bounds;
        }
        else
        {
            return base.Equals(obj);
        }
    }
}
