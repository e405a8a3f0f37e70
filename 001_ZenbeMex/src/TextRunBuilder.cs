/*
 * Builds a coded string in builder alongside styled runs in context, and each text piece updates
 * both. Style differences become code sequences from BuildStyleCode. A mark records where trailing
 * whitespace-only text began, so GetText hides that text and RollbackToMark can cut it away.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class TextRunBuilder
{
	private readonly StringBuilder builder = new StringBuilder();

	private ShapeBase shape;

	private ReferenceTarget style;

	/// <summary>
	/// A value of -1 means no mark. The starting value 0 is what IsEmpty reports, and GetLength is
	/// 0 while it holds. Any other value is the builder length where the marked text began.
	/// </summary>
	private int markLength;

	private NamedReference markReference;

	private int markTextLength;

	private bool endsWithDigit;

	private Paragraph2 context = new Paragraph2();

	internal TextRunBuilder(char ch, ReferenceTarget initialStyle)
	{
		// markLength is still 0 at this point, so the SetMark call keeps it, and this code stays
		// out of GetText until something clears the mark.
		AppendChar(ch, false);
		GetContext().bjsw().cpuh(string.Empty, initialStyle);
		markReference = GetContext().bjsy();
	}

	internal void AppendChar(char ch, bool keepText)
	{
		SetMark(!keepText);
		AppendCode(StringTable.cgza(1247081020) + ch.ToString());
	}

	internal void AppendShape(ShapeBase value)
	{
		// keepText true clears the mark, which makes the shape's code visible; the current run's
		// style is then stored with the shape.
		AppendChar('G', true);
		SetShape(value);
		SetStyle(GetContext().bjsy().GetReference());
	}

	internal void RollbackToMark()
	{
		if (markLength < 0)
		{
			return;
		}
		// In the starting state, the builder is cut to its first two characters and markLength
		// stays 0.
		if (markLength == 0)
		{
			builder.Length = 2;
		}
		else
		{
			builder.Length = markLength;
			markLength = -1;
		}
		// Runs added after the mark are removed until markReference is current again. Its name is
		// then cut back to the length it had when the mark was set.
		while ((object)GetContext().bjsy() != markReference)
		{
			GetContext().bjsw().cpui(GetContext().bjsy());
		}
		GetContext().bjsy().SetName(GetContext().bjsy().GetName().Substring(0, markTextLength));
	}

	internal void AppendText(string text)
	{
		AppendTextCore(text, string.Empty, null);
	}

	internal void AppendTextWithStyle(string text, ReferenceTarget textStyle)
	{
		string code = BuildStyleCode(textStyle, GetCurrentStyle());
		AppendTextCore(text, code, textStyle);
	}

	private void AppendTextCore(string text, string code, ReferenceTarget textStyle)
	{
		// Whitespace-only text sets a mark if none is held, and any other text clears it. text
		// must not be null.
		SetMark(text.Trim() == string.Empty);
		AppendCode(code);
		AppendEscaped(text);
		NamedReference reference = GetContext().bjsy();
		// Text with no style, or the current run's style, extends that run's name; a different
		// style starts a new run.
		if (textStyle == null || object.Equals(reference.GetReference(), textStyle))
		{
			reference.SetName(reference.GetName() + text);
		}
		else
		{
			GetContext().bjsw().cpuh(text, textStyle);
		}
	}

	private void AppendEscaped(string text)
	{
		if (StringHelper.dwlf(text))
		{
			// A space stops a code ending in a digit from merging with text that starts with one,
			// so a code ending in 12 followed by 5 gives "12 5".
			if (endsWithDigit && char.IsDigit(text[0]))
			{
				builder.Append(' ');
			}
			builder.Append(text.Replace(StringTable.cgza(1247081020), StringTable.cgza(1247195723)));
			endsWithDigit = false;
		}
	}

	private void AppendCode(string code)
	{
		if (StringHelper.dwlf(code))
		{
			builder.Append(code);
			endsWithDigit = char.IsDigit(code[code.Length - 1]);
		}
	}

	private static string BuildStyleCode(ReferenceTarget current, ReferenceTarget previous)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (current.dmxx() != previous.dmxx())
		{
			string value = current.dmxx() + StringTable.cgza(1247030383) + GetStyleCode(current.dmyj());
			stringBuilder.Append('&');
			stringBuilder.Append(StringTable.cgza(1247037905) + value + StringTable.cgza(1247037905));
		}
		else
		{
			if (current.dmxz() != previous.dmxz())
			{
				stringBuilder.Append(StringTable.cgza(1247374006));
			}
			if (current.dmya() != previous.dmya())
			{
				stringBuilder.Append(StringTable.cgza(1247373997));
			}
		}
		if (!MathUtil.adyf(current.dmyh(), previous.dmyh(), 0.01))
		{
			stringBuilder.Append('&');
			stringBuilder.Append(MathUtil.adym(current.dmyh()));
		}
		if (current.dmyb() != previous.dmyb())
		{
			stringBuilder.Append(StringTable.cgza(1247373988));
		}
		if (current.dmyc() != previous.dmyc())
		{
			stringBuilder.Append(StringTable.cgza(1247373971));
		}
		int value2 = GetRgb(current.dmyg());
		if (value2 != GetRgb(previous.dmyg()))
		{
			stringBuilder.Append(StringTable.cgza(1247373962));
			stringBuilder.Append(FormatHelper.FormatIntWidthE(value2));
		}
		return stringBuilder.ToString();
	}

	private static int GetRgb(ColorValue color)
	{
		if (!(color != null))
		{
			return 0;
		}
		// Only the low 24 bits count, so 0xFF336699 gives 0x336699; a null color counts as 0.
		return color.azhd() & 0xFFFFFF;
	}

	private static string GetStyleCode(FontStyle fontStyle)
	{
		bool flag = (fontStyle & FontStyle.Bold) != 0;
		bool flag2 = (fontStyle & FontStyle.Italic) != 0;
		if (flag && flag2)
		{
			return StringTable.cgza(1247373953);
		}
		if (flag)
		{
			return StringTable.cgza(1247148379);
		}
		if (flag2)
		{
			return StringTable.cgza(1246832255);
		}
		return StringTable.cgza(1247148340);
	}

	private void SetMark(bool setMark)
	{
		if (!setMark)
		{
			markLength = -1;
		}
		else if (markLength < 0)
		{
			// A later whitespace piece leaves an existing mark where it is.
			markLength = builder.Length;
			markReference = GetContext().bjsy();
			markTextLength = markReference.GetName().Length;
		}
	}

	internal string GetText()
	{
		return builder.ToString(0, GetLength());
	}

	internal int GetLength()
	{
		if (markLength < 0)
		{
			return builder.Length;
		}
		return markLength;
	}

	internal ShapeBase GetShape()
	{
		return shape;
	}

	private void SetShape(ShapeBase value)
	{
		shape = value;
	}

	internal ReferenceTarget GetStyle()
	{
		return style;
	}

	private void SetStyle(ReferenceTarget value)
	{
		style = value;
	}

	internal ReferenceTarget GetCurrentStyle()
	{
		return GetContext().bjsy().GetReference();
	}

	internal bool IsEmpty()
	{
		return markLength == 0;
	}

	internal bool IsSpecialMark()
	{
		if (GetLength() == 4)
		{
			return GetText().Substring(2) == StringTable.cgza(1247374015);
		}
		return false;
	}

	internal Paragraph2 GetContext()
	{
		return context;
	}
}
