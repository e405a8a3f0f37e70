/*
 * Tags itself as EmfPlusScaleWorldTransform on construction and holds two float values. Its
 * enabled state is kept in flag 13 of the base rather than in a field. Equality and hashing
 * combine the base state with both float values.
 */
using System;

internal sealed class WorldTransformRecord : AttributeBase2
{
    /// <summary>
    /// Storage dx
    /// </summary>
    private float offsetX;
    /// <summary>
    /// Storage dy
    /// </summary>
    private float offsetY;

    internal WorldTransformRecord()
    {
        this.SetTag(EmfPlusRecordType.EmfPlusScaleWorldTransform);
    }

    internal bool GetIsEnabled()
    {
        return this.HasFlag(13);
    }

    internal void SetIsEnabled(bool value)
    {
        this.SetFlag(13, value);
    }

    /// <summary>dx</summary>
    internal float GetOffsetX()
    {
        return this.offsetX;
    }

    /// <summary>dx</summary>
    internal void SetOffsetX(float dx)
    {
        this.offsetX = dx;
    }

    /// <summary>dy</summary>
    internal float GetOffsetY()
    {
        return this.offsetY;
    }

    /// <summary>dy</summary>
    internal void SetOffsetY(float dy)
    {
        this.offsetY = dy;
    }

    protected bool MatchesTransform(WorldTransformRecord other)
    {
        // The base AreEqual check runs first. Floats are then compared with Equals, so NaN matches
        // NaN.
        if (this.AreEqual(other) && this.GetOffsetX().Equals(other.GetOffsetX()))
        {
            return this.GetOffsetY().Equals(other.GetOffsetY());
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        // The runtime type must match exactly before the cast, so other AttributeBase2 types never
        // compare equal.
        return obj != null && (object.ReferenceEquals((object)this, obj) || !(obj.GetType() != this.GetType()) && this.MatchesTransform((WorldTransformRecord)obj));
    }

    /// <summary>
    /// Mixes the base hash with both values by multiplying by 397 and XORing.
    /// </summary>
    public override int GetHashCode() => (base.GetHashCode() * 397 ^ this.GetOffsetX().GetHashCode()) * 397 ^ this.GetOffsetY().GetHashCode();

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922809337), (object)base.ToString(), (object)this.GetIsEnabled(), (object)this.GetOffsetX(), (object)this.GetOffsetY());
    }

    internal override int GetTypeId() => 8;
}
