using System;

internal sealed class ModeTextConverter2 : ValueConverter<FontFamily>
{
	/// <summary>
	/// Converts enum value to its string value.
	/// </summary>
	/// <param name="enumValue">Enum value</param>
	/// <returns>The enum value string representation</returns>
	public override string Encode(FontFamily enumValue)
	{
		// Values outside the four listed members throw instead of falling back to a default.
		switch (enumValue)
		{
			case FontFamily.Serif:
				return StringDecoder.DecodeString(312694298);
			case FontFamily.SansSerif:
				return StringDecoder.DecodeString(312699953);
			case FontFamily.Monospace:
				return StringDecoder.DecodeString(312700865);
			case FontFamily.Decorative:
				return StringDecoder.DecodeString(312700881);
			default:
				throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
		}
	}

	/// <summary>
	/// Converts string name value to the Enum object value.
	/// </summary>
	/// <param name="stringValue">String value</param>
	/// <param name="enumValue">Enum value</param>
	/// <returns><c>True</c> value if the enum value is successfully converted from given string.</returns>
	public override bool TryParse(string stringValue, out FontFamily enumValue)
	{
		// Lowercasing makes the match case-insensitive; a null string throws here.
		string value = stringValue.ToLower();
		// Encode and TryParse use the same decoded names, so encoding then parsing returns the
		// original member.
		if (value == StringDecoder.DecodeString(312694298))
		{
			enumValue = FontFamily.Serif;
			return true;
		}
		if (value == StringDecoder.DecodeString(312699953))
		{
			enumValue = FontFamily.SansSerif;
			return true;
		}
		if (value == StringDecoder.DecodeString(312700865))
		{
			enumValue = FontFamily.Monospace;
			return true;
		}
		if (value == StringDecoder.DecodeString(312700881))
		{
			enumValue = FontFamily.Decorative;
			return true;
		}
		// Unknown names throw, so this method never returns false.
		throw new System.ArgumentException(StringDecoder.DecodeString(312690325));
	}
}

[Tag]
internal sealed class ConfigDefaults2
{
	/// <summary>
	/// PrimaryKey and SecondaryKey decode the same id and therefore hold equal strings.
	/// </summary>
	public static readonly string PrimaryKey = StringDecoder.DecodeString(312607342);
	public static readonly string SecondaryKey = StringDecoder.DecodeString(312607342);
	public static readonly string TertiaryKey = StringDecoder.DecodeString(312607308);
	public static readonly int SizeA = 26;
	public static readonly int SizeB = 11;
}
