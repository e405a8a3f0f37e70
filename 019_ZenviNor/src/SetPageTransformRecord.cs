/*
 * Models the EMF+ SetPageTransform record. The page unit is kept in the low byte exposed by the
 * base class and the scale in a float field. Equality, hashing and text output cover the base
 * state plus the scale.
 */
using System;

///<summary>
/// The EMF+ SetPageTransform record specifies the world-to-page unit transform for the current world transform.
///</summary>
internal sealed class SetPageTransformRecord : AttributeBase2
{
    private float scale;

    /// <summary>
    /// The EMF+ SetPageTransform record specifies the world-to-page unit transform for the current world transform.
    /// </summary>
    internal SetPageTransformRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusSetPageTransform);
    }

    internal MeasurementUnit ReadPageUnit()
    {
        return (MeasurementUnit)GetLowByte();
    }

    internal void WritePageUnit(MeasurementUnit unit)
    {
        SetLowByte((byte)unit);
    }

    internal float ReadScale()
    {
        return scale;
    }

    internal void WriteScale(float value)
    {
        scale = value;
    }

    /// <summary>
    /// Base state is compared first, then the scales through float.Equals, so two NaN scales count
    /// as equal.
    /// </summary>
    protected bool IsEqualTo(SetPageTransformRecord other)
    {
        if (AreEqual(other))
        {
            return ReadScale().Equals(other.ReadScale());
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        // Comparing exact runtime types keeps any other record type sharing the base from being
        // cast and compared here.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((SetPageTransformRecord)obj);
    }

    public override int GetHashCode()
    {
        // The base hash times 397 is combined by XOR with the scale's hash.
        int hash = base.GetHashCode() * 397;
        float value = ReadScale();
        return hash ^ value.GetHashCode();
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-922809085);
        string baseText = base.ToString();
        object unit = ReadPageUnit();
        return string.Format(format, (object)baseText, unit, (object)ReadScale());
    }

    /// <summary>
    /// Returns a fixed 4, the size of one float such as the scale.
    /// </summary>
    internal override int GetRecordSize()
    {
        return 4;
    }
}
