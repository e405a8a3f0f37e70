/// <summary>
/// Builds a field code string in a StringBuilder while keeping a parallel list of formatted text
/// runs in an IBuildContext, so that both can be rolled back together. A mark records a builder
/// length, the current run and that run's text length. Blank text, or AppendChar with keepMark
/// false, sets the mark if none is set; non-blank text, or keepMark true, clears it. While a mark
/// is set, GetText and GetLength stop at it, which hides the pending tail, and Rollback cuts the
/// builder and the runs back to it. Format changes are written as switches computed from the
/// differences against the current run's format.
/// </summary>
internal sealed class FieldCodeBuilder
{
	private readonly System.Text.StringBuilder builder = new System.Text.StringBuilder();

	private ZenbeMex.Drawing.ShapeBase shape;

	private FontKey format;

	/// <summary>
	/// -1 means no mark. 0 marks the very start and is the value left by the constructor, because
	/// the field starts at 0; Rollback then keeps only the first two characters.
	/// </summary>
	private int markLength;

	private IRunNode markRun;

	private int markRunLength;

	/// <summary>
	/// True when the last raw append ended in a digit; escaped text always resets it.
	/// </summary>
	private bool endsWithDigit;

	private IBuildContext context = new IBuildContext();

	/// <summary>
	/// SetMark(true) finds markLength already at 0, so the mark stays at the start. An empty run
	/// with the initial format is then added and becomes markRun.
	/// </summary>
	internal FieldCodeBuilder(char fieldChar, FontKey initialFormat)
	{
		AppendChar(fieldChar, false);
		GetContext().ccft().dfyw(string.Empty, initialFormat);
		markRun = GetContext().ccfv();
	}

	internal void AppendChar(char value, bool keepMark)
	{
		SetMark(!keepMark);
		AppendRaw(StringTable2.Lookup(-2076847908) + value);
	}

	internal void AppendShape(ZenbeMex.Drawing.ShapeBase value)
	{
		AppendChar('G', true);
		SetShape(value);
		SetFormat(GetContext().ccfv().aewr());
	}

	internal void Rollback()
	{
		if (markLength < 0)
		{
			return;
		}
		// A start mark truncates to the first two characters and stays set, so IsAtMark remains
		// true; any other mark is used up.
		if (markLength == 0)
		{
			builder.Length = 2;
		}
		else
		{
			builder.Length = markLength;
			markLength = -1;
		}
		// Removes the runs added after the mark by calling dfyx on the current run until markRun
		// is current again, then cuts markRun's text back to its length at mark time.
		while (GetContext().ccfv() != markRun)
		{
			GetContext().ccft().dfyx(GetContext().ccfv());
		}
		GetContext().ccfv().aewr(GetContext().ccfv().aews().Substring(0, markRunLength));
	}

	internal void AppendText(string text)
	{
		AppendTextCore(text, string.Empty, null);
	}

	internal void AppendTextWithFormat(string text, FontKey textFormat)
	{
		string switches = BuildFormatSwitches(textFormat, GetCurrentFormat());
		AppendTextCore(text, switches, textFormat);
	}

	private void AppendTextCore(string text, string switches, FontKey textFormat)
	{
		// Whitespace-only text becomes a pending tail. After a committed "ab", AppendText("  ")
		// marks length 2, so GetText returns "ab"; a later AppendText("x") clears the mark, and
		// GetText returns "ab  x".
		SetMark(text.Trim() == string.Empty);
		AppendRaw(switches);
		AppendEscaped(text);
		IRunNode run = GetContext().ccfv();
		// Text joins the current run when no format is given or the format matches; otherwise a
		// new run with that format starts.
		if (textFormat == null || object.Equals(run.aewr(), textFormat))
		{
			run.aewr(run.aews() + text);
		}
		else
		{
			GetContext().ccft().dfyw(text, textFormat);
		}
	}

	private void AppendEscaped(string text)
	{
		if (!StringHelper.IsValid(text))
		{
			return;
		}
		// A space separates the trailing digits of a switch, such as a size value, from text that
		// starts with a digit, so the two are not read as one number.
		if (endsWithDigit && char.IsDigit(text[0]))
		{
			builder.Append(' ');
		}
		// Escapes the text by replacing each occurrence of one table string with another before
		// appending.
		builder.Append(text.Replace(StringTable2.Lookup(-2076847908), StringTable2.Lookup(-2076729346)));
		endsWithDigit = false;
	}

	private void AppendRaw(string text)
	{
		if (StringHelper.IsValid(text))
		{
			builder.Append(text);
			endsWithDigit = char.IsDigit(text[text.Length - 1]);
		}
	}

	private static string BuildFormatSwitches(FontKey textFormat, FontKey currentFormat)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		// A different font name becomes one '&' switch carrying the quoted name and style name.
		// Bold and italic toggles are emitted only when the name is unchanged.
		if (textFormat.GetName() != currentFormat.GetName())
		{
			string text = textFormat.GetName() + StringTable2.Lookup(-2076897292) + GetStyleName(textFormat.ToFontStyle());
			stringBuilder.Append('&');
			stringBuilder.Append(StringTable2.Lookup(-2076873935) + text + StringTable2.Lookup(-2076873935));
		}
		else
		{
			if (textFormat.IsBold() != currentFormat.IsBold())
			{
				stringBuilder.Append(StringTable2.Lookup(-2076683464));
			}
			if (textFormat.IsItalic() != currentFormat.IsItalic())
			{
				stringBuilder.Append(StringTable2.Lookup(-2076683465));
			}
		}
		// Size is compared through MathUtil.efph with a tolerance of 0.01; when it differs, '&'
		// and the formatted size are written.
		if (!MathUtil.efph(textFormat.GetSize(), currentFormat.GetSize(), 0.01))
		{
			stringBuilder.Append('&');
			stringBuilder.Append(MathUtil.efpo(textFormat.GetSize()));
		}
		if (textFormat.GetUnderline() != currentFormat.GetUnderline())
		{
			stringBuilder.Append(StringTable2.Lookup(-2076683474));
		}
		if (textFormat.IsStrikethrough() != currentFormat.IsStrikethrough())
		{
			stringBuilder.Append(StringTable2.Lookup(-2076683483));
		}
		// Colors are compared on their low 24 bits only.
		int color = GetRgb(textFormat.GetColor());
		if (color != GetRgb(currentFormat.GetColor()))
		{
			stringBuilder.Append(StringTable2.Lookup(-2076683428));
			stringBuilder.Append(NumberFormatter3.dxhi(color));
		}
		return stringBuilder.ToString();
	}

	private static int GetRgb(ColorValue2 color)
	{
		// A null color counts as 0, so it equals any color whose low 24 bits are zero.
		if (!(color != (ColorValue2)null))
		{
			return 0;
		}
		return color.dick() & 0xFFFFFF;
	}

	private static string GetStyleName(System.Drawing.FontStyle style)
	{
		bool isBold = (style & System.Drawing.FontStyle.Bold) != 0;
		bool isItalic = (style & System.Drawing.FontStyle.Italic) != 0;
		if (isBold && isItalic)
		{
			return StringTable2.Lookup(-2076683445);
		}
		if (isBold)
		{
			return StringTable2.Lookup(-2076911392);
		}
		if (isItalic)
		{
			return StringTable2.Lookup(-2077228204);
		}
		return StringTable2.Lookup(-2076910799);
	}

	private void SetMark(bool mark)
	{
		if (mark)
		{
			if (markLength < 0)
			{
				markLength = builder.Length;
				markRun = GetContext().ccfv();
				markRunLength = markRun.aews().Length;
			}
		}
		else
		{
			markLength = -1;
		}
	}

	internal string GetText()
	{
		return builder.ToString(0, GetLength());
	}

	internal int GetLength()
	{
		if (markLength >= 0)
		{
			return markLength;
		}
		return builder.Length;
	}

	internal ZenbeMex.Drawing.ShapeBase GetShape()
	{
		return shape;
	}

	private void SetShape(ZenbeMex.Drawing.ShapeBase value)
	{
		shape = value;
	}

	internal FontKey GetFormat()
	{
		return format;
	}

	private void SetFormat(FontKey value)
	{
		format = value;
	}

	internal FontKey GetCurrentFormat()
	{
		return GetContext().ccfv().aewr();
	}

	internal IBuildContext GetContext()
	{
		return context;
	}

	internal bool IsAtMark()
	{
		return markLength == 0;
	}

	internal bool HasLineBreakEnd()
	{
		// True only when the visible text is four characters long and the part after the first two
		// equals one table string.
		if (GetLength() == 4)
		{
			return GetText().Substring(2) == StringTable2.Lookup(-2076683519);
		}
		return false;
	}
}
