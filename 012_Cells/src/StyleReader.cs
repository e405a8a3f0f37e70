/*
 * Parses an element from a token reader into a new group in the worksheet's validations
 * collection: range text fills the group's spans, and each rule child goes to ReadStyle. ReadStyle
 * gathers a type, two formula texts and a style attribute, then creates a Cell4 entry on the
 * group, sets its kind and type, and passes the formulas through one FormulaParser that is created
 * lazily and shared across calls. The style attribute is split into semicolon-separated name:value
 * pairs. Each pair is sent to ApplyProperty, which sets font, border, background or pattern
 * properties on the entry's format.
 */
using System;
using System.Drawing;

internal sealed class StyleReader
{
	[TrackedAttribute]
	private Worksheet3 worksheet;

	/// <summary>
	/// Created the first time ReadStyle needs it and reused for every later formula read by this
	/// instance.
	/// </summary>
	internal FormulaParser commentStyle;

	internal StyleReader(Worksheet3 a)
	{
		worksheet = a;
	}

	internal void ReadWorksheet(TokenReader a)
	{
		if (a.IsEmptyElement())
		{
			a.Skip();
			return;
		}
		// The group is added before any child is read, so a non-empty element with no recognised
		// children still leaves an empty group behind.
		int num = worksheet.GetValidations().Add();
		RangeGroup obj = worksheet.GetValidations()[num];
		a.ReadStartElement();
		// Non-element nodes and unknown elements are skipped, so each pass advances the reader
		// until the end tag is reached.
		while (a.GetNodeKind() != NodeKind2.EndElement)
		{
			a.MoveToContent();
			if (a.GetNodeKind() != NodeKind2.Element)
			{
				a.Skip();
			}
			else if (a.GetLocalName() == StringPool.Lookup(-187870225))
			{
				string text = a.ReadElementString();
				// Null or empty range text leaves the group's spans unchanged.
				if (text != null && text.Length > 0)
				{
					ColorParser.ParseRanges(text, (RectangleSet)obj.spans);
				}
			}
			else if (a.GetLocalName() == StringPool.Lookup(-187870221))
			{
				ReadStyle(a, obj);
			}
			else
			{
				a.Skip();
			}
		}
		a.ReadEndElement();
	}

	internal void ReadStyle(TokenReader a, RangeGroup b)
	{
		if (a.IsEmptyElement())
		{
			a.Skip();
			return;
		}
		// text holds the type, text2 and text3 hold the two unescaped formulas, and text4 holds
		// the style attribute; any value still null after the loop counts as absent.
		string text = null;
		string text2 = null;
		string text3 = null;
		string text4 = null;
		a.ReadStartElement();
		while (a.GetNodeKind() != NodeKind2.EndElement)
		{
			a.MoveToContent();
			if (a.GetNodeKind() != NodeKind2.Element)
			{
				a.Skip();
			}
			else if (a.GetLocalName() == StringPool.Lookup(-187870269))
			{
				text = a.ReadElementString();
			}
			else if (a.GetLocalName() == StringPool.Lookup(-187870253))
			{
				text2 = ColorCodec.Unescape(a.ReadElementString());
			}
			else if (a.GetLocalName() == StringPool.Lookup(-187870298))
			{
				text3 = ColorCodec.Unescape(a.ReadElementString());
			}
			else if (a.GetLocalName() == StringPool.Lookup(-187870283))
			{
				text4 = a.GetAttribute(StringPool.Lookup(-187746081), null);
				a.Skip();
			}
			else
			{
				a.Skip();
			}
		}
		a.ReadEndElement();
		CellKind7 val = CellKind7.Value;
		ArgumentKind val2 = ArgumentKind.AnyValue;
		// Without a type child the entry becomes Formula kind and keeps AnyValue as its type;
		// otherwise the kind stays Value and the type is parsed from the text.
		if (text == null)
		{
			val = CellKind7.Formula;
		}
		else
		{
			val2 = ColorParser.ParseArgumentKind(text);
		}
		Cell4 obj = new Cell4(b);
		obj.SetKind(val);
		b.PushEntry(obj);
		obj.Type = val2;
		// Formulas are set only when at least one formula text is non-empty and differs from the
		// pooled prefix string compared here.
		if (!string.IsNullOrEmpty(text2) && text2 != StringPool.Lookup(-187751041) || (!string.IsNullOrEmpty(text3) && text3 != StringPool.Lookup(-187751041)))
		{
			if (val == CellKind7.Formula)
			{
				// For Formula kind, each non-empty formula whose first character is not '=' gets
				// the pooled prefix prepended.
				if (!string.IsNullOrEmpty(text2) && text2[0] != '=')
				{
					text2 = StringPool.Lookup(-187751041) + text2;
				}
				if (!string.IsNullOrEmpty(text3) && text3[0] != '=')
				{
					text3 = StringPool.Lookup(-187751041) + text3;
				}
			}
			if (commentStyle == null)
			{
				// ResetToDefault binds the shared parser to this reader's worksheet.
				commentStyle = new FormulaParser(worksheet.GetWorkbook(), ParseMode2.Standard, false, DocumentFormat2.Html);
				commentStyle.hasHeader = true;
				commentStyle.ResetToDefault(worksheet);
			}
			obj.SetFormulas(text2, text3, commentStyle);
		}
		if (text4 != null)
		{
			ApplyStyle(text4, obj);
		}
	}

	private void ApplyStyle(string a, Cell4 b)
	{
		// For example, "a: b; ;c:d" yields the pairs (a,b) and (c,d); empty segments and pairs
		// with an empty name or value are dropped, and any text after a second colon is ignored.
		string[] array = a.Split(new char[1] { ';' });
		CellFormat7 format = b.GetFormat();
		string[] array2 = array;
		foreach (string text in array2)
		{
			string text2 = text.Trim();
			if (text2.Length == 0)
			{
				continue;
			}
			string[] array3 = text2.Split(new char[1] { ':' });
			if (array3.Length >= 2)
			{
				string text3 = array3[0].Trim();
				string text4 = array3[1].Trim();
				if (text3.Length != 0 && text4.Length != 0)
				{
					ApplyProperty(format, text3, text4);
				}
			}
		}
	}

	private Color ParseColor(string a)
	{
		// Returns Color.Empty on any failure, whether hex parsing throws or the name is unknown.
		Color result = Color.Empty;
		try
		{
			if (a.StartsWith(StringPool.Lookup(-187750772)))
			{
				// When the value starts with the pooled prefix, everything after its first
				// character is parsed as hex.
				Color color = ColorParser.FromHex(a.Substring(1));
				result = color;
			}
			else
			{
				Color color2 = Color.FromName(a);
				result = color2;
				// Color.FromName gives an all-zero colour for an unknown name, so that result
				// becomes Empty unless the lowercased input equals the one pooled name compared
				// here.
				if (result.A == 0 && result.R == 0 && result.G == 0 && result.B == 0 && a.ToLower() != StringPool.Lookup(-187953668))
				{
					result = Color.Empty;
				}
			}
		}
		catch
		{
		}
		return result;
	}

	private void ApplyProperty(CellFormat7 a, string b, string e)
	{
		if (b == null)
		{
			return;
		}
		// Switching on the name's length and then on one character only narrows the candidates;
		// each branch still needs an exact string match, and unmatched names are ignored.
		switch (b.Length)
		{
		case 10:
			switch (b[2])
			{
			case 'n':
				if (b == StringPool.Lookup(-187870280) && e == StringPool.Lookup(-187747539))
				{
					a.GetFont().SetItalic(true);
				}
				return;
			case 'r':
				if (b == StringPool.Lookup(-187867377))
				{
					ApplyBorder(a, BorderSide.TopBorder, e);
				}
				return;
			case 'c':
				if (b == StringPool.Lookup(-187870325))
				{
					ApplyBackground(a, e);
				}
				return;
			}
			return;
		case 11:
			switch (b[0])
			{
			case 'f':
				if (b == StringPool.Lookup(-187870310))
				{
					// int.Parse throws FormatException for a non-numeric value, and that exception
					// leaves this method.
					a.GetFont().SetWeight(int.Parse(e));
				}
				return;
			case 'b':
				if (b == StringPool.Lookup(-187867193))
				{
					ApplyBorder(a, BorderSide.LeftBorder, e);
				}
				return;
			case 'm':
				if (b == StringPool.Lookup(-187870604))
				{
					ApplyPattern(a, e);
				}
				return;
			}
			return;
		case 5:
			if (b == StringPool.Lookup(-187747500))
			{
				// One pooled keyword sets automatic font colour and records FontColor in the
				// format's flags; any other value is parsed as a colour and ignored if the result
				// is empty.
				if (e == StringPool.Lookup(-187867332))
				{
					a.GetFont().SetAutomaticColor(true);
					a.AddFlag(BorderFlags3.FontColor);
				}
				else
				{
					Color color = ParseColor(e);
					if (!ColorHelper.IsEmpty(color))
					{
						a.GetFont().SetColor(color);
					}
				}
			}
			return;
		case 20:
			if (b == StringPool.Lookup(-187870626))
			{
				a.GetFont().SetUnderline(ColorParser.ParseUnderline(e));
			}
			return;
		case 17:
			if (b == StringPool.Lookup(-187870650))
			{
				// Strikeout is turned off only for this one pooled value; any other value turns it
				// on.
				if (e == StringPool.Lookup(-187703450))
				{
					a.GetFont().SetStrikeout(false);
				}
				else
				{
					a.GetFont().SetStrikeout(true);
				}
			}
			return;
		case 12:
			if (b == StringPool.Lookup(-187867362))
			{
				ApplyBorder(a, BorderSide.RightBorder, e);
			}
			return;
		case 13:
			if (b == StringPool.Lookup(-187867157))
			{
				ApplyBorder(a, BorderSide.BottomBorder, e);
			}
			return;
		case 6:
			// This shorthand applies the same value to all four sides, in the order top, right,
			// bottom, left.
			if (b == StringPool.Lookup(-187867603))
			{
				ApplyBorder(a, BorderSide.TopBorder, e);
				ApplyBorder(a, BorderSide.RightBorder, e);
				ApplyBorder(a, BorderSide.BottomBorder, e);
				ApplyBorder(a, BorderSide.LeftBorder, e);
			}
			return;
		case 21:
			if (b == StringPool.Lookup(-188047003))
			{
				ApplyBackground(a, e);
			}
			return;
		}
	}

	private void ApplyPattern(CellFormat7 a, string b)
	{
		string text = null;
		string text2 = null;
		string[] array = b.Split(new char[1] { ' ' });
		// Exactly two tokens split into colour and then style; any other count uses the first
		// token for both.
		if (array.Length == 2)
		{
			text = array[0];
			text2 = array[1];
		}
		else
		{
			text = array[0];
			text2 = array[0];
		}
		if (text == StringPool.Lookup(-187885819))
		{
			a.patternColor.SetAutomatic(true);
			a.AddFlag(BorderFlags3.PatternColor);
		}
		else
		{
			Color color = ParseColor(text);
			if (!ColorHelper.IsEmpty(color))
			{
				a.SetPatternColor(color);
			}
		}
		BorderStyle4 style = ColorParser.ParsePatternStyle(text2);
		// A parsed style of 0 leaves the existing pattern unchanged.
		if (style != 0)
		{
			a.SetPattern(style);
		}
	}

	private void ApplyBackground(CellFormat7 a, string b)
	{
		if (b == StringPool.Lookup(-187885819))
		{
			a.backgroundColor.SetAutomatic(true);
			a.AddFlag(BorderFlags3.BackgroundColor);
			return;
		}
		Color color = ParseColor(b);
		if (!ColorHelper.IsEmpty(color))
		{
			a.SetBackgroundColor(color);
		}
	}

	private void ApplyBorder(CellFormat7 a, BorderSide b, string e)
	{
		BorderLine line = a.GetBorders()[b];
		// One pooled value clears the side's line style; otherwise exactly three space-separated
		// tokens are required, and any other count leaves the border untouched.
		if (e == StringPool.Lookup(-187703450))
		{
			line.SetLineStyle(BorderStyle2.None);
			return;
		}
		string[] array = e.Split(new char[1] { ' ' });
		if (array.Length != 3)
		{
			return;
		}
		try
		{
			// The first two tokens, joined by a pooled separator, form the line style; if parsing
			// throws, the old style stays and the colour token is still applied.
			line.SetLineStyle(ColorParser.ParseLineStyle(array[0] + StringPool.Lookup(-187746057) + array[1]));
		}
		catch
		{
		}
		string text = array[2];
		// The colour token either sets automatic colour or is parsed, and an empty parse result
		// leaves the line colour unchanged.
		if (text == StringPool.Lookup(-187867332))
		{
			line.color.SetAutomatic(true);
			return;
		}
		Color color = ParseColor(text);
		if (!ColorHelper.IsEmpty(color))
		{
			line.SetColor(color);
		}
	}
}
