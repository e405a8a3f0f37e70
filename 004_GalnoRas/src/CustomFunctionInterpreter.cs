/*
 * Turns a packed custom-function flag value into readable text and back. ConvertToInterpretedValue
 * reads the first element of an integer array and joins the names of its set bits, looked up by
 * bit position in Functions. ConvertToSourceValue wraps a scalar into a one-element array of the
 * matching type, which mirrors the element type that InterpretedValueType derives from the
 * descriptor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Metadata.Common;

internal sealed class CustomFunctionInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
    /// <summary>
    /// Keys are bit positions, except -1, which names the all-clear value; bit 5 and bits above 7
    /// have no entry and are skipped.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Functions = new Dictionary<int, string>
    {
        { -1, "(none)" },
        { 0, "Monochrome" },
        { 1, "WB corrected" },
        { 2, "One-touch image quality" },
        { 3, "ISO expansion" },
        { 4, "Spot metering" },
        { 6, "Noise reduction" },
        { 7, "HDR" }
    };

    public override MetadataPropertyType InterpretedValueType
    {
        get
        {
            if (GetDescriptor() != null)
            {
                switch (GetDescriptor().Type)
                {
                    case MetadataPropertyType.LongArray:
                        return MetadataPropertyType.Long;
                    case MetadataPropertyType.IntegerArray:
                        return MetadataPropertyType.Integer;
                    case MetadataPropertyType.DoubleArray:
                        return MetadataPropertyType.Double;
                    case MetadataPropertyType.StringArray:
                        return MetadataPropertyType.String;
                }
            }
            // No descriptor, or a descriptor type that is not one of the four array types, yields
            // Empty.
            return MetadataPropertyType.Empty;
        }
    }

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue value)
    {
        if (IsNonEmptyArray(value.RawValue))
        {
            // Only the first element counts, and the raw value must be an int array or this cast
            // throws.
            int flags = ((int[])value.RawValue)[0];
            if (flags == 0)
            {
                return new PropertyValue(Functions[-1]);
            }
            // The binary string lists the most significant bit first, so the loop indexes it from
            // the end to make i the bit position. For example, flags 9 gives "1001", which has
            // bits 0 and 3 set, so the result is "Monochrome, ISO expansion". Flags with only
            // unnamed bits set, such as 32, give an empty string.
            string bits = Convert.ToString(flags, 2);
            string result = "";
            for (int i = 0; i < bits.Length; i++)
            {
                if (bits[bits.Length - 1 - i] == '1' && Functions.ContainsKey(i))
                {
                    result = result + Functions[i] + ", ";
                }
            }
            // result ends in ", " only when at least one set bit has a name.
            if (result.Length > 0)
            {
                result = result.Remove(result.Length - 2);
            }
            return new PropertyValue(result);
        }
        // A raw value that is not a non-empty array yields null instead of a text value.
        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue value)
    {
        switch (value.Type)
        {
            case MetadataPropertyType.Long:
                return new PropertyValue(new long[] { (long)value.RawValue });
            case MetadataPropertyType.Integer:
                return new PropertyValue(new int[] { (int)value.RawValue });
            case MetadataPropertyType.Double:
                return new PropertyValue(new double[] { (double)value.RawValue });
            case MetadataPropertyType.String:
                return new PropertyValue(new string[] { (string)value.RawValue });
            default:
                return null;
        }
    }
}
