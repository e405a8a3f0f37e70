/*
 * Converts TextTransform values to and from strings held in the string table. ToString maps each
 * of the five named values to a table string and throws ArgumentException for any other value.
 * TryParse lowercases the input and compares it against table strings in a fixed order, returning
 * the first match.
 */
using System;
using System.Text;
using Aspose.Css.Model.Type;

/// <summary>
/// Enum convert strategy for <see cref="TextTransform" />
/// </summary>
internal sealed class TextTransformConverter : EnumConverterBase<TextTransform>
{
	public TextTransformConverter()
	{
	}

	public override string ToString(TextTransform enumValue)
	{
		switch (enumValue)
		{
			case TextTransform.Capitalize:
				return StringTable.GetString(1522938418);
			case TextTransform.Lowercase:
				return StringTable.GetString(1522938413);
			case TextTransform.None:
				return StringTable.GetString(1522938397);
			case TextTransform.Uppercase:
				return StringTable.GetString(1522938374);
			case TextTransform.FullWidth:
				return StringTable.GetString(1522941788);
			default:
				throw new System.ArgumentException(StringTable.GetString(1522930929));
		}
	}

	public override bool TryParse(string value, out TextTransform enumValue)
	{
		// Lowercasing first makes matching ignore case, so the table strings compared below are
		// matched in lowercase.
		string lowerValue = value.ToLower();
		if (lowerValue == StringTable.GetString(1522938614))
		{
			enumValue = TextTransform.Capitalize;
			return true;
		}
		if (lowerValue == StringTable.GetString(1522938593))
		{
			enumValue = TextTransform.Lowercase;
			return true;
		}
		if (lowerValue == StringTable.GetString(1522926715))
		{
			enumValue = TextTransform.None;
			return true;
		}
		if (lowerValue == StringTable.GetString(1522938577))
		{
			enumValue = TextTransform.Uppercase;
			return true;
		}
		// FullWidth is matched against the same table entry that ToString returns for it.
		if (lowerValue == StringTable.GetString(1522941788))
		{
			enumValue = TextTransform.FullWidth;
			return true;
		}
		// An unknown value returns false with the default enum value.
		enumValue = default(TextTransform);
		return false;
	}
}
