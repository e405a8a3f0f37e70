/*
 * Parses, prints and applies a tag made of numbers, each followed by a letter: m, y, w or v.
 * IndexOf reads digit runs and stores each run in the field its trailing letter selects. ToString
 * writes the set fields back as text. Accept passes month and year values within range to the
 * document's style, and writes data at the width and variant positions.
 */
using System.Text;

internal sealed class LayerTag : NumericFormatBase
{
	/// <summary>
	/// -10 marks month and year as unset, and -1 does the same for width and variant. ToString
	/// omits any field still holding its unset value.
	/// </summary>
	private int month = -10;

	private int width = -1;

	private int variant = -1;

	private int year = -10;

	public override string GetName()
	{
		return "N";
	}

	public int GetMonth()
	{
		return month;
	}

	public void SetMonth(int value)
	{
		month = value;
	}

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	/// <summary>
	/// Skips the first two characters and ignores any character that is neither a letter nor a
	/// digit. Digits left after the last letter are dropped. For "xx3m12w" it sets month 3 and
	/// width 12 and returns 12. Variant is returned only when width is unset, and 0 when both are
	/// unset. Fields set by earlier calls persist.
	/// </summary>
	public override int IndexOf(string id)
	{
		id = id.Substring(2);
		StringBuilder stringBuilder = new StringBuilder();
		char[] array = id.ToCharArray();
		foreach (char c in array)
		{
			if (char.IsLetter(c))
			{
				ApplyNumber(c, stringBuilder);
				stringBuilder = new StringBuilder();
			}
			else if (char.IsDigit(c))
			{
				stringBuilder.Append(c);
			}
		}
		if (width > -1)
		{
			return width;
		}
		if (variant > -1)
		{
			return variant;
		}
		return 0;
	}

	public override void Accept(IDocumentState data)
	{
		// Month is applied only in the range 0–5 and the other fields only in 0–32767; values
		// outside these ranges are ignored.
		if (month >= 0 && month <= 5)
		{
			data.GetStyle().SetMonth(month);
		}
		if (year >= 0 && year <= 32767)
		{
			data.GetStyle().SetYear(year);
		}
		if (width >= 0 && width <= 32767)
		{
			data.WriteBytes(GetData(), width, true);
		}
		if (variant >= 0 && variant <= 32767)
		{
			data.WriteBytes(GetData(), variant, true);
		}
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
		stringBuilder.Append("N");
		if (month != -10)
		{
			stringBuilder.Append(month);
			stringBuilder.Append('m');
		}
		if (year != -10)
		{
			stringBuilder.Append(year);
			stringBuilder.Append('y');
		}
		if (width != -1)
		{
			stringBuilder.Append(width);
			stringBuilder.Append('w');
		}
		if (variant != -1)
		{
			stringBuilder.Append(variant);
			stringBuilder.Append('v');
		}
		// Uppercases the last suffix letter. Month 3 and width 12 print as "N3m12W" after the
		// separator. With no fields set the output ends in "N", which is left unchanged.
		char c = stringBuilder[stringBuilder.Length - 1];
		if (char.IsLower(c))
		{
			stringBuilder.Replace(c, char.ToUpper(c), stringBuilder.Length - 1, 1);
		}
		return stringBuilder.ToString();
	}

	private void ApplyNumber(char chr, StringBuilder number)
	{
		// A letter with no digits before it changes nothing. Letters other than m, y, w and v
		// consume the digit run without storing it, because the caller starts a new builder after
		// every letter.
		if (number.Length == 0)
		{
			return;
		}
		if (chr == 'M' || chr == 'm')
		{
			month = int.Parse(number.ToString());
		}
		else if (chr == 'W' || chr == 'w')
		{
			width = int.Parse(number.ToString());
		}
		else if (chr == 'Y' || chr == 'y')
		{
			year = int.Parse(number.ToString());
		}
		else if (chr == 'V' || chr == 'v')
		{
			variant = int.Parse(number.ToString());
		}
	}

	public int GetYear()
	{
		return year;
	}

	public void SetYear(int value)
	{
		year = value;
	}
}
