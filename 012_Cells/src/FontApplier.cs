/*
 * Parses a space-separated font description and applies each recognized token to a FontSpec.
 * ApplyTokens tests each token in a fixed order: flag words go to ApplyFlag, values accepted by
 * IsStandardSize go to ApplyMeasure, and size-like tokens go to ApplyScale. Any other token is
 * tried as a font name. IsNumericCode, GetPointSize and GetSizeMultiplier turn size codes and
 * keywords into numbers and are not called by ApplyTokens.
 */
using System;
using System.Security.Cryptography;


///<summary>
///format utility class.
///</summary>
internal sealed class FontApplier
{
	/// <summary>
	/// Parse font.FontName, font.Bold,  font.italic, font.fontsize
	/// </summary>
	public static void ApplyTokens(FontSpec font, string text)
	{
		// Text with no space at all is ignored completely, so a lone single token changes nothing.
		if (text.IndexOf(' ') != -1)
		{
			string[] array = text.Split(new char[] {
				' '
			});
			// A token that could pass several tests is handled only by the first one it passes.
			foreach (string token in array)
			{
				if (FontApplier.IsBoolFlag(token))
				{
					FontApplier.ApplyFlag(font, token);
				}
				else if (FontApplier.IsStandardSize(token))
				{
					FontApplier.ApplyMeasure(font, token);
				}
				else if (FontApplier.IsFileReference(token))
				{
					FontApplier.ApplyScale(font, token);
				}
				else
				{
					FontApplier.ApplyName(token, font);
				}
			}
		}
	}
	
	public static bool IsFileReference(string text)
	{
		// Matches tokens that end in any of five suffixes, or that equal one of the size keywords
		// ignoring case.
		return text.EndsWith(StringPool.Lookup(-187822018)) || text.EndsWith(StringPool.Lookup(-187867535)) || text.EndsWith(StringPool.Lookup(-187799993)) || text.EndsWith(StringPool.Lookup(-187807336)) || text.EndsWith(StringPool.Lookup(-187847062)) || FontApplier.IsSizeKeyword(text);
	}

	public static bool IsBoolFlag(string text)
	{
		return StringPool.Lookup(-187747539).Equals(text) || StringPool.Lookup(-187848409).Equals(text);
	}
	
	public static bool IsStandardSize(string text)
	{
		if (text != null)
		{
			int length = text.Length;
			// Length-3 text is dispatched on its first digit to one candidate each. Lengths 4, 6
			// and 7 have a single candidate each, and any other length, or null, is rejected.
			if (length != 3)
			{
				if (length == 4)
				{
					if (text == StringPool.Lookup(-187747496))
					{
						return true;
					}
				}
				else if (length == 6)
				{
					if (text == StringPool.Lookup(-187844460))
					{
						return true;
					}
				}
				else if (length == 7)
				{
					if (text == StringPool.Lookup(-187844453))
					{
						return true;
					}
				}
			}
			else
			{
				char c = text[0];
				switch (c)
				{
				case '1':
					if (text == StringPool.Lookup(-187843735))
					{
						return true;
					}
					break;
				case '2':
					if (text == StringPool.Lookup(-187843725))
					{
						return true;
					}
					break;
				case '3':
					if (text == StringPool.Lookup(-187843771))
					{
						return true;
					}
					break;
				case '4':
					if (text == StringPool.Lookup(-187843761))
					{
						return true;
					}
					break;
				case '5':
					if (text == StringPool.Lookup(-187843759))
					{
						return true;
					}
					break;
				case '6':
					if (text == StringPool.Lookup(-187843749))
					{
						return true;
					}
					break;
				case '7':
					if (text == StringPool.Lookup(-187870669))
					{
						return true;
					}
					break;
				case '8':
					if (text == StringPool.Lookup(-187708742))
					{
						return true;
					}
					break;
				case '9':
					if (text == StringPool.Lookup(-187843795))
					{
						return true;
					}
					break;
				}
			}
		}
		return false;
	}
	
	public static void ApplyFlag(FontSpec font, string text)
	{
		bool isBold = false;
		if (text.Equals(StringPool.Lookup(-187747539)))
		{
			isBold = true;
		}
		// Either flag word passes true to tig, and a token that is neither passes false.
		font.tig(StringPool.Lookup(-187848409).Equals(text) || isBold);
	}

	public static void ApplyMeasure(FontSpec font, string text)
	{
		if (StringPool.Lookup(-187745679).Equals(text))
		{
			return;
		}
		// A token containing this string anywhere sets true before the numeric test runs.
		if (text.IndexOf(StringPool.Lookup(-187747496)) != -1)
		{
			font.tip(true);
			return;
		}
		if (text == StringPool.Lookup(-187774020))
		{
			font.tip(false);
		}
		else if (text == StringPool.Lookup(-187848371))
		{
			font.tip(false);
		}
		else if (NumericText.IsLocalizedNumber(text))
		{
			
			try
			{
				// Numbers parsed by ParseIntClamped set true from 700 up, so 600 gives false and
				// 700 gives true. A parse failure gives false.
				font.tip(ColorCodec.ParseIntClamped(text) >= 700);
			}
			catch
			{
				font.tip(false);
			}
		}
		else
			font.tip(false);
	}
	
	public static void ApplyScale(FontSpec font, string text)
	{
		double num = StyleFormatter.ParseMeasure(font.tjf(), text, 0);
		// Sizes outside 1 to 409 are dropped and the font keeps its previous value: 410 changes
		// nothing, while 409 is applied.
		if (num >= 1.0 && num <= 409.0)
		{
			font.tip(num);
		}
	}

	public static bool IsNumericCode(string text)
	{
		if (text != null)
		{
			int length;
			// Single digits 1 through 7 are accepted directly; any other text is left to
			// IsLocalizedNumber.
			if ((length = text.Length) == 1)
			{
				switch (text[0])
				{
					case '1':
					case '2':
					case '3':
					case '4':
					case '5':
					case '6':
					case '7':
						return true;
				}
			}
		}
		return NumericText.IsLocalizedNumber(text);
	}

	public static double GetPointSize(string text, int type)
	{
		// Type 1 returns the parsed number unchanged, and types other than 0 and 1 always convert
		// through msw. Type 0 converts only numbers above 7; smaller type-0 input is looked up as
		// a digit code. For example, "3" gives 12.0, and "2.5" falls through to the default 10.0.
		double num = ColorCodec.ParseDouble(text);
		if (type != 0)
		{
			if (type != 1)
			{
				return UnitConverter3.msw(num, (double)UnitConverter3.msv());
			}
			return num;
		}
		else if (num > 7.0)
		{
			return UnitConverter3.msw(num, (double)UnitConverter3.msv());
		}

		if (text != null)
		{
			int length;
			if ((length = text.Length) == 1)
			{
				switch (text[0])
				{
					case '1':
						return 7.5;
					case '2':
						return 10.0;
					case '3':
						return 12.0;
					case '4':
						return 13.5;
					case '5':
						return 18.0;
					case '6':
						return 24.0;
					case '7':
						return 36.0;
				}
			}
		}
		return 10.0;
	}

	public static bool IsSizeKeyword(string input)
	{
		// The input must not be null, because ToLower is called on it before the null check.
		string text = input.ToLower();
		string text2;
		if (text != null && ((text2 = text.ToLower()) == StringPool.Lookup(-187843785) || text2 == StringPool.Lookup(-187843836) || text2 == StringPool.Lookup(-187843819) || text2 == StringPool.Lookup(-187843813) || text2 == StringPool.Lookup(-187843607) || text2 == StringPool.Lookup(-187843585) || text2 == StringPool.Lookup(-187843645) || text2 == StringPool.Lookup(-187867351) || text2 == StringPool.Lookup(-187843625)))
		{
			return true;
		}
		return false;
	}

	public static double GetSizeMultiplier(string input)
	{
		string text = input.ToLower();
		string text2;
		if (text != null && ((text2 = text.ToLower()) == StringPool.Lookup(-187843785)|| text2 == StringPool.Lookup(-187843836)|| text2 == StringPool.Lookup(-187843819)|| text2 == StringPool.Lookup(-187843813)|| text2 == StringPool.Lookup(-187843607)|| text2 == StringPool.Lookup(-187843585)|| text2 == StringPool.Lookup(-187843645)|| text2 == StringPool.Lookup(-187867351)|| text2 == StringPool.Lookup(-187843625)))
		{
			// Two keywords share 1.2, and one maps to 1.0, which is the same result as an unknown
			// word.
			if (text2 == StringPool.Lookup(-187843785))
			{
				return 0.8;
			}
			if (text2 == StringPool.Lookup(-187843836))
			{
				return 3.6;
			}
			if (text2 == StringPool.Lookup(-187843819))
			{
				return 1.0;
			}
			if (text2 == StringPool.Lookup(-187843813))
			{
				return 2.4;
			}
			if (text2 == StringPool.Lookup(-187843607))
			{
				return 0.75;
			}
			if (text2 == StringPool.Lookup(-187843585))
			{
				return 1.2;
			}
			if (text2 == StringPool.Lookup(-187843645))
			{
				return 1.8;
			}
			if (text2 == StringPool.Lookup(-187867351))
			{
				return 1.4;
			}
			if (text2 == StringPool.Lookup(-187843625))
			{
				return 1.2;
			}
		}
		return 1.0;
	}
	
	public static void ApplyName(string name, FontSpec font)
	{
		// Names that are empty, longer than 30 characters, or that contain parentheses or the
		// pooled substring are rejected before any cleanup.
		if (string.IsNullOrEmpty(name) || name.Length > 30 || name.IndexOf('(') >= 0 || name.IndexOf(')') >= 0 || name.IndexOf(StringPool.Lookup(-187844564)) >= 0)
		{
			return;
		}
		name = name.Replace(StringPool.Lookup(-187751795), string.Empty).Replace(StringPool.Lookup(-187750150), string.Empty);
		if (name.IndexOf('\n') != -1)
		{
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(StringPool.Lookup(-187843622));
			name = regex.Replace(name, StringPool.Lookup(-187746057));
		}
		string[] array = name.Split(new char[] {
			','
		});
		string text = name;
		// Only the part before the first comma is kept, so "A,B" becomes "A". The result is then
		// skipped if it equals either of two pooled values.
		if (array.Length > 1)
		{
			text = array[0];
		}
		if (!(text == StringPool.Lookup(-187844118)) && !(text == StringPool.Lookup(-187745679)))
		{
			font.tjc(text);
		}
	}
}
