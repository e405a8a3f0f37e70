/*
 * Translates between one-letter speed unit codes and readable unit names in both directions, using
 * one static table. The interpreted value type follows the element type of the descriptor's array
 * type. Interpretation reads the first element of an array raw value. Conversion back finds the
 * table entry whose name equals the value.
 */
using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class SpeedUnitInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> speedUnits = new Dictionary<string, string>
    {
        { "K", "km/h" },
        { "M", "mph" },
        { "N", "knots" }
    };

    public override MetadataPropertyType InterpretedValueType
    {
        get
        {
            // Returns the element type of the descriptor's array type. A byte array, any other
            // type or a missing descriptor gives Empty.
            if (this.GetDescriptor() != null)
            {
                switch (this.GetDescriptor().Type)
                {
                    case MetadataPropertyType.ByteArray:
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

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue value)
    {
        if (IsNonEmptyArray(value.RawValue))
        {
            // Only the first element is used, so a raw value of { "M" } gives "mph". A code not in
            // the table, or a non-string element (null key), makes the indexer throw.
            string key = ((System.Array)value.RawValue).GetValue(0) as string;
            return new PropertyValue(speedUnits[key]);
        }
        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue value)
    {
        var rawValue = value.RawValue;
        // This is a reverse lookup by linear scan. For example, "knots" gives "N", and an
        // unmatched value gives null.
        foreach (KeyValuePair<string, string> item in speedUnits)
        {
            if (Equals(item.Value, rawValue))
            {
                return new PropertyValue(item.Key);
            }
        }
        return null;
    }

    public GalnoRas.Metadata.Common.IReadOnlyList<string> OutputValueRange
    {
        get;
    }
}
