using System.Collections.Generic;
using GalnoRas.Metadata.Common;

/// <summary>
/// Internally used class for the internal purposes.
/// </summary>
/// <remarks>It's not a part of the public API and may be changed or removed in the future releases.</remarks>
internal sealed class CompassDirectionInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
    /// <summary>
    /// Maps each stored single-letter reference code to its readable name. ConvertToSourceValue
    /// searches this map in reverse, so the names must stay unique.
    /// </summary>
    private static readonly Dictionary<string, string> BookColorNames = new Dictionary<string, string>
    {
        { "M", "Magnetic North" },
        { "T", "True North" }
    };

    public override MetadataPropertyType InterpretedValueType
    {
        get
        {
            // An array descriptor type is reported as its element type. A missing descriptor or a
            // non-array type yields Empty.
            if (this.GetDescriptor() != null)
            {
                switch (this.GetDescriptor().Type)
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
        if (this.IsNonEmptyArray(value.RawValue))
        {
            var internalValue = (string)((System.Array)value.RawValue).GetValue(0);
            // The dictionary indexer throws KeyNotFoundException for a code that is not in the
            // map.
            return new PropertyValue(BookColorNames[internalValue]);
        }

        return null;
    }

    internal override PropertyValue ConvertToSourceValue(PropertyValue value)
    {
        // Reverse lookup by name. A name not in the map, or a null raw value, returns null.
        foreach (KeyValuePair<string, string> pair in BookColorNames)
        {
            if (object.Equals(pair.Value, value.RawValue))
            {
                return new PropertyValue(pair.Key);
            }
        }

        return null; // not found
    }

    /// <summary>
    /// Gets a sequence of possible output values of the <see cref="IEnumValueInterpreter" /> instance.
    /// </summary>
    /// <value>The list of possible output values of the <see cref="IEnumValueInterpreter" />.</value>
    public GalnoRas.Metadata.Common.IReadOnlyList<string> OutputValueRange { get; }
}
