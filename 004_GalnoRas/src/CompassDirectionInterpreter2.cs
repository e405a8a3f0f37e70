/*
 * Converts between a one-letter bearing reference code and its readable description using one
 * shared table, and reports the element type of the descriptor's array type.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;

/// <summary>
/// Interprets value of CompassBearingRef.
/// </summary>
internal sealed class CompassDirectionInterpreter2 : EnumInterpreterBase, IEnumValueInterpreter
{
	/// <summary>
	/// Maps each stored code to its description; both conversion directions read this table.
	/// </summary>
	private static readonly Dictionary<string, string> EnumDescriptions = new Dictionary<string, string>
	{
		{ "M", "Magnetic North" },
		{ "T", "True North" }
	};
	
	/// <summary>
	/// Gets the type of the interpreted value.
	/// </summary>
	public override MetadataPropertyType InterpretedValueType
	{
		get
		{
			// An array type maps to its element type, e.g. StringArray gives String; any other
			// type, or no descriptor, gives Empty.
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
			return MetadataPropertyType.Empty;
		}
	}

	/// <inheritdoc />
	internal override PropertyValue ConvertToInterpretedValue(PropertyValue raw)
	{
		if (IsNonEmptyArray(raw.RawValue))
		{
			// Only the first element is read; a code not in the table makes the indexer throw
			// KeyNotFoundException.
			var rawString = (string)((Array)raw.RawValue).GetValue(0);
			return new PropertyValue(EnumDescriptions[rawString]);
		}
		return null;
	}

	/// <inheritdoc />
	internal override PropertyValue ConvertToSourceValue(PropertyValue userValue)
	{
		// Reverse lookup by linear scan, e.g. "True North" returns "T"; text matching no
		// description returns null.
		foreach (var kvp in EnumDescriptions)
		{
			if (Equals(kvp.Value, userValue.RawValue))
			{
				return new PropertyValue(kvp.Key);
			}
		}
		return null;
	}

	/// <summary>
	/// Gets the possible byte values.
	/// </summary>
	public GalnoRas.Metadata.Common.IReadOnlyList<string> OutputValueRange { get; }
}
