/*
 * Turns a metering-mode bit field into readable text and wraps plain values into one-element
 * arrays for storage. Only the first element of an array raw value is decoded.
 * InterpretedValueType reports the scalar type matching the descriptor's array type.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Common;

internal sealed class MeteringModeInterpreter : EnumInterpreterBase, IEnumValueInterpreter
{
	private static readonly Dictionary<int, string> MeteringModeDictionary = new Dictionary<int, string>
	{
		{ -1, "(none)" },
		{ 0, "Evaluative" },
		{ 1, "Partial" },
		{ 2, "Spot" },
		{ 3, "Center-weighted" }
	};

	internal override PropertyValue ConvertToInterpretedValue(PropertyValue A_0)
	{
		// Raw values that are not non-empty arrays give null.
		if (IsNonEmptyArray(A_0.RawValue))
		{
			string text = string.Empty;
			int key = 0;
			// The cast assumes an int array; other array types throw InvalidCastException.
			int num = ((int[])A_0.RawValue)[0];
			// Zero has no set bits, so it maps to the "(none)" entry rather than to an empty
			// string.
			if (num == 0)
			{
				return new PropertyValue(MeteringModeDictionary[-1]);
			}
			// Binary digits are read right to left (least significant first) and the key counts
			// up from 0. Bits without a name are skipped. For example, 5
			// gives "101", which selects keys 0 and 2: "Evaluative, Spot".
			string text2 = Convert.ToString(num, 2);
			for (int i = 0; i < text2.Length; i++)
			{
				if (text2[text2.Length - 1 - i] == '1' && MeteringModeDictionary.ContainsKey(key))
				{
					text = text + MeteringModeDictionary[key] + ", ";
				}
				key++;
			}
			// The trailing ", " exists only when at least one named bit was set.
			if (text.Length > 0)
			{
				// If only unnamed bits are set, e.g. 16, the result is an empty string.
				text = text.Remove(text.Length - 2);
			}
			return new PropertyValue(text);
		}
		return null;
	}

	internal override PropertyValue ConvertToSourceValue(PropertyValue A_0)
	{
		// Each scalar is unboxed to its exact type and wrapped in a one-element array. Any other
		// type gives null.
		return A_0.Type switch
		{
			MetadataPropertyType.Long => new PropertyValue(new long[1]
			{
				(long)A_0.RawValue
			}), 
			MetadataPropertyType.Integer => new PropertyValue(new int[1]
			{
				(int)A_0.RawValue
			}), 
			MetadataPropertyType.Double => new PropertyValue(new double[1]
			{
				(double)A_0.RawValue
			}), 
			MetadataPropertyType.String => new PropertyValue(new string[1]
			{
				(string)A_0.RawValue
			}), 
			_ => null, 
		};
	}

	public override MetadataPropertyType InterpretedValueType
	{
		get
		{
			// Without a descriptor, or with a non-array type, the result is Empty.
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
}
