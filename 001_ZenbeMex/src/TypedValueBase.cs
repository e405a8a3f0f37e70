/*
 * Base for typed converters that produce Asn1Object values. Every conversion path ends in Cast,
 * which passes the value through when it is an instance of the type returned by aupb and throws
 * otherwise. ResolveTarget and ResolveSource throw unless a subclass overrides them. The
 * dimensions range runs from 0 to upperValue and is fixed at construction.
 */
using System;

internal abstract class TypedValueBase : ResultBase
{
    internal readonly RangeSpec dimensions;

    internal TypedValueBase(Type itemType, int upperValue) : base(itemType)
    {
        dimensions = RangeSpec.achb(0, upperValue);
    }

    internal Asn1Object Cast(Asn1Object value)
    {
        // A null value is not an instance of any type, so it fails this check.
        if (aupb().IsInstanceOfType(value))
            return value;
        throw new InvalidOperationException(StringTable.cgza(1246002104) +
            StringUtil.GetTypeName(value));
    }

    internal virtual Asn1Object ResolveTarget(BinaryValue value)
    {
        throw new InvalidOperationException(StringTable.cgza(1246002086));
    }

    internal virtual Asn1Object ResolveSource(ValueList2 values)
    {
        throw new InvalidOperationException(StringTable.cgza(1246002033));
    }

    internal Asn1Object FromBytes(byte[] value)
    {
        return Cast(Asn1Object.bqoy(value));
    }

    /// <summary>
    /// Unlike Evaluate, the source is first passed through ExpressionFactory2.eopk before bqrl
    /// runs.
    /// </summary>
    internal Asn1Object ConvertWith(ValueSource2 value, bool apply)
    {
        return Cast(ExpressionFactory2.eopk(value).bqrl(apply, this));
    }

    internal Asn1Object Evaluate(ValueSource2 value, bool apply)
    {
        return Cast(value.bqrl(apply, this));
    }

    internal RangeSpec GetDimensions()
    {
        return dimensions;
    }
}
