using System;

internal sealed class PointMarker : AbstractIndexedEntity, System.IEquatable<PointMarker>
{
    private ElementNode2 index;

    [System.Runtime.CompilerServices.SpecialName]
    public override ElementNode2 GetIndex()
    {
        return this.index;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetIndex(ElementNode2 value)
    {
        this.index = value;
    }

    private ZenviNor.Point location;

    public ZenviNor.Point GetLocation()
    {
        return this.location;
    }

    public void SetLocation(ZenviNor.Point value)
    {
        this.location = value;
    }

    public Int32 GetX()
    {
        return this.location.X;
    }

    public void SetX(Int32 value)
    {
        this.location.X = value;
    }

    private Int32 size;

    [System.Runtime.CompilerServices.SpecialName]
    public override Int32 GetSize()
    {
        return this.size;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetSize(Int32 value)
    {
        this.size = value;
    }

    internal override ShallowCopyable Clone()
    {
        return (AbstractIndexedEntity)base.Clone();
    }

    /// <summary>
    /// True when size, X, index and location (X and Y) all match; otherwise the decision falls to
    /// the base Equals.
    /// </summary>
    public System.Boolean Equals(PointMarker other)
    {
        if (other == null)
        {
            return false;
        }

        if ((this.GetSize() == other.GetSize()) && (this.GetX() == other.GetX()))
        {
            // Index nodes are compared by reference here.
            if ((this.GetIndex() == other.GetIndex()))
            {
                var ownLocation = this.GetLocation();
                var otherLocation = other.GetLocation();
                if ((ownLocation.X == otherLocation.X) && (ownLocation.Y == otherLocation.Y))
                {
                    return true;
                }
            }
        }

        return base.Equals((System.Object)other);
    }

    public override System.Boolean Equals(System.Object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == (System.Object)obj)
        {
            return true;
        }

        if (GetType() != obj.GetType())
        {
            return false;
        }

        return this.Equals(obj as PointMarker);
    }

    public override System.Int32 GetHashCode()
    {
        // The hash is a product of size, X, the index hash and the location hash, so a zero in any
        // factor makes the hash zero; a null index counts as zero.
        var hashCode = this.GetSize();
        hashCode = hashCode.GetHashCode();
        var hashCode2 = this.GetX();

        hashCode = (hashCode * hashCode2.GetHashCode() * (this.GetIndex()?.GetHashCode() ?? 0));

        var hashCode3 = this.GetLocation();
        return (hashCode * hashCode3.GetHashCode());
    }
}
