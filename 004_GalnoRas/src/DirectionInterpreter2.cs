using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;

/// <summary>
/// Enum interpreter for north and south direction references
/// </summary>    
internal sealed class DirectionInterpreter2 : EnumInterpreterBase, IEnumValueInterpreter
{
    /// <summary>
    /// The dictionary mapping raw values to friendly versions
    /// </summary>
    private static readonly Dictionary<string, string> orientationRelation = new Dictionary<string, string>
        {
            { "N", "North" },
            { "S", "South" },
        };

    /// <summary>
    /// Gets the type of the interpreted value.
    /// </summary>
    /// <value>
    /// The interpreted type of the value.
    /// </value>
    public override MetadataPropertyType InterpretedValueType
    { 
        get
        {
            // Array descriptor types map to their element type. No descriptor, or any other type,
            // yields Empty.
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

    /// <summary>
    /// Core interpretation logic
    /// </summary>
    /// <param name="propertyValue">Value of MetadataProperty. Can be a primitive.</param>
    /// <returns>Evaluated value to be displayed in place of raw one.</returns>
    internal override PropertyValue ConvertToInterpretedValue(PropertyValue propertyValue)
    {
        // A raw value that is not a string gives null. A string other than exactly "N" or "S"
        // makes the dictionary indexer throw KeyNotFoundException.
        string value = propertyValue.RawValue as string;
        if (value != null)
        {
            return new PropertyValue(orientationRelation[value]);
        }

        return null;
    }

    /// <summary>
    /// Undoes value to raw.
    /// </summary>
    /// <param name="propertyValue">The evaluated value.</param>
    /// <returns>New <see cref="MetadataProperty"/> value</returns>
    internal override PropertyValue ConvertToSourceValue(PropertyValue propertyValue)
    {
        // Reverse lookup by a linear scan over the friendly names. The comparison is
        // case-sensitive, so "north", a non-string or an unknown word returns null.
        string value = propertyValue.RawValue as string;

        foreach (var kv in orientationRelation)
        {
            if (kv.Value == value)
            {
                return new PropertyValue(kv.Key);
            }
        }

        return null;
    }

    /// <summary>
    /// Metadata property with enum interpreter is being exported.
    /// The collection of friendly enum values is provided. It's up to the implementing code
    /// to choose what to do. Such property may remain unchanged or have its values modified,
    /// default enum value may be changed or added.
    /// In both cases, enum interpretation should be disabled for the property itself.
    /// </summary>
    public GalnoRas.Metadata.Common.IReadOnlyList<string> OutputValueRange { get; }
}
