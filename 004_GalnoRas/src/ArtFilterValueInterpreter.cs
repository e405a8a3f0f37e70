/*
 * Turns an integer-array property into a readable filter name by looking up its third element in a
 * fixed table. In the other direction it wraps a scalar value into a one-element array.
 * InterpretedValueType reports the scalar type that matches the descriptor's array type.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;

internal sealed class ArtFilterValueInterpreter : EnumInterpreterBase, IEnumValueInterpreter {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly System.Collections.Generic.Dictionary<int, string> FilterNames = new System.Collections.Generic.Dictionary<int, string>
		{ { 0, "Off" }, { 1, "Positive Film" }, { 2, "Light Skin Tone" }, { 3, "Dark Skin Tone" }, { 4, "Vivid Blue" }, { 5, "Vivid Green" }, { 6, "Vivid Red" }, { 7, "Color Accent" }, { 8, "Color Swap" }, { 9, "Custom" }, { 12, "Vivid" }, { 13, "Neutral" }, { 14, "Sepia" }, { 15, "B&W" } };

	public override MetadataPropertyType InterpretedValueType {
		get {
			// GetDescriptor is called once for the null check and again for the switch. When there
			// is no descriptor, the result is Empty.
			if (GetDescriptor() != null) {
				switch (GetDescriptor().Type) {
				// ByteArray and any type not listed fall through to Empty, because no scalar
				// counterpart is given for them.
				case MetadataPropertyType.ByteArray:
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
	
	internal override PropertyValue ConvertToInterpretedValue(PropertyValue original) {
		// The array must be a non-empty int[] with at least three elements, and its third value
		// must be a key in the table. For example, {5, 0, 14} gives "Sepia". A two-element array,
		// a long[], or a third value of 10 or 11 (not in the table) gives null.
		if (IsNonEmptyArray(original.RawValue) && original.Type == MetadataPropertyType.IntegerArray && ((int[])original.RawValue).Length > 2 && FilterNames.ContainsKey(((int[])original.RawValue)[2])) {
			return new PropertyValue(FilterNames[((int[])original.RawValue)[2]]);
		}

		return null;
	}
	
	internal override PropertyValue ConvertToSourceValue(PropertyValue interpteted)
	{
		// The value is wrapped, not turned back into a filter number, so "Sepia" becomes a
		// one-element string array. The casts unbox RawValue, so they throw if its runtime type
		// does not match Type. Other types return null.
		switch (interpteted.Type)
		{
			case MetadataPropertyType.Long:
				return new PropertyValue(new[] { (long)interpteted.RawValue });
			case MetadataPropertyType.Integer:
				return new PropertyValue(new[] { (int)interpteted.RawValue });
			case MetadataPropertyType.Double:
				return new PropertyValue(new[] { (double)interpteted.RawValue });
			case MetadataPropertyType.String:
				return new PropertyValue(new[] { (string)interpteted.RawValue });
			default:
				return null;
		}
	}
}
