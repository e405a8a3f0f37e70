internal sealed partial class ColorCodec
{
	/// <summary>
	/// Maps a string to an Operation by switching first on its length and then on one character, so
	/// a string is compared in full against at most two pooled strings. For example, a 2-character
	/// string whose second character is '3' is checked only against the March and Quarter3 entries.
	/// The character test only narrows the choice and the full equality check decides. A new entry
	/// must go under the case for its length and the character tested there, or it can never match.
	/// Null and unmatched strings return Operation.None.
	/// </summary>
	internal static Operation ParseRegionCode(string value)
	{
		if (value != null)
		{
			int length = value.Length;
			char c;
			switch (length)
			{
			// In this branch the tested character is the last one, and each digit is shared by at
			// most one month entry and one quarter entry.
			case 2:
				c = value[1];
				switch (c)
				{
				case '1':
					if (value == StringPool.Lookup(-188076814))
					{
						return Operation.January;
					}
					if (value == StringPool.Lookup(-188076163))
					{
						return Operation.Quarter1;
					}
					break;
				case '2':
					if (value == StringPool.Lookup(-188076859))
					{
						return Operation.February;
					}
					if (value == StringPool.Lookup(-188076220))
					{
						return Operation.Quarter2;
					}
					break;
				case '3':
					if (value == StringPool.Lookup(-188076852))
					{
						return Operation.March;
					}
					if (value == StringPool.Lookup(-188076209))
					{
						return Operation.Quarter3;
					}
					break;
				case '4':
					if (value == StringPool.Lookup(-188076841))
					{
						return Operation.April;
					}
					if (value == StringPool.Lookup(-188076202))
					{
						return Operation.Quarter4;
					}
					break;
				case '5':
					if (value == StringPool.Lookup(-188076834))
					{
						return Operation.May;
					}
					break;
				case '6':
					if (value == StringPool.Lookup(-188076895))
					{
						return Operation.June;
					}
					break;
				case '7':
					if (value == StringPool.Lookup(-188076888))
					{
						return Operation.July;
					}
					break;
				case '8':
					if (value == StringPool.Lookup(-188076877))
					{
						return Operation.August;
					}
					break;
				case '9':
					if (value == StringPool.Lookup(-188076870))
					{
						return Operation.September;
					}
					break;
				}
				break;
			// In three-character strings the last character alone separates the three candidates,
			// so each one gets a single full comparison.
			case 3:
				c = value[2];
				if (c == '0')
				{
					if (value == StringPool.Lookup(-188076915))
					{
						return Operation.October;
					}
				}
				else if (c == '1')
				{
					if (value == StringPool.Lookup(-188076905))
					{
						return Operation.November;
					}
				}
				else if (c == '2')
				{
					if (value == StringPool.Lookup(-188076903))
					{
						return Operation.December;
					}
				}
				break;
			case 5:
				if (value == StringPool.Lookup(-187927523))
				{
					return Operation.Today;
				}
				break;
			// In eight-character strings the second character picks the pair to compare: 'a' for
			// the Last pair, 'e' for the Next pair, 'h' for the This pair, and 'o' for Tomorrow
			// alone.
			case 8:
				c = value[1];
				if (c == 'a')
				{
					if (value == StringPool.Lookup(-187927474))
					{
						return Operation.LastWeek;
					}
					if (value == StringPool.Lookup(-187927354))
					{
						return Operation.LastYear;
					}
				}
				else if (c == 'e')
				{
					if (value == StringPool.Lookup(-187927505))
					{
						return Operation.NextWeek;
					}
					if (value == StringPool.Lookup(-187927388))
					{
						return Operation.NextYear;
					}
				}
				else if (c == 'h')
				{
					if (value == StringPool.Lookup(-187927540))
					{
						return Operation.ThisWeek;
					}
					if (value == StringPool.Lookup(-187927337))
					{
						return Operation.ThisYear;
					}
				}
				else if (c == 'o')
				{
					if (value == StringPool.Lookup(-187927327))
					{
						return Operation.Tomorrow;
					}
				}
				break;
			// In nine-character strings the first character is the one that tells the candidates
			// apart.
			case 9:
				c = value[0];
				switch (c)
				{
				case 'l':
					if (value == StringPool.Lookup(-187927426))
					{
						return Operation.LastMonth;
					}
					break;
				case 'n':
					if (value == StringPool.Lookup(-187927457))
					{
						return Operation.NextMonth;
					}
					break;
				case 't':
					if (value == StringPool.Lookup(-187927492))
					{
						return Operation.ThisMonth;
					}
					break;
				case 'y':
					if (value == StringPool.Lookup(-187927306))
					{
						return Operation.Yesterday;
					}
					break;
				}
				break;
			case 10:
				if (value == StringPool.Lookup(-188076245))
				{
					return Operation.YearToDate;
				}
				break;
			case 11:
				c = value[0];
				if (c == 'l')
				{
					if (value == StringPool.Lookup(-188076832))
					{
						return Operation.LastQuarter;
					}
				}
				else if (c == 'n')
				{
					if (value == StringPool.Lookup(-188076189))
					{
						return Operation.NextQuarter;
					}
				}
				else if (c == 't')
				{
					if (value == StringPool.Lookup(-188076199))
					{
						return Operation.ThisQuarter;
					}
				}
				break;
			// An unmatched 12-character string falls through to None, just like every other length
			// that has no case.
			case 12:
				c = value[0];
				if (c == 'a')
				{
					if (value == StringPool.Lookup(-187982223))
					{
						return Operation.AboveAverage;
					}
				}
				else if (c == 'b')
				{
					if (value == StringPool.Lookup(-188077033))
					{
						return Operation.BelowAverage;
					}
				}
				break;
			}
		}
		return Operation.None;
	}

	/// <summary>
	/// Writes the text that ParseDataFormat reads back. BasedOnLocale and any unlisted value give
	/// the same text, so unknown values read back as BasedOnLocale.
	/// </summary>
	internal static string ToText(FilterCondition value)
	{
		switch (value)
		{
		case FilterCondition.BasedOnLocale:
			return StringPool.Lookup(-187800055);
		case FilterCondition.YearMonthDay:
			return StringPool.Lookup(-187944112);
		case FilterCondition.YearDayMonth:
			return StringPool.Lookup(-187944155);
		case FilterCondition.MonthDayYear:
			return StringPool.Lookup(-187938385);
		case FilterCondition.DayMonthYear:
			return StringPool.Lookup(-187944152);
		case FilterCondition.DayYearMonth:
			return StringPool.Lookup(-187938745);
		default:
			return StringPool.Lookup(-187800055);
		}
	}

	/// <summary>
	/// Tests the same six pooled strings that ToText(FilterCondition) writes, in a fixed order,
	/// with ordinal case-sensitive equality. Null or unmatched input gives BasedOnLocale.
	/// </summary>
	internal static FilterCondition ParseDataFormat(string value)
	{
		if (value == StringPool.Lookup(-187800055))
		{
			return FilterCondition.BasedOnLocale;
		}
		if (value == StringPool.Lookup(-187944112))
		{
			return FilterCondition.YearMonthDay;
		}
		if (value == StringPool.Lookup(-187944155))
		{
			return FilterCondition.YearDayMonth;
		}
		if (value == StringPool.Lookup(-187938385))
		{
			return FilterCondition.MonthDayYear;
		}
		if (value == StringPool.Lookup(-187944152))
		{
			return FilterCondition.DayMonthYear;
		}
		if (value == StringPool.Lookup(-187938745))
		{
			return FilterCondition.DayYearMonth;
		}
		return FilterCondition.BasedOnLocale;
	}

	/// <summary>
	/// Uses the same length-then-character dispatch as ParseRegionCode, and any string that matches
	/// none, including null, gives Base10. Base10 has no text of its own here, since
	/// ToText(StringKind2) writes string.Empty for it.
	/// </summary>
	internal static StringKind2 ParseValueKind2(string value)
	{
		if (value == null)
		{
			return StringKind2.Base10;
		}
		if (value != null)
		{
			int length = value.Length;
			char c;
			switch (length)
			{
			// In eight-character strings the first character picks 'b' for BestFit, 'h' for Hecto
			// and 'm' for Millivolt. Any other first character matches nothing.
			case 8:
				c = value[0];
				if (c == 'b')
				{
					if (value == StringPool.Lookup(-188076264))
					{
						return StringKind2.BestFit;
					}
				}
				else if (c != 'h')
				{
					if (c == 'm')
					{
						if (value == StringPool.Lookup(-188076277))
						{
							return StringKind2.Millivolt;
						}
					}
				}
				else if (value == StringPool.Lookup(-188076230))
				{
					return StringKind2.Hecto;
				}
				break;
			// In nine-character strings the second character picks 'h' for Exponential or 'r' for
			// Cora.
			case 9:
				c = value[1];
				if (c != 'h')
				{
					if (c == 'r')
					{
						if (value == StringPool.Lookup(-188076055))
						{
							return StringKind2.Cora;
						}
					}
				}
				else if (value == StringPool.Lookup(-188009155))
				{
					return StringKind2.Exponential;
				}
				break;
			case 10:
				if (value == StringPool.Lookup(-187950318))
				{
					return StringKind2.Percent;
				}
				break;
			case 12:
				if (value == StringPool.Lookup(-188076039))
				{
					return StringKind2.Pico;
				}
				break;
			case 11:
				if (value == StringPool.Lookup(-188076125))
				{
					return StringKind2.Quetta;
				}
				break;
			case 15:
				if (value == StringPool.Lookup(-188076099))
				{
					return StringKind2.Ronto;
				}
				break;
			case 16:
				if (value == StringPool.Lookup(-188076086))
				{
					return StringKind2.Nano;
				}
				break;
			}
		}
		return StringKind2.Base10;
	}

	/// <summary>
	/// Each named kind uses the same pooled string that ParseValueKind2 tests for it, so every one
	/// of them round-trips. Base10 and unlisted values give string.Empty.
	/// </summary>
	internal static string ToText(StringKind2 value)
	{
		switch (value)
		{
		case StringKind2.Hecto:
			return StringPool.Lookup(-188076230);
		case StringKind2.Exponential:
			return StringPool.Lookup(-188009155);
		case StringKind2.Pico:
			return StringPool.Lookup(-188076039);
		case StringKind2.Nano:
			return StringPool.Lookup(-188076086);
		case StringKind2.Millivolt:
			return StringPool.Lookup(-188076277);
		case StringKind2.Quetta:
			return StringPool.Lookup(-188076125);
		case StringKind2.Ronto:
			return StringPool.Lookup(-188076099);
		case StringKind2.BestFit:
			return StringPool.Lookup(-188076264);
		case StringKind2.Cora:
			return StringPool.Lookup(-188076055);
		case StringKind2.Percent:
			return StringPool.Lookup(-187950318);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Writes the strings that ParseLogLevel reads. Automatic shares its text with the default
	/// case.
	/// </summary>
	internal static string ToText(RectangleAlignment value)
	{
		switch (value)
		{
		case RectangleAlignment.Explicit:
			return StringPool.Lookup(-187927175);
		case RectangleAlignment.Category:
			return StringPool.Lookup(-187843682);
		default:
			return StringPool.Lookup(-187826442);
		}
	}

	/// <summary>
	/// Equal and unlisted values give null rather than text, and ParseComparisonOperator2 maps null
	/// back to Equal. So Equal round-trips by having no text at all. CompareOp.None has no case
	/// here and also gives null, which reads back as Equal, not None.
	/// </summary>
	internal static string ToText(CompareOp value)
	{
		switch (value)
		{
		case CompareOp.GreaterThan:
			return StringPool.Lookup(-187972041);
		case CompareOp.GreaterOrEqual:
			return StringPool.Lookup(-187972004);
		case CompareOp.LessThan:
			return StringPool.Lookup(-187972065);
		case CompareOp.LessOrEqual:
			return StringPool.Lookup(-187972095);
		case CompareOp.NotEqual:
			return StringPool.Lookup(-187971986);
		case CompareOp.Equal:
			return null;
		default:
			return null;
		}
	}

	/// <summary>
	/// Splits lengths at 11 into two switches and then compares against the pooled string for that
	/// length. Only length 8 holds two candidates, and its first character, 'l' or 'n', picks
	/// between them. Null and unmatched strings give Equal, not None. None is returned only for the
	/// length-4 entry.
	/// </summary>
	internal static CompareOp ParseComparisonOperator2(string value)
	{
		if (value != null)
		{
			int length = value.Length;
			if (length <= 11)
			{
				switch (length)
				{
				case 4:
					if (value == StringPool.Lookup(-187703450))
					{
						return CompareOp.None;
					}
					break;
				case 5:
					if (value == StringPool.Lookup(-187785456))
					{
						return CompareOp.Equal;
					}
					break;
				case 8:
					switch (value[0])
					{
					case 'l':
						if (value == StringPool.Lookup(-187972065))
						{
							return CompareOp.LessThan;
						}
						break;
					case 'n':
						if (value == StringPool.Lookup(-187971986))
						{
							return CompareOp.NotEqual;
						}
						break;
					}
					break;
				case 11:
					if (value == StringPool.Lookup(-187972041))
					{
						return CompareOp.GreaterThan;
					}
					break;
				}
			}
			else
			{
				switch (length)
				{
				case 15:
					if (value == StringPool.Lookup(-187972095))
					{
						return CompareOp.LessOrEqual;
					}
					break;
				case 18:
					if (value == StringPool.Lookup(-187972004))
					{
						return CompareOp.GreaterOrEqual;
					}
					break;
				}
			}
		}
		return CompareOp.Equal;
	}

	/// <summary>
	/// Reads the text written by ToText(RectangleAlignment). Null and unmatched strings give
	/// Automatic, the same value as the explicit third check.
	/// </summary>
	internal static RectangleAlignment ParseLogLevel(string value)
	{
		if (value == StringPool.Lookup(-187927175))
		{
			return RectangleAlignment.Explicit;
		}
		if (value == StringPool.Lookup(-187843682))
		{
			return RectangleAlignment.Category;
		}
		if (value == StringPool.Lookup(-187826442))
		{
			return RectangleAlignment.Automatic;
		}
		return RectangleAlignment.Automatic;
	}

	/// <summary>
	/// Rotate0 and unlisted values share one text, so they read back as Rotate0 through
	/// ParseSortOrder.
	/// </summary>
	internal static string ToText(PictureTransformInfo value)
	{
		switch (value)
		{
		case PictureTransformInfo.Rotate90:
			return StringPool.Lookup(-188076149);
		case PictureTransformInfo.Rotate0:
			return StringPool.Lookup(-187954008);
		case PictureTransformInfo.Stacked:
			return StringPool.Lookup(-188076129);
		default:
			return StringPool.Lookup(-187954008);
		}
	}

	/// <summary>
	/// Unmatched or null input gives Rotate0, matching the ToText default.
	/// </summary>
	internal static PictureTransformInfo ParseSortOrder(string value)
	{
		if (value == StringPool.Lookup(-188076149))
		{
			return PictureTransformInfo.Rotate90;
		}
		if (value == StringPool.Lookup(-187954008))
		{
			return PictureTransformInfo.Rotate0;
		}
		if (value == StringPool.Lookup(-188076129))
		{
			return PictureTransformInfo.Stacked;
		}
		return PictureTransformInfo.Rotate0;
	}

	/// <summary>
	/// The default text comes from a pooled string that ParseSearchMode does not test, so None and
	/// unlisted values read back as None.
	/// </summary>
	internal static string ToText(BrushStyle3 value)
	{
		switch (value)
		{
		case BrushStyle3.Least:
			return StringPool.Lookup(-187886137);
		case BrushStyle3.Most:
			return StringPool.Lookup(-187830158);
		case BrushStyle3.BestFit:
			return StringPool.Lookup(-187970998);
		default:
			return StringPool.Lookup(-187703450);
		}
	}

	internal static BrushStyle3 ParseSearchMode(string value)
	{
		if (value == StringPool.Lookup(-187886137))
		{
			return BrushStyle3.Least;
		}
		if (value == StringPool.Lookup(-187830158))
		{
			return BrushStyle3.Most;
		}
		if (value == StringPool.Lookup(-187970998))
		{
			return BrushStyle3.BestFit;
		}
		return BrushStyle3.None;
	}

	/// <summary>
	/// Top and the default case share a pooled string, so an unlisted value is written as Top.
	/// ParseItemKind reads that text back as Top.
	/// </summary>
	internal static string ToText(EntryMode value)
	{
		switch (value)
		{
		case EntryMode.Bottom:
			return StringPool.Lookup(-187720321);
		case EntryMode.BounceBall:
			return StringPool.Lookup(-187997432);
		case EntryMode.Box:
			return StringPool.Lookup(-187886984);
		case EntryMode.Circle:
			return StringPool.Lookup(-187705499);
		case EntryMode.Left:
			return StringPool.Lookup(-187705489);
		case EntryMode.Right:
			return StringPool.Lookup(-187705481);
		case EntryMode.Top:
			return StringPool.Lookup(-187720377);
		case EntryMode.Triangle:
			return StringPool.Lookup(-187997396);
		case EntryMode.Wave:
			return StringPool.Lookup(-187821361);
		default:
			return StringPool.Lookup(-187720377);
		}
	}

	/// <summary>
	/// Length-1 strings are mapped straight from their single character without any pooled lookup,
	/// so the lengths of the pooled strings in ToText(EntryMode) have to agree with these cases.
	/// For example, 'r' gives Right. Length-2 strings are split by their first character, 'b' or
	/// 't', into two pairs, and length 3 holds only Circle. Any other input, including null, gives
	/// Top.
	/// </summary>
	internal static EntryMode ParseItemKind(string value)
	{
		if (value != null)
		{
			int length = value.Length;
			char c;
			switch (length)
			{
			case 1:
				c = value[0];
				switch (c)
				{
				case 'b':
					return EntryMode.Bottom;
				case 'l':
					return EntryMode.Left;
				case 'r':
					return EntryMode.Right;
				case 't':
					return EntryMode.Top;
				}
				break;
			case 2:
				c = value[0];
				if (c != 'b')
				{
					if (c == 't')
					{
						if (value == StringPool.Lookup(-187997396))
						{
							return EntryMode.Triangle;
						}
						if (value == StringPool.Lookup(-187821361))
						{
							return EntryMode.Wave;
						}
					}
				}
				else
				{
					if (value == StringPool.Lookup(-187997432))
					{
						return EntryMode.BounceBall;
					}
					if (value == StringPool.Lookup(-187886984))
					{
						return EntryMode.Box;
					}
				}
				break;
			case 3:
				if (value == StringPool.Lookup(-187705499))
				{
					return EntryMode.Circle;
				}
				break;
			}
		}
		return EntryMode.Top;
	}

	/// <summary>
	/// Both is both the named case and the default text, so unlisted values read back as Both.
	/// </summary>
	internal static string ToText(CalcMode value)
	{
		switch (value)
		{
		case CalcMode.Both:
			return StringPool.Lookup(-187885819);
		case CalcMode.Round:
			return StringPool.Lookup(-188076434);
		case CalcMode.Square:
			return StringPool.Lookup(-187909249);
		default:
			return StringPool.Lookup(-187885819);
		}
	}

	/// <summary>
	/// Null and unmatched input give Both, matching the ToText default.
	/// </summary>
	internal static CalcMode ParseAccessLevel(string value)
	{
		if (value == StringPool.Lookup(-187885819))
		{
			return CalcMode.Both;
		}
		if (value == StringPool.Lookup(-188076434))
		{
			return CalcMode.Round;
		}
		if (value == StringPool.Lookup(-187909249))
		{
			return CalcMode.Square;
		}
		return CalcMode.Both;
	}

	/// <summary>
	/// Unlisted values, None among them, give null. ParseLinkTarget maps anything unmatched back to
	/// None.
	/// </summary>
	internal static string ToText(FillStyle3 value)
	{
		switch (value)
		{
		case FillStyle3.TopLeft:
			return StringPool.Lookup(-188013735);
		case FillStyle3.AcrossWorksheet:
			return StringPool.Lookup(-188076424);
		case FillStyle3.EntireChart:
			return StringPool.Lookup(-188013790);
		default:
			return null;
		}
	}

	/// <summary>
	/// Accepts two pooled strings each for TopLeft and EntireChart, but ToText(FillStyle3) writes
	/// only the first of each pair. So reading and writing an alternate form gives the primary text
	/// back.
	/// </summary>
	internal static FillStyle3 ParseLinkTarget(string value)
	{
		if (value == StringPool.Lookup(-188013735))
		{
			return FillStyle3.TopLeft;
		}
		if (value == StringPool.Lookup(-188013795))
		{
			return FillStyle3.TopLeft;
		}
		if (value == StringPool.Lookup(-188076424))
		{
			return FillStyle3.AcrossWorksheet;
		}
		if (value == StringPool.Lookup(-188013790) || value == StringPool.Lookup(-188013767))
		{
			return FillStyle3.EntireChart;
		}
		return FillStyle3.None;
	}

	/// <summary>
	/// Unlisted values are written with the Clockwise text.
	/// </summary>
	internal static string ToText(Classification value)
	{
		switch (value)
		{
		case Classification.Clockwise:
			return StringPool.Lookup(-188076466);
		case Classification.CounterClockwise:
			return StringPool.Lookup(-188076451);
		case Classification.CenteredRotation:
			return StringPool.Lookup(-188076511);
		default:
			return StringPool.Lookup(-188076466);
		}
	}

	/// <summary>
	/// Each value accepts its primary text plus one alternate, and only the primary is written
	/// back. Unmatched input and null give Clockwise.
	/// </summary>
	internal static Classification ParseRetryPolicy(string value)
	{
		if (value == StringPool.Lookup(-188076466) || value == StringPool.Lookup(-187867513))
		{
			return Classification.Clockwise;
		}
		if (value == StringPool.Lookup(-188076451) || value == StringPool.Lookup(-187918191))
		{
			return Classification.CounterClockwise;
		}
		if (value == StringPool.Lookup(-188076511) || value == StringPool.Lookup(-187917467))
		{
			return Classification.CenteredRotation;
		}
		return Classification.Clockwise;
	}

	/// <summary>
	/// Only Cells and Pictures are recognised, and anything else gives None.
	/// </summary>
	internal static ColorScheme ParseColorScheme(string value)
	{
		if (value == StringPool.Lookup(-187986268))
		{
			return ColorScheme.Cells;
		}
		if (value == StringPool.Lookup(-187986261))
		{
			return ColorScheme.Pictures;
		}
		return ColorScheme.None;
	}

	/// <summary>
	/// The default writes a third pooled string that ParseColorScheme does not test, so None reads
	/// back as None.
	/// </summary>
	internal static string ToText(ColorScheme value)
	{
		switch (value)
		{
		case ColorScheme.Pictures:
			return StringPool.Lookup(-187986261);
		case ColorScheme.Cells:
			return StringPool.Lookup(-187986268);
		default:
			return StringPool.Lookup(-188076492);
		}
	}

	/// <summary>
	/// Null or empty input returns defaultValue. A single-character string is true only if it
	/// exactly equals one of three pooled strings, using ordinal, case-sensitive equality. A longer
	/// string is true only if it equals one pooled string, compared with string.Compare ignoring
	/// case under the current culture. Any other string is false.
	/// </summary>
	internal static bool ParseFlag(string value, bool defaultValue)
	{
		if (string.IsNullOrEmpty(value))
		{
			return defaultValue;
		}
		if (value.Length == 1)
		{
			return value == StringPool.Lookup(-187720485) || value == StringPool.Lookup(-187720377) || value == StringPool.Lookup(-187808454);
		}
		return string.Compare(value, StringPool.Lookup(-187809282), true) == 0;
	}

	/// <summary>
	/// Does the same checks as ParseFlag but has no null or empty guard, so value must not be null
	/// because value.Length dereferences it. An empty string falls to the case-insensitive
	/// comparison.
	/// </summary>
	internal static bool IsAffirmative(string value)
	{
		if (value.Length == 1)
		{
			return value == StringPool.Lookup(-187720485) || value == StringPool.Lookup(-187720377) || value == StringPool.Lookup(-187808454);
		}
		return string.Compare(value, StringPool.Lookup(-187809282), true) == 0;
	}

	/// <summary>
	/// Null and unmatched strings give None. ToText(PrintMode) writes null for None, which reads
	/// back as None.
	/// </summary>
	internal static PrintMode ParseExportFormat(string value)
	{
		if (value == StringPool.Lookup(-188006752))
		{
			return PrintMode.Single;
		}
		if (value == StringPool.Lookup(-187961633))
		{
			return PrintMode.Multiple;
		}
		return PrintMode.None;
	}

	internal static string ToText(PrintMode value)
	{
		switch (value)
		{
		case PrintMode.Single:
			return StringPool.Lookup(-188006752);
		case PrintMode.Multiple:
			return StringPool.Lookup(-187961633);
		default:
			return null;
		}
	}

	/// <summary>
	/// Null and unmatched strings give Vertical, so Vertical is also what unknown text reads as.
	/// </summary>
	internal static Legend ParseAlignment3(string value)
	{
		if (value == StringPool.Lookup(-187934579))
		{
			return Legend.Horizontal;
		}
		if (value == StringPool.Lookup(-187934569))
		{
			return Legend.Vertical;
		}
		if (value == StringPool.Lookup(-187746102))
		{
			return Legend.Combined;
		}
		return Legend.Vertical;
	}

	/// <summary>
	/// Vertical and unlisted values share one text, which ParseAlignment3 reads as Vertical.
	/// </summary>
	internal static string ToText(Legend value)
	{
		switch (value)
		{
		case Legend.Horizontal:
			return StringPool.Lookup(-187934579);
		case Legend.Combined:
			return StringPool.Lookup(-187746102);
		default:
			return StringPool.Lookup(-187934569);
		}
	}
}
