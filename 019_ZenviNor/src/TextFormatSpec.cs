/*
 * A delimited text-format element that holds pitch, height, width, stack type, tilt and font
 * index, each defaulting to -10 as an unset marker, plus bold and italic flags. IndexOf parses a
 * string of number-letter pairs into these fields, and ToString writes the set ones back in the
 * same form. Accept applies them to the document header. Stack types 1 and 5 also turn bold on,
 * and tilts 1 to 7 turn italic on.
 */
using System.Text;

internal sealed class TextFormatSpec : DelimitedElement
{
	private bool bold;

	private bool italic;

	/// <summary>
	/// The value -10 marks a field as unset. ToString skips it, and Accept's range checks ignore an
	/// unset height, width, tilt or font index.
	/// </summary>
	private int pitch = -10;

	private float height = -10f;

	private float width = -10f;

	private int stackType = -10;

	private int tilt = -10;

	private int fontIndex = -10;

	public TextFormatSpec()
	{
	}

	public override string GetName()
	{
		return ResourceStrings2.GetString(-923423722);
	}

	public int GetPitch()
	{
		return pitch;
	}

	public void SetPitch(int value)
	{
		pitch = value;
	}

	public float GetHeight()
	{
		return height;
	}

	public void SetHeight(float value)
	{
		height = value;
	}

	public float GetWidth()
	{
		return width;
	}

	public void SetWidth(float value)
	{
		width = value;
	}

	public int GetStackType()
	{
		return stackType;
	}

	public void SetStackType(int value)
	{
		stackType = value;
		// Stack type 1 or 5 also sets bold, but no value ever clears it.
		UpdateBoldFromStackType();
	}

	public int GetTilt()
	{
		return tilt;
	}

	public void SetTilt(int value)
	{
		tilt = value;
	}

	public int GetFontIndex()
	{
		return fontIndex;
	}

	public void SetFontIndex(int value)
	{
		fontIndex = value;
	}

	public bool GetBold()
	{
		return bold;
	}

	public void SetBold(bool value)
	{
		bold = value;
	}

	public bool GetItalic()
	{
		return italic;
	}

	public void SetItalic(bool value)
	{
		italic = value;
	}

	public override int IndexOf(string str)
	{
		// ParseDelimiter sees the full string, and then the first two characters are dropped
		// before the pairs are parsed.
		ParseDelimiter(str);
		str = str.Substring(2);
		StringBuilder stringBuilder = new StringBuilder();
		// Digits, signs and dots accumulate in the buffer, and each letter consumes the number
		// before it and starts a fresh buffer. Other characters are ignored. For a remainder of
		// "12h3.5vb", height becomes 12, width becomes 3.5 and tilt becomes 0.
		foreach (char c in str.ToCharArray())
		{
			if (char.IsLetter(c))
			{
				ParseValue(c, stringBuilder);
				stringBuilder = new StringBuilder();
			}
			else if (char.IsDigit(c) || c == '-' || c == '+' || c == '.')
			{
				stringBuilder.Append(c);
			}
		}
		// Returns 0 whatever the input.
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		// A font index that is in range but has no known name is replaced by one of two fixed
		// indices, chosen by whether pitch is 0.
		if (fontIndex >= 0 && fontIndex <= 65535 && CharsetLookup.LookupName(fontIndex) == null)
		{
			fontIndex = (pitch != 0) ? 16901 : 4099;
		}
		// num is a bitmask: 1 for a valid width, 2 for a style and 4 for a valid font index. Its
		// value picks which header setter runs below.
		int num = 0;
		if (width >= 0.25f && width <= 999.75f)
		{
			num++;
		}
		if (bold || italic)
		{
			num += 2;
		}
		else
		{
			// When neither flag is set, stack type 0 still counts as a style if the current format
			// is bold, and tilt 0 counts if it is italic.
			if (stackType == 0 && state.GetCurrentFormat(isOpening).GetBold())
			{
				num += 2;
			}
			else if (tilt == 0 && state.GetCurrentFormat(isOpening).GetItalic())
			{
				num += 2;
			}
		}
		bool flag = true;
		// Pitch 1 turns variable pitch off; every other value, including unset, leaves it on.
		if (pitch == 1)
		{
			flag = false;
		}
		if (fontIndex >= 0 && fontIndex <= 65535)
		{
			num += 4;
		}
		// A value above 4 means the font plus width or style, so one SetFont call applies them
		// together. For example, a font index with a valid width gives 5.
		if (num > 4)
		{
			state.GetHeader().SetFont(CharsetLookup.LookupName(fontIndex), italic, bold, (int)width, flag, GetIsOpening());
		}
		else if (num == 4)
		{
			// Exactly 4 means a font index with neither a valid width nor a style.
			state.GetHeader().SetFontName(CharsetLookup.LookupName(fontIndex), GetIsOpening());
		}
		else if (num == 3)
		{
			// 3 means a valid width plus a style, with no font index.
			state.GetHeader().SetStyleAndWidth(bold, italic, width, GetIsOpening());
		}
		else if (num == 2)
		{
			state.GetHeader().SetStyle(bold, italic, GetIsOpening());
		}
		else if (num == 1)
		{
			state.GetHeader().SetWidth(width, GetIsOpening());
		}
		// Variable pitch is applied whatever num is, even 0.
		state.GetHeader().SetVariablePitch(flag, GetIsOpening());
		// Height applies only between 0.1 and 576, and tilt only between -7 and 7, so unset values
		// are never applied.
		if (height >= 0.1f && height <= 576f)
		{
			state.GetHeader().SetHeight(height, GetIsOpening());
		}
		if (tilt >= -7 && tilt <= 7)
		{
			state.GetHeader().SetTilt(tilt, GetIsOpening());
		}
	}

	public override string ToString()
	{
		// Starts with the separator, then one of two prefixes chosen by isOpening.
		StringBuilder stringBuilder = new StringBuilder(NumericFormatBase.TextSeparator);
		string value = ResourceStrings2.GetString(-922802358);
		if (!isOpening)
		{
			value = ResourceStrings2.GetString(-922802351);
		}
		stringBuilder.Append(value);
		// Each set field is written as its number followed by its letter, in the fixed order p, h,
		// v, s, b, T. Bold and italic are never written.
		if (pitch != -10)
		{
			stringBuilder.Append(pitch);
			stringBuilder.Append('p');
		}
		if (height != -10f)
		{
			string value2 = FormatSingle(height, NumericFormatBase.TwoDigitFormat);
			stringBuilder.Append(value2);
			stringBuilder.Append('h');
		}
		if (width != -10f)
		{
			string value3 = FormatSingle(width, NumericFormatBase.TwoDigitFormat);
			stringBuilder.Append(value3);
			stringBuilder.Append('v');
		}
		if (stackType != -10)
		{
			stringBuilder.Append(stackType);
			stringBuilder.Append('s');
		}
		if (tilt != -10)
		{
			stringBuilder.Append(tilt);
			stringBuilder.Append('b');
		}
		if (fontIndex != -10)
		{
			stringBuilder.Append(fontIndex);
			stringBuilder.Append('T');
		}
		// If the last character is lowercase it is uppercased, so a trailing "12h" becomes "12H".
		// When no field is set, this applies to the prefix's last character.
		char c = stringBuilder[stringBuilder.Length - 1];
		if (char.IsLower(c))
		{
			stringBuilder.Replace(c, char.ToUpper(c), stringBuilder.Length - 1, 1);
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Stores the number for one letter, matching the letter in either case. An empty number means
	/// 0, and unknown letters are ignored. int.Parse throws on text such as "1.5" for the integer
	/// fields.
	/// </summary>
	private void ParseValue(char letter, StringBuilder numberStr)
	{
		if (letter == 'P' || letter == 'p')
		{
			if (numberStr.Length == 0)
			{
				pitch = 0;
			}
			else
			{
				pitch = int.Parse(numberStr.ToString());
			}
		}
		else if (letter == 'H' || letter == 'h')
		{
			if (numberStr.Length == 0)
			{
				height = 0f;
			}
			else
			{
				height = float.Parse(numberStr.ToString(), NumericFormatBase.DefaultFormat);
			}
		}
		else if (letter == 'V' || letter == 'v')
		{
			if (numberStr.Length == 0)
			{
				width = 0f;
			}
			else
			{
				width = float.Parse(numberStr.ToString(), NumericFormatBase.DefaultFormat);
			}
		}
		else if (letter == 'S' || letter == 's')
		{
			if (numberStr.Length == 0)
			{
				stackType = 0;
			}
			else
			{
				stackType = int.Parse(numberStr.ToString());
			}
			UpdateBoldFromStackType();
		}
		else if (letter == 'B' || letter == 'b')
		{
			if (numberStr.Length == 0)
			{
				tilt = 0;
			}
			else
			{
				tilt = int.Parse(numberStr.ToString());
			}
			// Tilt 1 to 7 sets italic; any other tilt leaves italic as it was.
			if (tilt > 0 && tilt < 8)
			{
				italic = true;
			}
		}
		else if (letter == 'T' || letter == 't')
		{
			if (numberStr.Length == 0)
			{
				fontIndex = 0;
			}
			else
			{
				fontIndex = int.Parse(numberStr.ToString());
			}
		}
	}

	/// <summary>
	/// Only stack types 1 and 5 set bold, and no value clears it.
	/// </summary>
	private void UpdateBoldFromStackType()
	{
		switch (stackType)
		{
		case 1:
		case 5:
			bold = true;
			break;
		}
	}
}
