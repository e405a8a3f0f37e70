/*
 * Holds the pen and angles of an EMF+ DrawArc record and derives its fixed sizes from flag 14, the
 * compact flag. The size setters accept only the value that matches the current compact state, so
 * SetCompact has to be called before SetRecordSize or SetDataSize. Equality and hashing cover the
 * pen, start angle and sweep angle.
 */
using System.IO;

using System.Text;

using System;

internal sealed class DrawArcRecord : ObjectBase2
{
    private DrawingLayerBase pen;

    private float startAngle;

    private float sweepAngle;

    /// <summary>
    /// Tags every new instance as an EmfPlusDrawArc record.
    /// </summary>
    internal DrawArcRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusDrawArc);
    }

    /// <summary>
    /// Compact records report 16 bytes and others 24; SetRecordSize accepts only the matching
    /// value.
    /// </summary>
    internal override int GetRecordSize()
    {
        int result = 0;
        if (IsCompact())
        {
            result = 16;
        }
        else
        {
            result = 24;
        }

        return result;
    }

    /// <summary>
    /// For example, with compact false, 24 passes and 16 throws InvalidDataException.
    /// </summary>
    internal override void SetRecordSize(int size)
    {
        if (!IsCompact() && size == 24)
        {
            base.SetRecordSize(size);
            return;
        }

        if (IsCompact() && size == 16)
        {
            base.SetRecordSize(size);
            return;
        }

        throw new InvalidDataException(ResourceStrings2.GetString(-923352641));
    }

    public bool IsCompact()
    {
        return HasFlag(14);
    }

    public void SetCompact(bool value)
    {
        SetFlag(14, value);
    }

    internal byte GetHeaderByte()
    {
        return GetFlagsByte();
    }

    internal void SetHeaderByte(byte value)
    {
        SetFlagsByte(value);
    }

    /// <summary>
    /// Data size is 28 when compact and 36 otherwise, 12 more than the record size in both cases.
    /// </summary>
    internal override int GetDataSize()
    {
        int result = 0;
        if (!IsCompact())
        {
            result = 36;
        }
        else
        {
            result = 28;
        }

        return result;
    }

    internal override void SetDataSize(int size)
    {
        if (!IsCompact() && size == 36)
        {
            base.SetDataSize(size);
            return;
        }

        if (IsCompact() && size == 28)
        {
            base.SetDataSize(size);
            return;
        }

        throw new InvalidDataException(ResourceStrings2.GetString(-923352641));
    }

    public float GetStartAngle()
    {
        return startAngle;
    }

    public void SetStartAngle(float value)
    {
        startAngle = value;
    }

    public float GetSweepAngle()
    {
        return sweepAngle;
    }

    public void SetSweepAngle(float value)
    {
        sweepAngle = value;
    }

    public DrawingLayerBase GetPen()
    {
        return pen;
    }

    public void SetPen(DrawingLayerBase value)
    {
        pen = value;
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923732468);
        object[] args = new object[4];
        args[0] = base.ToString();
        args[1] = pen;
        args[2] = startAngle;
        args[3] = sweepAngle;
        return string.Format(format, args);
    }

    /// <summary>
    /// float.Equals treats two NaN angles as equal, unlike the == operator.
    /// </summary>
    protected bool ContentEquals(DrawArcRecord other)
    {
        if (!object.Equals(pen, other.pen))
        {
            return false;
        }

        if (!startAngle.Equals(other.startAngle))
        {
            return false;
        }

        return sweepAngle.Equals(other.sweepAngle);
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

        // Exact type comparison means only another DrawArcRecord can be equal.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return ContentEquals((DrawArcRecord)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // A null pen hashes as 0, consistent with object.Equals treating two null pens as
            // equal.
            int hash = pen != null ? pen.GetHashCode() : 0;
            return ((hash * 397) ^ startAngle.GetHashCode()) * 397 ^ sweepAngle.GetHashCode();
        }
    }

    /// <summary>
    /// The pen must be non-null here; the total is a fixed 8 plus the pen's own total size.
    /// </summary>
    internal override int GetTotalSize()
    {
        return 8 + pen.GetTotalSize();
    }
}
