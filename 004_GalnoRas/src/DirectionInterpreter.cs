/*
 * Maps a one-letter hemisphere code to its full word and back, for metadata properties whose raw
 * value is an array. The interpreted type is the element type of the descriptor's array type.
 */
using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class DirectionInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> HemisphereValues =
        new Dictionary<string, string>()
        {
            {"E", "East" },
            {"W", "West"}
        };

    public override MetadataPropertyType InterpretedValueType
    {
        get
        {
            if (GetDescriptor() != null)
            {
                switch (GetDescriptor().Type)
                {
                    // Byte arrays report Empty, as do a missing descriptor and any type not listed
                    // here.
                    case MetadataPropertyType.ByteArray: return MetadataPropertyType.Empty;
                    case MetadataPropertyType.LongArray: return MetadataPropertyType.Long;
                    case MetadataPropertyType.IntegerArray: return MetadataPropertyType.Integer;
                    case MetadataPropertyType.DoubleArray: return MetadataPropertyType.Double;
                    case MetadataPropertyType.StringArray: return MetadataPropertyType.String;
                }
            }

            return MetadataPropertyType.Empty;
        }
    }

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue value)
    {
        if (this.IsNonEmptyArray(value.RawValue))
        {
            // Only the first array element is read, so a raw value of {"W", ...} becomes "West". A
            // first element that is not a string, or any string other than E or W, makes the
            // dictionary lookup throw.
            return new PropertyValue(HemisphereValues[((System.Array)value.RawValue).GetValue(0) as string]);
        }
        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue value)
    {
        var rawValue = value.RawValue;
        // This reverse lookup scans both pairs, so "East" gives "E"; a value that matches neither
        // pair gives null.
        foreach (var v in HemisphereValues)
        {
            if (Equals(v.Value, rawValue))
            {
                return new PropertyValue(v.Key);
            }
        }
        return null;
    }

    public GalnoRas.Metadata.Common.IReadOnlyList<string> OutputValueRange { get; }
}
