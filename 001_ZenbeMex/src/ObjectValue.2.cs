/*
 * Wraps a single constant object together with a type chosen by AccessorRules, and answers
 * type-specific queries from that stored type.
 */
using System;

/// <summary>
/// Holds a value of type <see cref="System.Object"/>.
/// </summary>
/// <remarks>
/// <para>
/// This class is immutable.
/// </para>
/// </remarks>
internal sealed class ObjectValue : IDataNode
{
    private readonly object value;

    private ObjectValue(Type type, Object value) : base(type)
    {
        this.value = value;
    }

    internal static readonly ObjectValue NullValue = new ObjectValue(typeof(Object), null);

    /// <summary>
    /// The value must not be null, because GetType is called on it; null is represented by
    /// NullValue.
    /// </summary>
    internal static ObjectValue FromObject(Object value)
    {
        return new ObjectValue(AccessorRules.cxmz(value.GetType()), value);
    }

    public override object GetValue()
    {
        return value;
    }

    internal override MemberKind GetValueKind()
    {
        return MemberKind.aezt;
    }

    internal override PackageIndex AsWry()
    {
        // Returns null unless the stored type is exactly PackageIndex.
        if (bllp() != typeof(PackageIndex))
            return null;
        return (PackageIndex)value;
    }

    internal override bool IsConstant()
    {
        return true;
    }

    internal override Object GetRawValue()
    {
        return value;
    }

    public override bool IsNull()
    {
        return value == null;
    }

    internal override bool IsDefaultNumber()
    {
        // The conditions are evaluated left to right, so the conversion to double runs only for
        // non-null values that are not Char. A stored 0 that passes the first two checks yields
        // true.
        return blma()
               && !bllv()
               && bllr() != TypeCode.Char
               && value != null && TypeCodeConverter.ToDouble(value, bllr()) == 0;
    }
}
