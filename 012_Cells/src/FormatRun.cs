/*
 * Splits an ampersand-coded format string into an ordered list of runs, each pairing a kind, a
 * FontSpec and, for literal runs, the text. ParseRuns walks the characters once. Text between
 * codes becomes Literal runs, and field codes such as &P or &D become runs of their own kind.
 * Attribute codes (B, I, U, E, S, X, Y, K, quoted names, digit sizes) change the current FontSpec,
 * while alignment and unknown codes are dropped. Every run created after an attribute group shares
 * that group's FontSpec.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed class FormatRun
{
	///////////////////////////////////////////////////////////////////////////////
	// Fields
	///////////////////////////////////////////////////////////////////////////////

	private CellKind m_CustomConstant;
	internal FontSpec Style;
	/// <summary>
	/// Holds the literal text for Literal runs; each field-code run is built with null here.
	/// </summary>
	private String m_TextOrColor;

	///////////////////////////////////////////////////////////////////////////////
	// Constructors
	///////////////////////////////////////////////////////////////////////////////
	internal FormatRun(CellKind kind, FontSpec style, String text)
	{
		this.m_CustomConstant = kind;
		this.Style = style;
		this.m_TextOrColor = text;
	}


	///////////////////////////////////////////////////////////////////////////////
	// Properties
	///////////////////////////////////////////////////////////////////////////////
	public CellKind GetKind()
	{
		return this.m_CustomConstant;
	}

	public FontSpec GetStyle()
	{
		return this.Style;
	}

	public String GetText()
	{
		return this.m_TextOrColor;
	}



	///////////////////////////////////////////////////////////////////////////////
	// Methods
	///////////////////////////////////////////////////////////////////////////////

	// From a textual display rule, create the list of objects containing
	// The parsing results of all display rules.
	internal static ArrayList ParseRuns(Workbook workbook, String text)
	{
		if (String.IsNullOrEmpty(text))
		{
			// A null or empty string gives null rather than an empty list.
			return null;
		}
		return ParseRuns(workbook, text.ToCharArray(), 0);
	}

	// Parsing a single display rule, create an array of objects containing
	// the parsing results.
	internal static ArrayList ParseRuns(Workbook workbook, Char[] chars, int start)
	{
		FontSpec font = null;
		int i;

		bool isColorProvided = false;
		bool isFontNameProvided = false;

		bool isFontColorProvided = false;

		ArrayList arrayList = new ArrayList();
		int num = start;

		for (i = start; i < chars.Length; i++)
		{
			// isColorProvided marks a code that makes a run or sets an attribute, and
			// isFontNameProvided marks an attribute code. isFontColorProvided means the last code
			// was an attribute with no text or other code since, so consecutive attributes share
			// one FontSpec.
			isColorProvided = false;
			if (chars[i] != '&')
			{
				isFontColorProvided = false;
				continue;
			}
			// A lone '&' at the very end is not treated as a code; it stays in the trailing
			// literal.
			if (i + 1 >= chars.Length)
			{
				continue;
			}
			else
			{
				switch (chars[i + 1])
				{
					#region Field codes
					case '&':
					case 'A':
					case 'D':
					case 'F':
					case 'G':
					case 'N':
					case 'P':
					case 'T':
					case 'Z':
						i++;
						isColorProvided = true;
						isFontNameProvided = false;
						isFontColorProvided = false;
						break;
					#endregion
					#region Font attributes
					case '"':
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
					case '8':
					case '9':
					case 'B':
					case 'E':
					case 'I':
					case 'K':
					case 'S':
					case 'U':
					case 'X':
					case 'Y':
						i++;
						isFontNameProvided = true;
						isColorProvided = true;
						break;
					#endregion
					#region Text alignment
					case 'C':
					case 'H':
					case 'J':
					case 'L':
					case 'M':
					case 'O':
					case 'Q':
					case 'R':
					case 'V':
					case 'W':
						i++;
						isColorProvided = false;
						isFontNameProvided = false;
						isFontColorProvided = false;
						break;
					#endregion
					default:
						i++;
						isColorProvided = false;
						isFontNameProvided = false;
						isFontColorProvided = false;
						break;
				}
			}
			if (!isColorProvided)
			{
				// Alignment and unknown codes only split the text: for "ab&Ccd" the runs are "ab"
				// and "cd", and "&C" itself produces nothing.
				if (i - 1 > num)
				{
					arrayList.Add(new FormatRun(CellKind.Literal, font, new String(chars, num, i - 1 - num)));
				}
				num = i + 1;
			}
			else
			{
				if (i - 1 > num)
				{
					arrayList.Add(new FormatRun(CellKind.Literal, font, new String(chars, num, i - 1 - num)));
				}
				if (isFontNameProvided)
				{
					if (font == null)
					{
						font = new FontSpec(workbook.GetWorksheets(), (object)null, false);
						font.tij(workbook.GetWorksheets().bcyf(), (CopyContext)null);
					}
					else if (!isFontColorProvided)
					{
						font = new FontSpec(workbook.GetWorksheets(), (object)null, false);
						font.tij(workbook.GetWorksheets().bcyf(), (CopyContext)null);
					}
					isFontColorProvided = true;
				}
				switch (chars[i])
				{
					#region Custom constant
					case 'G':
						arrayList.Add(new FormatRun(CellKind.Resource, font, null));
						break;
					case 'P':
						arrayList.Add(new FormatRun(CellKind.Page, font, null));
						break;
					case 'N':
						arrayList.Add(new FormatRun(CellKind.Pages, font, null));
						break;
					case 'D':
						arrayList.Add(new FormatRun(CellKind.Date, font, null));
						break;
					case 'T':
						arrayList.Add(new FormatRun(CellKind.Time, font, null));
						break;
					case 'A':
						arrayList.Add(new FormatRun(CellKind.SheetName, font, null));
						break;
					case 'F':
						arrayList.Add(new FormatRun(CellKind.FileName, font, null));
						break;
					case 'Z':
						arrayList.Add(new FormatRun(CellKind.InputPath, font, null));
						break;
					#endregion
					#region Font attribute
					case 'B':
						font.tip(true);
						break;
					case 'I':
						font.tig(true);
						break;
					case 'U':
						font.tig(TextAlignment.Single);
						break;
					case 'E':
						font.tig(TextAlignment.Double);
						break;
					case 'S':
						font.tit(true);
						break;
					case 'X':
						font.tix(true);
						break;
					case 'Y':
						font.tiz(true);
						break;
					case 'K':
						// &K needs six hex digits after the K and throws unless index i + 6
						// exists; "&KFF0000" gives red 255, green 0, blue 0.
						if (i + 6 >= chars.Length)
						{
							throw new FormulaException(ErrorKind.InvalidData, "Invalid formatting.");
						}
						try
						{
							int r = int.Parse(new String(chars, i + 1, 2), System.Globalization.NumberStyles.HexNumber);
							int g = int.Parse(new String(chars, i + 3, 2), System.Globalization.NumberStyles.HexNumber);
							int bb = int.Parse(new String(chars, i + 5, 2), System.Globalization.NumberStyles.HexNumber);
							font.tig(Color.FromArgb(r, g, bb));
						}
						catch
						{
						}
						// The six digits are skipped even when parsing failed and the colour was
						// left unchanged.
						i += 6;
						break;
					case '"':
						// The name runs to the next double quote; without one, the rest of the
						// string becomes the name and no trailing literal follows.
						i++;
						num = i;
						for (; i < chars.Length; i++)
						{
							if (chars[i] == '"')
							{
								break;
							}
						}
						if (i - num < 0)
						{
							break;
						}
						String fs = new String(chars, num, i - num);
						ApplyFontName(font, fs);
						break;
					#endregion
					#region Text alignment
					case 'C':
					case 'H':
					case 'J':
					case 'L':
					case 'M':
					case 'O':
					case 'Q':
					case 'R':
					case 'V':
					case 'W':
						break;
					#endregion
					case '&':
						break;
					default:
						// Only digit codes reach here. For "&12ab" the digits set size 12, and i
						// steps back to the last digit so the loop resumes at 'a'.
						num = i;
						i++;
						for (; i < chars.Length; i++)
						{
							if (!Char.IsDigit(chars[i]))
							{
								break;
							}
						}
						int size = int.Parse(new String(chars, num, i - num));
						font.tit(size);
						i--;
						break;
				}
				// After "&&", i sits on the second '&', and keeping num there makes it the start
				// of the next literal, so "a&&b" yields "a" and "&b".
				if (i >= chars.Length || chars[i] != '&')
				{
					num = i + 1;
				}
				else
				{
					num = i;
				}
			}
		}
		if (i > num && num < chars.Length)
		{
			// Text after the last code becomes the final Literal run with whatever font is
			// current.
			arrayList.Add(new FormatRun(CellKind.Literal, font, new String(chars, num, i - num)));
		}
		return arrayList;
	}
	private static void ApplyFontName(FontSpec font, String text)
	{
		// The text after the first comma is split on spaces and each piece is passed to
		// StyleNameApplier.ApplyNamedStyle, so "Serif,Bold Italic" sets the name "Serif", then
		// "Bold" and "Italic".
		int index = text.IndexOf(',');
		if (index == -1)
		{
			font.tij(text, false, default(LinkTarget));
			return;
		}
		font.tij(text.Substring(0, index), false, default(LinkTarget));
		text = text.Substring(index + 1);
		String[] attrs = text.Split(' ');
		String attr;
		for (int i = 0; i < attrs.Length; i++)
		{
			attr = attrs[i];
			StyleNameApplier.ApplyNamedStyle(font, attr);
		}
	}
}
