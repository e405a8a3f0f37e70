/*
 * Holds a path, a location and a kind as a key with value equality. Equals and GetHashCode use all
 * three, and Clone copies the path so the copy can change on its own.
 */
using System;
using ZenbeMex;
using ZenbeMex.Settings;

internal sealed class CompositeKey5
{
    public CompositeKey5()
    {
    }

    public override bool Equals(object d)
    {
        if (d == this)
        {
            return true;
        }
        if (!ArgumentGuard.AreEquivalent(this, d))
        {
            return false;
        }
        CompositeKey5 other = (CompositeKey5)d;
        return other.GetKind() == this.GetKind() && other.GetLocation() == this.GetLocation() && object.Equals(other.GetPath(), this.GetPath());
    }

    public override int GetHashCode()
    {
        // A null path adds nothing, so keys with null paths hash only by location and kind; this
        // matches Equals, where object.Equals treats two null paths as equal.
        int num = 0;
        if (this.GetPath() != null)
        {
            num ^= this.GetPath().GetHashCode();
        }
        num ^= this.GetLocation().GetHashCode();
        return num ^ this.GetKind().GetHashCode();
    }

    internal CompositeKey5 Clone()
    {
        CompositeKey5 clone = (CompositeKey5)base.MemberwiseClone();
        // MemberwiseClone shares the path reference, so the path is cloned here to keep the copy's
        // path separate from this one's.
        if (this.path != null)
        {
            clone.path = this.path.Clone();
        }
        clone.location = this.location;
        clone.kind = this.kind;
        return clone;
    }

    internal ParameterGroup GetPath()
    {
        return this.path;
    }

    internal void SetPath(ParameterGroup d)
    {
        this.path = d;
    }

    internal ShapeLayer GetLocation()
    {
        return this.location;
    }

    internal void SetLocation(ShapeLayer d)
    {
        this.location = d;
    }

    internal ContentControlType GetKind()
    {
        return this.kind;
    }

    internal void SetKind(ContentControlType d)
    {
        this.kind = d;
    }

    private ParameterGroup path;

    private ShapeLayer location;

    private ContentControlType kind;
}
