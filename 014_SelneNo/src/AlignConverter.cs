/*
 * Converts between Align values and their text names. ToString maps each of the five members to a
 * string from StringTable and throws for any other value. TryParse lowercases its input and
 * compares it against the same five strings, so a name from ToString parses back to its member
 * whenever those stored names are lowercase.
 */
using Aspose.Css.Model.Type;
using System;

internal sealed class AlignConverter : EnumConverterBase<Align>
{
	public AlignConverter()
	{
	}

	public override string ToString(Align value)
	{
		switch (value)
		{
			case Align.Top:
			{
				return StringTable.GetString(1522928310);
			}
			case Align.Center:
			{
				return StringTable.GetString(1522928372);
			}
			case Align.Bottom:
			{
				return StringTable.GetString(1522928312);
			}
			case Align.Left:
			{
				return StringTable.GetString(1522928303);
			}
			case Align.Right:
			{
				return StringTable.GetString(1522928272);
			}
			default:
			{
				throw new ArgumentException(StringTable.GetString(1522930929));
			}
		}
	}

	public override bool TryParse(string text, out Align value)
	{
		// ToLower uses the current culture, and a null text throws here before any comparison.
		string lower = text.ToLower();
		if (lower == StringTable.GetString(1522928310))
		{
			value = Align.Top;
			return true;
		}
		if (lower == StringTable.GetString(1522928372))
		{
			value = Align.Center;
			return true;
		}
		if (lower == StringTable.GetString(1522928312))
		{
			value = Align.Bottom;
			return true;
		}
		if (lower == StringTable.GetString(1522928303))
		{
			value = Align.Left;
			return true;
		}
		if (lower == StringTable.GetString(1522928272))
		{
			value = Align.Right;
			return true;
		}
		// An unmatched name throws instead of returning false, so this method returns only true or
		// throws.
		throw new ArgumentException(StringTable.GetString(1522928160));
	}
}
