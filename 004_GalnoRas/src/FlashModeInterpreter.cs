/*
 * Turns a flash-mode value into readable text by treating the first element of an int array as a
 * bit field. Each set bit whose position is a table key adds that label. The reverse direction
 * wraps a scalar into a one-element array of the matching type, and InterpretedValueType reports
 * that scalar type for the descriptor's array type.
 */
using System;
using System.Collections.Generic;

internal sealed class FlashModeInterpreter : EnumInterpreterBase, GalnoRas.Metadata.Common.IEnumValueInterpreter
{
    /// <summary>
    /// Keys 0 to 14 are bit positions in the flag value. The -1 entry is used only when the whole
    /// value is zero.
    /// </summary>
    private static readonly Dictionary<int, string> dictionary = new Dictionary<int, string>
    {
        {
            -1,
            "(none)"
        },
        {
            0,
            "Manual"
        },
        {
            1,
            "TTL"
        },
        {
            2,
            "A-TTL"
        },
        {
            3,
            "E-TTL"
        },
        {
            4,
            "FP sync enabled"
        },
        {
            7,
            "2nd-curtain sync used"
        },
        {
            11,
            "FP sync used"
        },
        {
            13,
            "Built-in"
        },
        {
            14,
            "External"
        }
    };

    /// <summary>
    /// Maps each array property type to its element type. It is Empty when there is no descriptor
    /// or its type is not one of the four array types.
    /// </summary>
    public override GalnoRas.Metadata.Common.MetadataPropertyType InterpretedValueType
    {
        get
        {
            if (GetDescriptor() != null)
            {
                switch (GetDescriptor().Type)
                {
                    case GalnoRas.Metadata.Common.MetadataPropertyType.LongArray:
                        return GalnoRas.Metadata.Common.MetadataPropertyType.Long;
                    case GalnoRas.Metadata.Common.MetadataPropertyType.IntegerArray:
                        return GalnoRas.Metadata.Common.MetadataPropertyType.Integer;
                    case GalnoRas.Metadata.Common.MetadataPropertyType.DoubleArray:
                        return GalnoRas.Metadata.Common.MetadataPropertyType.Double;
                    case GalnoRas.Metadata.Common.MetadataPropertyType.StringArray:
                        return GalnoRas.Metadata.Common.MetadataPropertyType.String;
                }
            }
            return GalnoRas.Metadata.Common.MetadataPropertyType.Empty;
        }
    }

    internal override GalnoRas.Metadata.Common.PropertyValue ConvertToInterpretedValue(GalnoRas.Metadata.Common.PropertyValue value)
    {
        if (IsNonEmptyArray(value.RawValue))
        {
            // Only the first element is interpreted, and the cast requires the raw value to be an
            // int array.
            int num = ((int[])value.RawValue)[0];
            if (num == 0)
            {
                return new GalnoRas.Metadata.Common.PropertyValue(dictionary[-1]);
            }
            // Example: num = 9 is "1001" in binary. After reversing, bits 0 and 3 are set, giving
            // "Manual, E-TTL". Set bits with no entry, such as bit 5, add nothing.
            char[] array = Convert.ToString(num, 2).ToCharArray();
            // Reversing puts the least significant bit at index 0, so the character index equals
            // the bit position.
            Array.Reverse(array);
            string text2 = new string(array);
            // Counts bit positions and stays equal to i, so it is the key looked up for each set
            // bit.
            int symbol = 0;
            string text3 = "";
            for (int i = 0; i < text2.Length; i++)
            {
                string name;
                if (text2[i] == '1' && dictionary.TryGetValue(symbol, out name))
                {
                    text3 = text3 + name + ", ";
                }
                symbol++;
            }
            // Drops the trailing ", ". The text is empty here only when none of the set bits has a
            // table entry.
            if (text3.Length >= 2)
            {
                text3 = text3.Remove(text3.Length - 2);
            }
            return new GalnoRas.Metadata.Common.PropertyValue(text3);
        }
        // Anything other than a non-empty array gives null rather than an empty text.
        return null;
    }

    /// <summary>
    /// Inverse of the interpretation above: a scalar becomes a one-element array of the same
    /// element type. Types outside the four handled ones give null.
    /// </summary>
    internal override GalnoRas.Metadata.Common.PropertyValue ConvertToSourceValue(GalnoRas.Metadata.Common.PropertyValue value)
    {
        switch (value.Type)
        {
            case GalnoRas.Metadata.Common.MetadataPropertyType.Long:
                return new GalnoRas.Metadata.Common.PropertyValue(new long[1] { (long)value.RawValue });
            case GalnoRas.Metadata.Common.MetadataPropertyType.Integer:
                return new GalnoRas.Metadata.Common.PropertyValue(new int[1] { (int)value.RawValue });
            case GalnoRas.Metadata.Common.MetadataPropertyType.Double:
                return new GalnoRas.Metadata.Common.PropertyValue(new double[1] { (double)value.RawValue });
            case GalnoRas.Metadata.Common.MetadataPropertyType.String:
                return new GalnoRas.Metadata.Common.PropertyValue(new string[1] { (string)value.RawValue });
            default:
                return null;
        }
    }
}
