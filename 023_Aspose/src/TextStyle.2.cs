/*
 * Holds a flat set of values (a bounds object, eight ints, four uints, two bounds records, a
 * transform, header flags and a color profile) on top of a ScaleStateBase built from a
 * ReadContext, and gives it value equality. Equals and GetHashCode both cover every field in the
 * same order, together with the inherited d check and the base hash.
 */
using System;

internal sealed class TextStyle : ScaleStateBase
{
    /// <summary>
    /// The reference-typed fields (bounds, both records, transform, colorProfile) may be null;
    /// equality and hashing both accept null.
    /// </summary>
    private BoundingRect bounds;

    private int value1;

    private int value2;

    private int value3;

    private int value4;

    private BoundsRecord record;

    private int value5;

    private int value6;

    private AffineRecord transform;

    private BoundsRecord secondRecord;

    private HeaderFlags flags;

    private uint field1;

    private uint field2;

    private uint field3;

    private uint field4;

    private int value7;

    private int value8;

    private ColorProfile2 colorProfile;

    /// <summary>
    /// Only the context reaches the base; every field starts at zero or null until its setter runs.
    /// </summary>
    internal TextStyle(ReadContext context)
        : base(context)
    {
    }

    internal BoundingRect GetBounds()
    {
        return bounds;
    }

    internal void SetBounds(BoundingRect value)
    {
        bounds = value;
    }

    internal int GetValue1()
    {
        return value1;
    }

    internal void SetValue1(int value)
    {
        value1 = value;
    }

    internal int GetValue2()
    {
        return value2;
    }

    internal void SetValue2(int value)
    {
        value2 = value;
    }

    internal int GetValue3()
    {
        return value3;
    }

    internal void SetValue3(int value)
    {
        value3 = value;
    }

    internal int GetValue4()
    {
        return value4;
    }

    internal void SetValue4(int value)
    {
        value4 = value;
    }

    internal BoundsRecord GetRecord()
    {
        return record;
    }

    internal void SetRecord(BoundsRecord value)
    {
        record = value;
    }

    internal int GetValue5()
    {
        return value5;
    }

    internal void SetValue5(int value)
    {
        value5 = value;
    }

    internal int GetValue6()
    {
        return value6;
    }

    internal void SetValue6(int value)
    {
        value6 = value;
    }

    internal AffineRecord GetTransform()
    {
        return transform;
    }

    internal void SetTransform(AffineRecord value)
    {
        transform = value;
    }

    internal BoundsRecord GetSecondRecord()
    {
        return secondRecord;
    }

    internal void SetSecondRecord(BoundsRecord value)
    {
        secondRecord = value;
    }

    internal HeaderFlags GetFlags()
    {
        return flags;
    }

    internal void SetFlags(HeaderFlags value)
    {
        flags = value;
    }

    internal uint GetField1()
    {
        return field1;
    }

    internal void SetField1(uint value)
    {
        field1 = value;
    }

    internal uint GetField2()
    {
        return field2;
    }

    internal void SetField2(uint value)
    {
        field2 = value;
    }

    internal uint GetField3()
    {
        return field3;
    }

    internal void SetField3(uint value)
    {
        field3 = value;
    }

    internal uint GetField4()
    {
        return field4;
    }

    internal void SetField4(uint value)
    {
        field4 = value;
    }

    internal int GetValue7()
    {
        return value7;
    }

    internal void SetValue7(int value)
    {
        value7 = value;
    }

    internal int GetValue8()
    {
        return value8;
    }

    internal void SetValue8(int value)
    {
        value8 = value;
    }

    internal ColorProfile2 GetColorProfile()
    {
        return colorProfile;
    }

    internal void SetColorProfile(ColorProfile2 value)
    {
        colorProfile = value;
    }

    /// <summary>
    /// Called from Equals after the null and type checks, so other is never null here.
    /// </summary>
    protected bool AreEqual(TextStyle other)
    {
        // Value fields compare with == and references with object.Equals, so two nulls match and
        // null against non-null does not; the inherited d check runs first and a false there skips
        // every field.
        if (base.d((ReadContext)other) && object.Equals(bounds, other.bounds) && value1 == other.value1 && value2 == other.value2 && value3 == other.value3 && value4 == other.value4 && object.Equals(record, other.record) && value5 == other.value5 && value6 == other.value6 && object.Equals(transform, other.transform) && object.Equals(secondRecord, other.secondRecord) && flags == other.flags && field1 == other.field1 && field2 == other.field2 && field3 == other.field3 && field4 == other.field4 && value7 == other.value7 && value8 == other.value8)
        {
            return object.Equals(colorProfile, other.colorProfile);
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // The same reference short-circuits before any field comparison.
        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        // An exact runtime type match, which for this sealed class means another TextStyle, so the
        // cast below cannot fail.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return AreEqual((TextStyle)obj);
    }

    public override int GetHashCode()
    {
        // Each step multiplies the running hash by 397 and XORs in the next field, in the order
        // AreEqual uses, with null references adding 0; overflow wraps in the default unchecked
        // context. Example: running value 1 and value1 = 5 give 397 ^ 5 = 392.
        int num = (base.GetHashCode() * 397) ^ ((bounds != null) ? bounds.GetHashCode() : 0);
        num = (num * 397) ^ value1;
        num = (num * 397) ^ value2;
        num = (num * 397) ^ value3;
        num = (num * 397) ^ value4;
        num = (num * 397) ^ ((record != null) ? record.GetHashCode() : 0);
        num = (num * 397) ^ value5;
        num = (num * 397) ^ value6;
        num = (num * 397) ^ ((transform != null) ? transform.GetHashCode() : 0);
        num = (num * 397) ^ ((secondRecord != null) ? secondRecord.GetHashCode() : 0);
        // Unsigned values are reinterpreted bit for bit, so field1 = 0xFFFFFFFF contributes -1.
        num = (num * 397) ^ (int)(uint)flags;
        num = (num * 397) ^ (int)field1;
        num = (num * 397) ^ (int)field2;
        num = (num * 397) ^ (int)field3;
        num = (num * 397) ^ (int)field4;
        num = (num * 397) ^ value7;
        num = (num * 397) ^ value8;
        return (num * 397) ^ ((colorProfile != null) ? colorProfile.GetHashCode() : 0);
    }
}
