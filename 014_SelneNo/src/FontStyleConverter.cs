/*
 * Maps FontStyle values to and from keyword strings taken from StringTable. ToString and TryParse
 * use the same three table entries, so a round trip returns the input value.
 */
using Aspose.Css.Model.Type;
using System;

internal sealed class FontStyleConverter : EnumConverterBase<FontStyle>
{
	public FontStyleConverter()
	{
	}

	public override string ToString(FontStyle value)
	{
		switch(value)
		{
			case FontStyle.Italic:
				return StringTable.GetString(1522941348);
			case FontStyle.Normal:
				return StringTable.GetString(1522927038);
			case FontStyle.Oblique:
				return StringTable.GetString(1522941355);
			default:
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// Matching is done on the lowercased input. An unrecognised string throws instead of returning
	/// false.
	/// </summary>
	public override bool TryParse(string value, out FontStyle result)
	{
		string lowered = value.ToLower();
		if (lowered == StringTable.GetString(1522941348))
		{
			result = FontStyle.Italic;
			return true;
		}
		if (lowered == StringTable.GetString(1522927038))
		{
			result = FontStyle.Normal;
			return true;
		}
		if (lowered == StringTable.GetString(1522941355))
		{
			result = FontStyle.Oblique;
			return true;
		}
		throw new ArgumentException(StringTable.GetString(1522930929));
	}
}
