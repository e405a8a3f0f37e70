/*
 * Holds one aspect-ratio media condition as a filter byte plus a Fraction, made only through the
 * three factory methods, which set filter 0 for exact, 1 for min and 2 for max. The printed name
 * and equality both depend on that byte, so one fraction under two filters gives two distinct
 * conditions.
 */
using System;

internal struct AspectRatioCondition : INamedEquatable, INamed, IEquatable<INamed>, IEquatable<AspectRatioCondition>
{
    private readonly byte _filter;
    private readonly Fraction _value;

    private AspectRatioCondition(byte filter, Fraction value)
    {
        _filter = filter;
        _value = value;
    }

    public bool IsMinimum() => _filter == 1;

    /// <summary>
    /// True only for the max filter, value 2.
    /// </summary>
    public bool IsHidden() => _filter == 2;

    private string GetName()
    {
        if (_filter == 1)
            return "min-aspect-ratio";

        if (_filter == 2)
            return "max-aspect-ratio";

        return "aspect-ratio";
    }

    public string ShortName() => _value.ToString();

    /// <summary>
    /// A min condition gives "min-aspect-ratio: " followed by the fraction's own text.
    /// </summary>
    public string FullName() => GetName() + ": " + ShortName();

    public bool Equals(INamed other)
    {
        if (other is AspectRatioCondition obj)
            return Equals(obj);

        return false;
    }

    public bool Equals(AspectRatioCondition other) => _filter == other._filter && _value == other._value;

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;

        return obj is AspectRatioCondition && Equals((AspectRatioCondition) obj);
    }

    public override int GetHashCode()
    {
        // The fraction's hash is scaled by 397 and then XORed with the filter, so exact, min and
        // max conditions on one fraction usually hash apart.
        var hashCode = _value.GetHashCode() * 397;
        hashCode ^= _filter.GetHashCode();
        return hashCode;
    }

    public static AspectRatioCondition CreateAspectRatio(Fraction value) => new AspectRatioCondition((byte) 0, value);

    public static AspectRatioCondition CreateMinAspectRatio(Fraction value) => new AspectRatioCondition((byte) 1, value);

    public static AspectRatioCondition CreateMaxAspectRatio(Fraction value) => new AspectRatioCondition((byte) 2, value);
}
