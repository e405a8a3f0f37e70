/*
 * Holds a pie fill's start and sweep angles and its brush, plus a flag kept by the base class.
 * Equality and hashing use the key and all three fields, and GetSize adds the brush's size to 12.
 */
#pragma warning disable

/// <summary>
/// The fill pie record.
/// </summary>
internal sealed class FillPieRecord : KeyedEntity2
{
    private float startAngle;
    private float sweepAngle;
    private DrawingLayerBase brush;

    internal FillPieRecord()
    {
        SetRecordType(EmfPlusRecordType.EmfPlusFillPie);
    }

    /// <summary>
    /// Reads flag 14 of the base class's flags.
    /// </summary>
    internal bool GetExtraFlag()
    {
        return GetFlag(14);
    }

    internal void SetExtraFlag(bool value)
    {
        SetFlag(14, value);
    }

    public float GetStartAngle()
    {
        return startAngle;
    }

    /// <summary>
    /// Sets the start angle; negative angles are shifted by a full turn.
    /// </summary>
    public void SetStartAngle(float value)
    {
        // Only one full turn is added: -90 becomes 270, but -450 becomes -90 and stays negative.
        startAngle = value < 0f ? 360f + value : value;
    }

    public float GetSweepAngle()
    {
        return sweepAngle;
    }

    public void SetSweepAngle(float value)
    {
        // The sweep is stored as given, with no normalization.
        sweepAngle = value;
    }

    public DrawingLayerBase GetBrush()
    {
        return brush;
    }

    public void SetBrush(DrawingLayerBase value)
    {
        brush = value;
    }

    protected bool IsEqualTo(FillPieRecord other)
    {
        return GetKey() == other.GetKey()
            && startAngle.Equals(other.startAngle)
            && sweepAngle.Equals(other.sweepAngle)
            && object.Equals(brush, other.brush);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return IsEqualTo((FillPieRecord)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Mixes the same values that IsEqualTo compares, so equal records get equal hashes; a
            // null brush contributes 0.
            int hashCode = GetKey();
            hashCode = (hashCode * 397) ^ startAngle.GetHashCode();
            hashCode = (hashCode * 397) ^ sweepAngle.GetHashCode();
            hashCode = (hashCode * 397) ^ (brush != null ? brush.GetHashCode() : 0);
            return hashCode;
        }
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922810100), base.ToString(), startAngle, sweepAngle, brush);
    }

    internal override int GetSize()
    {
        // The brush must be set first; a null brush throws NullReferenceException here.
        return 12 + brush.GetSize();
    }
}
