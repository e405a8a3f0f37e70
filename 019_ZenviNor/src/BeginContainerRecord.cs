/*
 * Models a container-begin record: on top of ItemBase's header it carries a measurement unit kept
 * in the record flags, two FloatRect3 tags and a 32-bit value. Equality and hashing cover the tags
 * and the 32-bit value, and GetSize derives the body length from the tags plus four bytes.
 */
using System;
using System.Text;

internal sealed class BeginContainerRecord : ItemBase
{
    private FloatRect3 startTag;

    private FloatRect3 endTag;

    private uint dataSize;

    /// <summary>
    /// Sets the record type once, so every instance reports itself as EmfPlusBeginContainer.
    /// </summary>
    internal BeginContainerRecord()
    {
        SetRecordType(EmfPlusRecordType.EmfPlusBeginContainer);
    }

    /// <summary> A enumeration member that describes a unit of measurement used by the record that is being defined.</summary>
    internal MeasurementUnit ReadType()
    {
        return (MeasurementUnit)GetFlags();
    }

    /// <summary>
    /// The unit is narrowed to a byte and stored in the flags, so ReadType gets it back by casting
    /// the flags.
    /// </summary>
    internal void WriteType(MeasurementUnit value)
    {
        SetFlags((byte)value);
    }

    internal FloatRect3 GetStartTag()
    {
        return startTag;
    }

    internal void SetStartTag(FloatRect3 value)
    {
        startTag = value;
    }

    internal FloatRect3 GetEndTag()
    {
        return endTag;
    }

    internal void SetEndTag(FloatRect3 value)
    {
        endTag = value;
    }

    /// <summary> A 32-bit unsigned integer that describes the location of the container on the EMF+ object level stack.</summary>
    internal uint GetDataSize()
    {
        return dataSize;
    }

    internal void SetDataSize(uint value)
    {
        dataSize = value;
    }

    protected bool EqualsCore(BeginContainerRecord other)
    {
        if (!object.Equals(GetStartTag(), other.GetStartTag()))
        {
            return false;
        }
        if (!object.Equals(GetEndTag(), other.GetEndTag()))
        {
            return false;
        }
        return GetDataSize() == other.GetDataSize();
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
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return EqualsCore((BeginContainerRecord)obj);
    }

    public override int GetHashCode()
    {
        // A null tag hashes as 0. Each step multiplies the running value by 397 and XORs in the
        // next field, so both tags and the size all shape the result.
        int num = ((GetStartTag() == null) ? 0 : GetStartTag().GetHashCode());
        int num2 = num * 397;
        int num3 = ((GetEndTag() == null) ? 0 : GetEndTag().GetHashCode());
        return ((num2 ^ num3) * 397) ^ (int)GetDataSize();
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-923732351), base.ToString(), ReadType(), GetStartTag(), GetEndTag(), GetDataSize());
    }

    /// <summary>
    /// Adds each tag's GetKind value to 4 for the 32-bit size field. Both tags must be set, because
    /// each one is dereferenced here.
    /// </summary>
    internal override int GetSize()
    {
        return GetStartTag().GetKind() + GetEndTag().GetKind() + 4;
    }
}
