/*
 * Maps XMP array properties to typed metadata arrays. The descriptor's element type decides which
 * array kind is reported. Conversion back builds an XmpArray of that element type with the
 * descriptor's array type, turning doubles into fractions for rational elements.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Xmp;

/// <summary>
/// Converts XMP arrays to and from typed array values.
/// </summary>
internal sealed class XmpArrayInterpreter : ValueInterpreter
{
    /// <inheritdoc />
    public override MetadataPropertyType InterpretedValueType
    {
        get
        {
            var valueType = this.GetXmpDescriptor().GetValueType();

            if (valueType == typeof(XmpInteger))
            {
                return MetadataPropertyType.LongArray;
            }

            if (valueType == typeof(XmpReal) || valueType == typeof(XmpRational))
            {
                return MetadataPropertyType.DoubleArray;
            }

            if (valueType == typeof(XmpText))
            {
                return MetadataPropertyType.StringArray;
            }

            // Any other element type is reported as Empty and has no conversion below.
            return MetadataPropertyType.Empty;
        }
    }

    private XmpPropertyDescriptor GetXmpDescriptor()
    {
        return (XmpPropertyDescriptor)this.GetDescriptor();
    }

    /// <summary>
    /// Each branch needs both the descriptor's element type and the value's array kind to match;
    /// any other pairing returns null.
    /// </summary>
    internal override PropertyValue ConvertToSourceValue(PropertyValue value)
    {
        // Integer elements accept IntegerArray as well as LongArray, though the type reported
        // above is LongArray.
        if (this.GetXmpDescriptor().GetValueType() == typeof(XmpInteger) && value.Type == MetadataPropertyType.IntegerArray)
        {
            return XmpArray.From(value.ToArray<int>(), this.GetXmpDescriptor().GetArrayType());
        }

        if (this.GetXmpDescriptor().GetValueType() == typeof(XmpInteger) && value.Type == MetadataPropertyType.LongArray)
        {
            return XmpArray.FromLongs(value.ToArray<long>(), this.GetXmpDescriptor().GetArrayType());
        }

        if (this.GetXmpDescriptor().GetValueType() == typeof(XmpReal) && value.Type == MetadataPropertyType.DoubleArray)
        {
            return XmpArray.From(value.ToArray<double>(), this.GetXmpDescriptor().GetArrayType());
        }

        if (this.GetXmpDescriptor().GetValueType() == typeof(XmpText) && value.Type == MetadataPropertyType.StringArray)
        {
            return XmpArray.From(value.ToArray<string>(), this.GetXmpDescriptor().GetArrayType());
        }

        // Rational elements take the same DoubleArray kind as real ones; each double is
        // approximated by a numerator and denominator from RationalApproximation before it is
        // wrapped.
        if (this.GetXmpDescriptor().GetValueType() == typeof(XmpRational) && value.Type == MetadataPropertyType.DoubleArray)
        {
            var values = value.ToArray<double>();
            var rationals = new XmpRational[values.Length];

            for (var i = 0; i < values.Length; i++)
            {
                RationalApproximation.Fraction fraction = RationalApproximation.ToFraction(values[i]);
                rationals[i] = new XmpRational(fraction.GetNumerator(), fraction.GetDenominator());
            }

            var arrayType = this.GetXmpDescriptor().GetArrayType();
            // Array covariance lets the rational array be passed as XmpValueBase items without
            // copying.
            XmpValueBase[] items = rationals;

            return new XmpArray(arrayType, items);
        }

        return null;
    }
}
