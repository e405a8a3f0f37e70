using System;
using Aspose.Css.Model.Type;
using Aspose.Css;
using Aspose.Css.Model;

/// <summary>
/// Extension to translate plain text keywords to TextOrientation
/// </summary>
internal sealed class TextOrientationConverter : EnumConverterBase<TextOrientation>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="TextOrientationConverter" /> class.
	/// </summary>
	public TextOrientationConverter()
	{
	}

	/// <summary>
	/// Converts <see cref="T:TextOrientation" /> structure to its external representaion (plain text)
	/// </summary>
	///<param name="sourceObject">The TextOrientation structure to convert</param>
	public override string ToString(TextOrientation sourceObject)
	{
		// Each value maps to the same string-table key that TryParse compares against, so the two
		// methods round-trip.
		switch (sourceObject)
		{
			case TextOrientation.MixedRight:
				return StringTable.GetString(1522938817);
			case TextOrientation.Upright:
				return StringTable.GetString(1522938805);
			case TextOrientation.SidewaysRight:
				return StringTable.GetString(1522938811);
			case TextOrientation.SidewaysLeft:
				return StringTable.GetString(1522938774);
			case TextOrientation.Sideways:
				return StringTable.GetString(1522938754);
			case TextOrientation.UseGlyphOrientation:
				return StringTable.GetString(1522938483);
			default:
				// Any value not listed, including the enum's default if it is not in the list,
				// throws instead of producing text.
				throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	/// <summary>
	/// Converts string data representation of keyword to <see cref="T:TextOrientation" /> object
	/// </summary>
	/// <param name="strValue"> string data representation of keyword</param>
	/// <param name="newValue">The string converted to <see cref="T:TextOrientation" /> structure</param>
	public override bool TryParse(string strValue, out TextOrientation newValue)
	{
		// Matching ignores case only as far as ToLower does, under the current culture, and a null
		// input throws NullReferenceException.
		var snippetInverseOperation = strValue.ToLower();
		if (snippetInverseOperation == StringTable.GetString(1522938817))
		{
		    newValue = TextOrientation.MixedRight;
			return true;
		}
		if (snippetInverseOperation == StringTable.GetString(1522938805))
		{
		    newValue = TextOrientation.Upright;
			return true;
		}
        if (snippetInverseOperation == StringTable.GetString(1522938811))
		{
		    newValue = TextOrientation.SidewaysRight;
			return true;
		}
        if (snippetInverseOperation == StringTable.GetString(1522938774))
		{
		    newValue = TextOrientation.SidewaysLeft;
			return true;
		}
        if (snippetInverseOperation == StringTable.GetString(1522938754))
		{
		    newValue = TextOrientation.Sideways;
			return true;
		}
        if (snippetInverseOperation == StringTable.GetString(1522938483))
		{
		    newValue = TextOrientation.UseGlyphOrientation;
			return true;
		}
	    // An unknown keyword throws rather than returning false, so callers cannot use the result
	    // to test input.
	    throw new ArgumentException(StringTable.GetString(1522930929));
	}
}
