using System;

/// <summary>
/// Converts path element types to and from their string codes.
/// </summary>
internal sealed class ModeConverter : EnumConverterBase<SerializablePathType4>
{
	/// <summary>
	/// Gets the string code of the specified path element type.
	/// </summary>
	/// <param name="obj">An object to encode.</param>
	/// <returns>The string code of the value.</returns>
	/// <exception cref="ArgumentException">Unknown <see cref="SerializablePathType4"/> value.</exception>
	public override string Encode(SerializablePathType4 obj)
	{
		// Encoding always yields upper-case letters; the single-letter codes match the SVG path
		// command letters for these element kinds.
		switch (obj)
		{
			case SerializablePathType4.Move: return "M";
			case SerializablePathType4.Line: return "L";
			case SerializablePathType4.Curve: return "C";
			case SerializablePathType4.CurveTo: return "Q";
			case SerializablePathType4.Close: return "Z";
		}
		throw new ArgumentException("Unknown SerializablePathType4 value.");
	}

	/// <summary>
	/// Gets the path element type from its string code.
	/// </summary>
	/// <param name="str">The string code to decode.</param>
	/// <param name="value">Decoded result object.</param>
	/// <exception cref="ArgumentException">Unknown path type.</exception>
	public override bool TryParse(string str, out SerializablePathType4 value)
	{
		// Lower-casing makes decoding case-insensitive, so "M" and "m" both decode to Move; a null
		// string throws before the switch.
		switch (str.ToLower())
		{
			case "m":
				value = SerializablePathType4.Move;
				return true;
			case "l": 
				value = SerializablePathType4.Line; 
				return true;
			case "c": 
				value = SerializablePathType4.Curve; 
				return true;
			case "q": 
				value = SerializablePathType4.CurveTo; 
				return true;
			case "z":
				value = SerializablePathType4.Close;
				return true;
		}

		// An unknown code throws instead of returning false, so callers never see a false result
		// from this method.
		throw new ArgumentException("Unknown path type.");
	}
}
