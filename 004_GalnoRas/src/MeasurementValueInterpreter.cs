/*
 * Maps stored one-letter measurement codes to readable labels and back, using a fixed two-entry
 * table. Reading takes the first element of an array value and looks up its label. Writing
 * searches the labels and returns the matching code, or null when none matches.
 * InterpretedValueType reports the element type of the descriptor's array type.
 */
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Metadata.Common;

internal sealed class MeasurementValueInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> measurementStates = new Dictionary<string, string>() {
                                                                            { "A", "Measurement Active" },
                                                                            { "V", "Measurement Void" }
                                                                        };

    public override MetadataPropertyType InterpretedValueType
    {
        get
        {
            if (this.GetDescriptor() != null)
            {
                // Each array type maps to its element type, so an IntegerArray descriptor gives
                // Integer. Any other type, or a missing descriptor, falls through to Empty.
                switch (this.GetDescriptor().Type)
                {
                    case MetadataPropertyType.IntegerArray:
                        return MetadataPropertyType.Integer;
                    case MetadataPropertyType.LongArray:
                        return MetadataPropertyType.Long;
                    case MetadataPropertyType.DoubleArray:
                        return MetadataPropertyType.Double;
                    case MetadataPropertyType.StringArray:
                        return MetadataPropertyType.String;
                }
            }

            return MetadataPropertyType.Empty;
        }
    }

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue batchValue)
    {
        string key;
        // Only element 0 is read and any later elements are ignored. When this check fails, the
        // method returns null.
        if (IsNonEmptyArray(batchValue.RawValue))
        {
            string unboxedValue = ((System.Array)batchValue.RawValue).GetValue(0) as string;
            key = unboxedValue;
            return new PropertyValue(measurementStates[key]);
        }

        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue propertyValue)
    {
        var outputValues = new[] { propertyValue.RawValue };
        // The reverse lookup scans the values, so "Measurement Void" gives "V". object.Equals on
        // strings needs an exact, case-sensitive match.
        foreach (var pair in measurementStates)
        {
            if (object.Equals(pair.Value, outputValues[0]))
            {
                return new PropertyValue(pair.Key);
            }
        }

        return null;
    }

    public GalnoRas.Metadata.Common.IReadOnlyList<string> OutputValueRange { get; }
}
