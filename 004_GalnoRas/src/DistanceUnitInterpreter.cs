/*
 * Turns a one-letter distance unit code, stored as the first element of an array metadata value,
 * into its full name, and turns a full name back into its code. The interpreted type is the
 * element type of the descriptor's array type, so the array wrapping is dropped in both
 * directions.
 */
using System.Collections.Generic;
using GalnoRas.Metadata.Common;

internal sealed class DistanceUnitInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
    /// <summary>
    /// Codes map to display names, e.g. "N" reads as "Nautical Miles"; the reverse search in
    /// ConvertToSourceValue scans these same entries.
    /// </summary>
    private static readonly Dictionary<string, string> Units = new Dictionary<string, string>
    {
        { "K", "Kilometers" },
        { "M", "Miles" },
        { "N", "Nautical Miles" }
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
            // A missing descriptor or a non-array type yields Empty.
            return MetadataPropertyType.Empty;
        }
    }

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue value)
    {
        if (IsNonEmptyArray(value.RawValue))
        {
            // Only the first element is read, and an element that is not a string throws
            // InvalidCastException here.
            string key = (string)((System.Array)value.RawValue).GetValue(0);
            // A code that is not in Units throws KeyNotFoundException instead of returning null.
            return new PropertyValue(Units[key]);
        }
        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue value)
    {
        object rawValue = value.RawValue;
        foreach (KeyValuePair<string, string> pair in Units)
        {
            // Equals(object, object) needs an equal string, so "Miles" yields "M", while any other
            // text or a non-string value falls through to null.
            if (!Equals(pair.Value, rawValue))
            {
                continue;
            }
            return new PropertyValue(pair.Key);
        }
        return null;
    }

    public GalnoRas.Metadata.Common.IReadOnlyList<string> OutputValueRange { get; }
}
