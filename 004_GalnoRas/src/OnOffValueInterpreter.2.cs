/*
 * Turns an integer-array metadata value into an Off, On or n/a label taken from its fifth element.
 * It also wraps scalar values back into one-element arrays for storage.
 */
using GalnoRas.Metadata.Common;
using System.Collections.Generic;

internal sealed class OnOffValueInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>
	{
		{ 0, "Off" },
		{ 8, "On" },
		{ 65535, "n/a" },
	};

	public override MetadataPropertyType InterpretedValueType
	{
		get
		{
			// Reports the scalar element type of the descriptor's array type; a missing descriptor
			// or a non-array type gives Empty.
			if (GetDescriptor() != null)
			{
				switch (GetDescriptor().Type)
				{
					case MetadataPropertyType.LongArray:
					{
						return MetadataPropertyType.Long;
					}
					case MetadataPropertyType.IntegerArray:
					{
						return MetadataPropertyType.Integer;
					}
					case MetadataPropertyType.DoubleArray:
					{
						return MetadataPropertyType.Double;
					}
					case MetadataPropertyType.StringArray:
					{
						return MetadataPropertyType.String;
					}
				}
			}
			return MetadataPropertyType.Empty;
		}
	}

	internal override PropertyValue ConvertToInterpretedValue(PropertyValue rawValue)
	{
		// Only integer arrays with at least five elements are interpreted. Every other raw value gives null.
		if (!IsNonEmptyArray(rawValue.RawValue))
		{
			return null;
		}
		if (rawValue.Type != MetadataPropertyType.IntegerArray)
		{
			return null;
		}
		int[] values = (int[])rawValue.RawValue;
		if (values.Length < 5)
		{
			return null;
		}
		// The code is read from index 4; for example {1, 2, 3, 4, 8} yields "On" and {0, 0, 0, 0,
		// 3} yields null.
		int value = values[4];
		if (!s_names.ContainsKey(value))
		{
			return null;
		}
		return new PropertyValue(s_names[value]);
	}

	internal override PropertyValue ConvertToSourceValue(PropertyValue typedValue)
	{
		// Each scalar type becomes a one-element array of the same type, so Integer 8 becomes
		// int[] {8}; any other type gives null.
		switch (typedValue.Type)
		{
			case MetadataPropertyType.Long:
			{
				return new PropertyValue(new long[1] { (long)typedValue.RawValue });
			}
			case MetadataPropertyType.Integer:
			{
				return new PropertyValue(new int[1] { (int)typedValue.RawValue });
			}
			case MetadataPropertyType.Double:
			{
				return new PropertyValue(new double[1] { (double)typedValue.RawValue });
			}
			case MetadataPropertyType.String:
			{
				return new PropertyValue(new string[1] { (string)typedValue.RawValue });
			}
			default:
			{
				return null;
			}
		}
	}
}
