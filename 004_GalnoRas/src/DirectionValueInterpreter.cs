/*
 * Translates a direction code held as the first element of an array value into a readable name,
 * and translates a name back into its code. Reading takes element 0 of a non-empty raw array and
 * looks it up in a two-entry table. Writing searches the same table by name. The reported
 * interpreted type is the single-element counterpart of the descriptor's array type.
 */
using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class DirectionValueInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> directions = new Dictionary<string, string>()
    {
        { "M", "Magnetic North" },
        { "T", "True North" }
    };

    public override MetadataPropertyType InterpretedValueType
    {
        get
        {
            var descriptor = this.GetDescriptor();

            if (descriptor != null)
            {
                // Each array type maps to its element type because only one element is
                // interpreted; for example, StringArray yields String. Any other type, or a null
                // descriptor, gives Empty.
                switch (descriptor.Type)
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
            return MetadataPropertyType.Empty;
        }
    }

    internal override PropertyValue ConvertToInterpretedValue(PropertyValue value)
    {
        if (IsNonEmptyArray(value.RawValue))
        {
            // Only the first element is read. A code missing from the table makes the dictionary
            // indexer throw KeyNotFoundException, and a non-string element makes the cast throw.
            string key = (string)((System.Array)value.RawValue).GetValue(0);
            return new PropertyValue(directions[key]);
        }

        // Values that fail the non-empty array check yield null.
        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue value)
    {
        object rawValue = value.RawValue;
        // This is a reverse lookup by linear scan over the table's values, so "True North" returns
        // "T". An unmatched or null raw value falls through to null.
        foreach (KeyValuePair<string, string> pair in directions)
        {
            if (!object.Equals(pair.Value, rawValue))
            {
                continue;
            }

            return new PropertyValue(pair.Key);
        }

        return null;
    }

    public GalnoRas.Metadata.Common.IReadOnlyList<string> OutputValueRange { get; }
}
