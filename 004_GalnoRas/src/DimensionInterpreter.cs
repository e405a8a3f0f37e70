/*
 * Translates a dimension code, held as the first element of an array property, into a readable
 * description and back again. Both directions use one shared static table. The forward path reads
 * only element 0, and the reverse path searches the table by description. An unknown code or
 * description yields null rather than an error.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Metadata.Common;

internal sealed class DimensionInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
    /// <summary>
    /// Hidden from the debugger's variable view. Keys are the raw codes and values are the text
    /// that ConvertToInterpretedValue returns, so "3" maps to "3-Dimensional Measurement".
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> dimensions =
        new Dictionary<string, string>{
        { "2", "2-Dimensional Measurement"},
        { "3", "3-Dimensional Measurement"}
        };

    public override MetadataPropertyType InterpretedValueType {
        get {
            if (this.GetDescriptor() != null) {
                // Array descriptor types report their element type, so a DoubleArray property is
                // interpreted as Double; ByteArray, any other type and a null descriptor all fall
                // through to Empty.
                switch (this.GetDescriptor().Type)
                {
                    case MetadataPropertyType.ByteArray:
                        break;
                    default:
                        break;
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
            return MetadataPropertyType.Empty;
        }
    }

    /// <summary>
    /// Returns null unless the value passes IsNonEmptyArray and its first element is a string and a known code.
    /// </summary>
    internal override PropertyValue ConvertToInterpretedValue(PropertyValue value)
    {
        if (this.IsNonEmptyArray(value.RawValue))
        {
            // Only element 0 is read; "as string" yields null for a non-string element, which the
            // next check turns into a null result.
            string rawValue = ((System.Array)value.RawValue).GetValue(0) as string;
            string description;
            if (rawValue != null && DimensionInterpreter.dimensions.TryGetValue(rawValue, out description))
                return new PropertyValue(description);
        }
        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue rawValue)
    {
        object holder = rawValue.RawValue;
        // Reverse lookup by description: "2-Dimensional Measurement" gives "2". Equals is called
        // on the table string, so a null or non-string raw value never matches and the method
        // returns null.
        foreach (KeyValuePair<string, string> keyValuePair in DimensionInterpreter.dimensions)
        {
            KeyValuePair<string, string> current = keyValuePair;
            if (current.Value.Equals(holder))
                return new PropertyValue(current.Key);
        }
        return null;
    }

    public IReadOnlyList<string> OutputValueRange { get; }
}
