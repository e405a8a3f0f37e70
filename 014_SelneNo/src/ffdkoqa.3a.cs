/*
 * Converts LineStackingStrategy to and from text, using the same four StringTable strings in both
 * directions. ToString rejects any other enum value with ArgumentException; TryParse lower-cases
 * the input and compares it exactly against those four strings.
 */
using System;
using Aspose.Css.Model.Type;

internal sealed class LineStackingStrategyConverter : EnumConverterBase<LineStackingStrategy>
{
	public override string ToString(LineStackingStrategy source)
	{
		switch (source)
		{
		case LineStackingStrategy.InlineLineHeight:
			return StringTable.GetString(1522940013);
		case LineStackingStrategy.BlockLineHeight:
			return StringTable.GetString(1522939972);
		case LineStackingStrategy.MaxHeight:
			return StringTable.GetString(1522939964);
		case LineStackingStrategy.GridHeight:
			return StringTable.GetString(1522939951);
		default:
			throw new ArgumentException(StringTable.GetString(1522930929));
		}
	}

	public override bool TryParse(string representation, out LineStackingStrategy parsed)
	{
		// ToLower uses the current culture, and a null representation throws
		// NullReferenceException rather than returning false.
		string text = representation.ToLower();
		if (!(text == StringTable.GetString(1522940013)))
		{
			if (!(text == StringTable.GetString(1522939972)))
			{
				if (!(text == StringTable.GetString(1522939964)))
				{
					if (!(text == StringTable.GetString(1522939951)))
					{
						// Unknown text returns false and leaves the default value.
						parsed = default(LineStackingStrategy);
						return false;
					}
					parsed = LineStackingStrategy.GridHeight;
					return true;
				}
				parsed = LineStackingStrategy.MaxHeight;
				return true;
			}
			parsed = LineStackingStrategy.BlockLineHeight;
			return true;
		}
		parsed = LineStackingStrategy.InlineLineHeight;
		return true;
	}
}
