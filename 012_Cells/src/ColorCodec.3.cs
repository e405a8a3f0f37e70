internal sealed partial class ColorCodec
{
	/// <summary>
	/// Turns one of three pooled keywords into a ValueKind5 by ordinal, case-sensitive string
	/// equality (the C# == operator on strings), checked in the order None, Correlation,
	/// Covariance. Any other text, including a differently cased spelling, does not fall back to a
	/// default: the method throws a FormulaException with ErrorKind.InvalidData, so callers must be
	/// ready to catch it for malformed input.
	/// </summary>
	internal static ValueKind5 ParseResultFromText(string value)
	{
		string text = value;
		if (text == StringPool.Lookup(-187966043))
		{
			return ValueKind5.None;
		}
		string text2 = value;
		if (text2 == StringPool.Lookup(-187711328))
		{
			return ValueKind5.Correlation;
		}
		string text3 = value;
		if (text3 == StringPool.Lookup(-187711318))
		{
			return ValueKind5.Covariance;
		}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966066));
	}

	/// <summary>
	/// Writes a TextDirection2 as the same pooled keyword that ParseDirection2 reads, so the two
	/// round-trip without loss for Context, LeftToRight and RightToLeft. A value outside those
	/// three members, such as an integer cast to the enum, throws InvalidData rather than writing
	/// anything. A new TextDirection2 member needs a matching branch both here and in
	/// ParseDirection2.
	/// </summary>
	internal static string ToDirectionName(TextDirection2 value)
	{
		switch (value)
		{
		case TextDirection2.Context:
			return StringPool.Lookup(-187705499);
		case TextDirection2.LeftToRight:
			return StringPool.Lookup(-187705489);
		case TextDirection2.RightToLeft:
			return StringPool.Lookup(-187705481);
		default:
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966357));
		}
	}

	/// <summary>
	/// Strict reader for the keywords that ToDirectionName writes; the three keys are the same pool
	/// entries used there, and unrecognized text throws InvalidData. ParseItemCategory and
	/// ParseLayoutMode match the same Context key for their own Context members, so changing that
	/// pool entry affects all three readers at once.
	/// </summary>
	internal static TextDirection2 ParseDirection2(string text)
	{
		string text2 = text;
		if (text2 == StringPool.Lookup(-187705499))
		{
			return TextDirection2.Context;
		}
		string text3 = text;
		if (text3 == StringPool.Lookup(-187705489))
		{
			return TextDirection2.LeftToRight;
		}
		string text4 = text;
		if (text4 == StringPool.Lookup(-187705481))
		{
			return TextDirection2.RightToLeft;
		}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966377));
	}

	/// <summary>
	/// Lenient counterpart of ToDirectionName that draws on a separate set of three pool keys. An
	/// undefined enum value does not throw here. It is written with the same key as Context, so the
	/// output is always one of three strings.
	/// </summary>
	internal static string ToDirectionNameOrDefault(TextDirection2 value)
	{
		switch (value)
		{
		case TextDirection2.Context:
			return StringPool.Lookup(-187721598);
		case TextDirection2.LeftToRight:
			return StringPool.Lookup(-187720485);
		case TextDirection2.RightToLeft:
			return StringPool.Lookup(-187711090);
		default:
			return StringPool.Lookup(-187721598);
		}
	}

	/// <summary>
	/// Reads the keys that ToDirectionNameOrDefault writes and falls back to Context for anything
	/// else. A written value always parses back to itself, and unknown or malformed input becomes
	/// Context silently instead of raising an error. ParseListKindOrDefault also matches this
	/// Context key and maps it to TextAlignment.Automatic.
	/// </summary>
	internal static TextDirection2 ParseDirectionOrDefault(string value)
	{
		string text = value;
		if (text == StringPool.Lookup(-187721598))
		{
			return TextDirection2.Context;
		}
		string text2 = value;
		if (text2 == StringPool.Lookup(-187720485))
		{
			return TextDirection2.LeftToRight;
		}
		string text3 = value;
		if (text3 == StringPool.Lookup(-187711090))
		{
			return TextDirection2.RightToLeft;
		}
		return TextDirection2.Context;
	}

	/// <summary>
	/// Names the four PaletteIndex bands that ClassifySize produces; ClassifySize reads a number
	/// rather than these names. Any other value throws InvalidData.
	/// </summary>
	internal static string ToSizeClassName(PaletteIndex value)
	{
		switch (value)
		{
		case PaletteIndex.Hairline:
			return StringPool.Lookup(-187966408);
		case PaletteIndex.Thin:
			return StringPool.Lookup(-187966451);
		case PaletteIndex.Medium:
			return StringPool.Lookup(-187966447);
		case PaletteIndex.Thick:
			return StringPool.Lookup(-187966235);
		default:
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187966231));
		}
	}

	/// <summary>
	/// Buckets a numeric string into four bands using half-open ranges, tested from the smallest
	/// upward. Below 3176 is Hairline, 3176 to 12700 is Thin, 12701 to 25400 is Medium, and 25401
	/// or more is Thick. For example 12700 lands in Thin and 12701 in Medium. Because each test
	/// only checks an upper bound, zero and negative results fall into Hairline.
	/// </summary>
	internal static PaletteIndex ClassifySize(string value)
	{
		int size = ParseIntClamped(value);
		// The thresholds must stay in ascending order, because each test relies on the earlier
		// ones having already ruled out smaller sizes.
		if (size < 3176)
		{
			return PaletteIndex.Hairline;
		}
		if (size < 12701)
		{
			return PaletteIndex.Thin;
		}
		if (size < 25401)
		{
			return PaletteIndex.Medium;
		}
		return PaletteIndex.Thick;
	}

	/// <summary>
	/// Writes a TextAlignment with the keys that ParseListKind reads. Two pairs of members share a
	/// key. None and Black_50pctgray both get the key that ParseListKind turns into None.
	/// HighContrast and White_50pctgray both get the key it turns into HighContrast. As a result,
	/// writing and then reading turns Black_50pctgray into None and White_50pctgray into
	/// HighContrast. ToListKindNameChecked keeps all four apart. Values outside the switch throw
	/// InvalidData.
	/// </summary>
	internal static string ToListKindName(TextAlignment value)
	{
		switch (value)
		{
		case TextAlignment.Automatic:
			return StringPool.Lookup(-187703450);
		case TextAlignment.None:
		case TextAlignment.Black_50pctgray:
			return StringPool.Lookup(-187972710);
		case TextAlignment.HighContrast:
		case TextAlignment.White_50pctgray:
			return StringPool.Lookup(-187972720);
		case TextAlignment.WdDnDiag:
			return StringPool.Lookup(-187966260);
		case TextAlignment.WdDkVert:
			return StringPool.Lookup(-187868014);
		case TextAlignment.WdLtVert:
			return StringPool.Lookup(-187966256);
		case TextAlignment.ThickDiagCross:
			return StringPool.Lookup(-187931092);
		case TextAlignment.WdUpDiag:
			return StringPool.Lookup(-187966302);
		case TextAlignment.WdDkUpDiag:
			return StringPool.Lookup(-187966286);
		case TextAlignment.WdLtUpDiag:
			return StringPool.Lookup(-187966333);
		case TextAlignment.WdOutDnDiag:
			return StringPool.Lookup(-187966305);
		case TextAlignment.ThickBackDiag:
			return StringPool.Lookup(-187965587);
		case TextAlignment.WdLtBackDiag:
			return StringPool.Lookup(-187965570);
		case TextAlignment.ThickBackDiag_back:
			return StringPool.Lookup(-187965623);
		case TextAlignment.WdHorizBrick:
			return StringPool.Lookup(-187965657);
		case TextAlignment.WdSmConfetti:
			return StringPool.Lookup(-187965656);
		case TextAlignment.WdLgConfetti:
			return StringPool.Lookup(-187965640);
		case TextAlignment.WdHorizWave:
			return StringPool.Lookup(-187965682);
		default:
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187965678));
		}
	}

	/// <summary>
	/// Maps pooled keywords to VerticalAnchor using the same five keys that ToItemCategoryName
	/// writes. Unmatched text becomes Automatic, the same value the first branch returns, so after
	/// parsing an unknown input cannot be told apart from the explicit Automatic keyword.
	/// </summary>
	internal static VerticalAnchor ParseItemCategory(string value)
	{
		string text = value;
		if (text == StringPool.Lookup(-187885819))
		{
			return VerticalAnchor.Automatic;
		}
		string text2 = value;
		if (text2 == StringPool.Lookup(-187720321))
		{
			return VerticalAnchor.Exact;
		}
		string text3 = value;
		if (text3 == StringPool.Lookup(-188019661))
		{
			return VerticalAnchor.AtMost;
		}
		if (value == StringPool.Lookup(-187705499))
		{
			return VerticalAnchor.Context;
		}
		if (value == StringPool.Lookup(-187720377))
		{
			return VerticalAnchor.Justify;
		}
		return VerticalAnchor.Automatic;
	}

	/// <summary>
	/// Inverse of ParseItemCategory for its five members. An undefined VerticalAnchor value is
	/// written with the Automatic key rather than throwing, so the output always parses back to a
	/// defined member.
	/// </summary>
	internal static string ToItemCategoryName(VerticalAnchor value)
	{
		switch (value)
		{
		case VerticalAnchor.Automatic:
			return StringPool.Lookup(-187885819);
		case VerticalAnchor.Exact:
			return StringPool.Lookup(-187720321);
		case VerticalAnchor.AtMost:
			return StringPool.Lookup(-188019661);
		case VerticalAnchor.Context:
			return StringPool.Lookup(-187705499);
		case VerticalAnchor.Justify:
			return StringPool.Lookup(-187720377);
		default:
			return StringPool.Lookup(-187885819);
		}
	}

	/// <summary>
	/// Recognizes the pooled NumberingStyle keywords without comparing the input against every key.
	/// It first switches on the string length, then on one character whose position depends on the
	/// length group. That is index 0 for lengths 14 to 17, index 1 for 13, index 5 for 11 and 12,
	/// and index 11 for 21, while length 18 goes straight to its single key. Only then does it run
	/// full ordinal equality against the few keys left. Each index read is within range, because
	/// the length is already fixed by the case.
	/// </summary>
	internal static NumberingStyle ParseNumberingStyle(string value)
	{
		// A null input skips the dispatch and returns None. So does any string whose length or
		// dispatch character matches no branch, so None means both absent and unrecognized.
		if (value != null)
		{
			int length = value.Length;
			char key;
			// The length and character tests only narrow the search; the full comparison still
			// decides. For example, a 13-character input with 'o' at index 1 is compared against
			// exactly four keys and returns None if it equals none of them. If a pool entry is
			// changed, its length and dispatch character must still lead to its branch, or the
			// parser never reaches its comparison.
			switch (length)
			{
			case 16:
				key = value[0];
				switch (key)
				{
				case 'a':
					if (value == StringPool.Lookup(-187965448))
					{
						return NumberingStyle.AlphaLcParenBoth;
					}
					if (value == StringPool.Lookup(-187965487))
					{
						return NumberingStyle.AlphaUcParenBoth;
					}
					break;
				case 'c':
					if (value == StringPool.Lookup(-187965522))
					{
						return NumberingStyle.CircleNumDbPlain;
					}
					break;
				case 'h':
					if (value == StringPool.Lookup(-187965561))
					{
						return NumberingStyle.HindiAlphaPeriod;
					}
					break;
				case 'r':
					if (value == StringPool.Lookup(-187965540))
					{
						return NumberingStyle.RomanLcParenBoth;
					}
					if (value == StringPool.Lookup(-187965835))
					{
						return NumberingStyle.RomanUcParenBoth;
					}
					break;
				case 't':
					if (value == StringPool.Lookup(-187965886))
					{
						return NumberingStyle.ThaiNumParenBoth;
					}
					break;
				}
				break;
			case 13:
				key = value[1];
				switch (key)
				{
				case 'h':
					if (value == StringPool.Lookup(-187965801))
					{
						return NumberingStyle.ThaiNumParenR;
					}
					if (value == StringPool.Lookup(-187969181))
					{
						return NumberingStyle.ThaiNumPeriod;
					}
					break;
				case 'l':
					if (value == StringPool.Lookup(-187965861))
					{
						return NumberingStyle.AlphaLcParenR;
					}
					if (value == StringPool.Lookup(-187965897))
					{
						return NumberingStyle.AlphaLcPeriod;
					}
					if (value == StringPool.Lookup(-187965949))
					{
						return NumberingStyle.AlphaUcParenR;
					}
					if (value == StringPool.Lookup(-187965921))
					{
						return NumberingStyle.AlphaUcPeriod;
					}
					break;
				case 'o':
					if (value == StringPool.Lookup(-187965753))
					{
						return NumberingStyle.RomanLcParenR;
					}
					if (value == StringPool.Lookup(-187965741))
					{
						return NumberingStyle.RomanLcPeriod;
					}
					if (value == StringPool.Lookup(-187965777))
					{
						return NumberingStyle.RomanUcParenR;
					}
					if (value == StringPool.Lookup(-187965765))
					{
						return NumberingStyle.RomanUcPeriod;
					}
					break;
				case 'r':
					if (value == StringPool.Lookup(-187965717))
					{
						return NumberingStyle.ArabicDbPlain;
					}
					break;
				}
				break;
			case 12:
				switch (value[5])
				{
				case 'c':
					if (value == StringPool.Lookup(-187969153))
					{
						return NumberingStyle.Arabic1Minus;
					}
					if (value == StringPool.Lookup(-187969208))
					{
						return NumberingStyle.Arabic2Minus;
					}
					if (value == StringPool.Lookup(-187969243))
					{
						return NumberingStyle.ArabicParenR;
					}
					if (value == StringPool.Lookup(-187969226))
					{
						return NumberingStyle.ArabicPeriod;
					}
					break;
				case 's':
					if (value == StringPool.Lookup(-187969277))
					{
						return NumberingStyle.Ea1ChsPeriod;
					}
					break;
				case 't':
					if (value == StringPool.Lookup(-187969252))
					{
						return NumberingStyle.Ea1ChtPeriod;
					}
					break;
				case 'w':
					if (value == StringPool.Lookup(-187969047))
					{
						return NumberingStyle.Hebrew2Minus;
					}
					break;
				}
				break;
			case 14:
				key = value[0];
				switch (key)
				{
				case 'a':
					if (value == StringPool.Lookup(-187969030))
					{
						return NumberingStyle.ArabicDbPeriod;
					}
					break;
				case 'e':
					if (value == StringPool.Lookup(-187969071))
					{
						return NumberingStyle.Ea1JpnKorPlain;
					}
					break;
				case 'h':
					if (value == StringPool.Lookup(-187969108))
					{
						return NumberingStyle.HindiNumParenR;
					}
					if (value == StringPool.Lookup(-187969093))
					{
						return NumberingStyle.HindiNumPeriod;
					}
					break;
				}
				break;
			case 15:
				key = value[0];
				switch (key)
				{
				case 'a':
					if (value == StringPool.Lookup(-187969130))
					{
						return NumberingStyle.ArabicParenBoth;
					}
					break;
				case 'e':
					if (value == StringPool.Lookup(-187969428))
					{
						return NumberingStyle.Ea1JpnKorPeriod;
					}
					break;
				case 't':
					if (value == StringPool.Lookup(-187969414))
					{
						return NumberingStyle.ThaiAlphaParenR;
					}
					if (value == StringPool.Lookup(-187969456))
					{
						return NumberingStyle.ThaiAlphaPeriod;
					}
					break;
				}
				break;
			case 11:
				key = value[5];
				switch (key)
				{
				case 'c':
					if (value == StringPool.Lookup(-187969490))
					{
						return NumberingStyle.ArabicPlain;
					}
					break;
				case 's':
					if (value == StringPool.Lookup(-187969480))
					{
						return NumberingStyle.Ea1ChsPlain;
					}
					break;
				case 't':
					if (value == StringPool.Lookup(-187969526))
					{
						return NumberingStyle.Ea1ChtPlain;
					}
					break;
				}
				break;
			case 21:
				key = value[11];
				switch (key)
				{
				case 'B':
					if (value == StringPool.Lookup(-187969308))
					{
						return NumberingStyle.CircleNumWdBlackPlain;
					}
					break;
				case 'W':
					if (value == StringPool.Lookup(-187969288))
					{
						return NumberingStyle.CircleNumWdWhitePlain;
					}
					break;
				}
				break;
			case 17:
				key = value[0];
				switch (key)
				{
				case 'e':
					if (value == StringPool.Lookup(-187969316))
					{
						return NumberingStyle.Ea1JpnChsDbPeriod;
					}
					break;
				case 'h':
					if (value == StringPool.Lookup(-187969356))
					{
						return NumberingStyle.HindiAlpha1Period;
					}
					break;
				}
				break;
			case 18:
				if (value == StringPool.Lookup(-187969396))
				{
					return NumberingStyle.ThaiAlphaParenBoth;
				}
				break;
			}
		}
		return NumberingStyle.None;
	}

	/// <summary>
	/// Writes each handled NumberingStyle with the same pool key that ParseNumberingStyle matches
	/// for it, so every member listed here round-trips. None and any undefined value have no
	/// keyword and yield null, so callers must check for null before writing the result out.
	/// </summary>
	internal static string ToNumberingStyleName(NumberingStyle value)
	{
		switch (value)
		{
		case NumberingStyle.AlphaLcParenBoth:
			return StringPool.Lookup(-187965448);
		case NumberingStyle.AlphaLcParenR:
			return StringPool.Lookup(-187965861);
		case NumberingStyle.AlphaLcPeriod:
			return StringPool.Lookup(-187965897);
		case NumberingStyle.AlphaUcParenBoth:
			return StringPool.Lookup(-187965487);
		case NumberingStyle.AlphaUcParenR:
			return StringPool.Lookup(-187965949);
		case NumberingStyle.AlphaUcPeriod:
			return StringPool.Lookup(-187965921);
		case NumberingStyle.Arabic1Minus:
			return StringPool.Lookup(-187969153);
		case NumberingStyle.Arabic2Minus:
			return StringPool.Lookup(-187969208);
		case NumberingStyle.ArabicDbPeriod:
			return StringPool.Lookup(-187969030);
		case NumberingStyle.ArabicDbPlain:
			return StringPool.Lookup(-187965717);
		case NumberingStyle.ArabicParenBoth:
			return StringPool.Lookup(-187969130);
		case NumberingStyle.ArabicParenR:
			return StringPool.Lookup(-187969243);
		case NumberingStyle.ArabicPeriod:
			return StringPool.Lookup(-187969226);
		case NumberingStyle.ArabicPlain:
			return StringPool.Lookup(-187969490);
		case NumberingStyle.CircleNumDbPlain:
			return StringPool.Lookup(-187965522);
		case NumberingStyle.CircleNumWdBlackPlain:
			return StringPool.Lookup(-187969308);
		case NumberingStyle.CircleNumWdWhitePlain:
			return StringPool.Lookup(-187969288);
		case NumberingStyle.Ea1ChsPeriod:
			return StringPool.Lookup(-187969277);
		case NumberingStyle.Ea1ChsPlain:
			return StringPool.Lookup(-187969480);
		case NumberingStyle.Ea1ChtPeriod:
			return StringPool.Lookup(-187969252);
		case NumberingStyle.Ea1ChtPlain:
			return StringPool.Lookup(-187969526);
		case NumberingStyle.Ea1JpnChsDbPeriod:
			return StringPool.Lookup(-187969316);
		case NumberingStyle.Ea1JpnKorPeriod:
			return StringPool.Lookup(-187969428);
		case NumberingStyle.Ea1JpnKorPlain:
			return StringPool.Lookup(-187969071);
		case NumberingStyle.Hebrew2Minus:
			return StringPool.Lookup(-187969047);
		case NumberingStyle.HindiAlpha1Period:
			return StringPool.Lookup(-187969356);
		case NumberingStyle.HindiAlphaPeriod:
			return StringPool.Lookup(-187965561);
		case NumberingStyle.HindiNumParenR:
			return StringPool.Lookup(-187969108);
		case NumberingStyle.HindiNumPeriod:
			return StringPool.Lookup(-187969093);
		case NumberingStyle.RomanLcParenBoth:
			return StringPool.Lookup(-187965540);
		case NumberingStyle.RomanLcParenR:
			return StringPool.Lookup(-187965753);
		case NumberingStyle.RomanLcPeriod:
			return StringPool.Lookup(-187965741);
		case NumberingStyle.RomanUcParenBoth:
			return StringPool.Lookup(-187965835);
		case NumberingStyle.RomanUcParenR:
			return StringPool.Lookup(-187965777);
		case NumberingStyle.RomanUcPeriod:
			return StringPool.Lookup(-187965765);
		case NumberingStyle.ThaiAlphaParenBoth:
			return StringPool.Lookup(-187969396);
		case NumberingStyle.ThaiAlphaParenR:
			return StringPool.Lookup(-187969414);
		case NumberingStyle.ThaiAlphaPeriod:
			return StringPool.Lookup(-187969456);
		case NumberingStyle.ThaiNumParenBoth:
			return StringPool.Lookup(-187965886);
		case NumberingStyle.ThaiNumParenR:
			return StringPool.Lookup(-187965801);
		case NumberingStyle.ThaiNumPeriod:
			return StringPool.Lookup(-187969181);
		default:
			return null;
		}
	}

	/// <summary>
	/// Reader paired with ToListKindName, using the same length-then-character dispatch as
	/// ParseNumberingStyle. Lengths 3, 4, 5, 7 and 9 branch on index 0 before the full comparison,
	/// and the other lengths hold a single candidate each. Null or unmatched text returns None. No
	/// branch yields Black_50pctgray or White_50pctgray, matching ToListKindName writing those two
	/// with the None and HighContrast keys.
	/// </summary>
	internal static TextAlignment ParseListKind(string value)
	{
		if (value != null)
		{
			int length = value.Length;
			char key;
			switch (length)
			{
			case 4:
				key = value[0];
				if (key != 'd')
				{
					if (key == 'n')
					{
						if (value == StringPool.Lookup(-187703450))
						{
							return TextAlignment.Automatic;
						}
					}
					else if (key == 'w' && value == StringPool.Lookup(-187965657))
					{
						return TextAlignment.WdHorizBrick;
					}
				}
				else if (value == StringPool.Lookup(-187931092))
				{
					return TextAlignment.ThickDiagCross;
				}
				break;
			case 3:
				key = value[0];
				if (key != 'd')
				{
					if (key == 's' && value == StringPool.Lookup(-187972710))
					{
						return TextAlignment.None;
					}
				}
				else if (value == StringPool.Lookup(-187972720))
				{
					return TextAlignment.HighContrast;
				}
				break;
			case 5:
				key = value[0];
				if (key != 'h')
				{
					if (key == 'w' && value == StringPool.Lookup(-187965682))
					{
						return TextAlignment.WdHorizWave;
					}
				}
				else if (value == StringPool.Lookup(-187966260))
				{
					return TextAlignment.WdDnDiag;
				}
				break;
			case 9:
				key = value[0];
				if (key != 'd')
				{
					if (key == 'w' && value == StringPool.Lookup(-187965656))
					{
						return TextAlignment.WdSmConfetti;
					}
				}
				else if (value == StringPool.Lookup(-187966302))
				{
					return TextAlignment.WdUpDiag;
				}
				break;
			case 7:
				key = value[0];
				if (key != 'd')
				{
					if (key == 'w' && value == StringPool.Lookup(-187965640))
					{
						return TextAlignment.WdLgConfetti;
					}
				}
				else if (value == StringPool.Lookup(-187966305))
				{
					return TextAlignment.WdOutDnDiag;
				}
				break;
			case 6:
				if (value == StringPool.Lookup(-187868014))
				{
					return TextAlignment.WdDkVert;
				}
				break;
			case 11:
				if (value == StringPool.Lookup(-187966256))
				{
					return TextAlignment.WdLtVert;
				}
				break;
			case 8:
				if (value == StringPool.Lookup(-187966286))
				{
					return TextAlignment.WdDkUpDiag;
				}
				break;
			case 13:
				if (value == StringPool.Lookup(-187966333))
				{
					return TextAlignment.WdLtUpDiag;
				}
				break;
			case 12:
				if (value == StringPool.Lookup(-187965587))
				{
					return TextAlignment.ThickBackDiag;
				}
				break;
			case 10:
				if (value == StringPool.Lookup(-187965570))
				{
					return TextAlignment.WdLtBackDiag;
				}
				break;
			case 15:
				if (value == StringPool.Lookup(-187965623))
				{
					return TextAlignment.ThickBackDiag_back;
				}
				break;
			}
		}
		return TextAlignment.None;
	}

	/// <summary>
	/// Unlike ToListKindName, gives None, White_50pctgray, Black_50pctgray and HighContrast four
	/// separate keys, all different from the ones ToListKindName uses for them. The remaining
	/// members share the keys ToListKindName writes. ParseListKindOrDefault recognizes this whole
	/// set, so values written here round-trip through it. Undefined values throw InvalidData.
	/// </summary>
	internal static string ToListKindNameChecked(TextAlignment value)
	{
		switch (value)
		{
		case TextAlignment.None:
			return StringPool.Lookup(-187867513);
		case TextAlignment.White_50pctgray:
			return StringPool.Lookup(-187968644);
		case TextAlignment.Black_50pctgray:
			return StringPool.Lookup(-187968665);
		case TextAlignment.HighContrast:
			return StringPool.Lookup(-187816304);
		case TextAlignment.Automatic:
			return StringPool.Lookup(-187703450);
		case TextAlignment.WdDnDiag:
			return StringPool.Lookup(-187966260);
		case TextAlignment.WdDkVert:
			return StringPool.Lookup(-187868014);
		case TextAlignment.WdLtVert:
			return StringPool.Lookup(-187966256);
		case TextAlignment.ThickDiagCross:
			return StringPool.Lookup(-187931092);
		case TextAlignment.WdUpDiag:
			return StringPool.Lookup(-187966302);
		case TextAlignment.WdDkUpDiag:
			return StringPool.Lookup(-187966286);
		case TextAlignment.WdLtUpDiag:
			return StringPool.Lookup(-187966333);
		case TextAlignment.WdOutDnDiag:
			return StringPool.Lookup(-187966305);
		case TextAlignment.ThickBackDiag:
			return StringPool.Lookup(-187965587);
		case TextAlignment.WdLtBackDiag:
			return StringPool.Lookup(-187965570);
		case TextAlignment.ThickBackDiag_back:
			return StringPool.Lookup(-187965623);
		case TextAlignment.WdHorizBrick:
			return StringPool.Lookup(-187965657);
		case TextAlignment.WdSmConfetti:
			return StringPool.Lookup(-187965656);
		case TextAlignment.WdLgConfetti:
			return StringPool.Lookup(-187965640);
		case TextAlignment.WdHorizWave:
			return StringPool.Lookup(-187965682);
		default:
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187965678));
		}
	}

	/// <summary>
	/// Lenient reader for ToListKindNameChecked's output. Besides the keys ParseListKind knows,
	/// apart from its two three-character ones, it accepts two extra spellings for Automatic. Null
	/// or unmatched text returns None, so this method never throws.
	/// </summary>
	internal static TextAlignment ParseListKindOrDefault(string value)
	{
		if (value != null)
		{
			int length = value.Length;
			char key;
			switch (length)
			{
			// Three six-character keys share this length, so the dispatch reads index 2 instead of
			// index 0 to tell them apart. 'n' leads to None, 't' to WdDkVert and 'u' to
			// HighContrast, and each is still confirmed by a full comparison.
			case 6:
				key = value[2];
				if (key != 'n')
				{
					if (key != 't')
					{
						if (key == 'u' && value == StringPool.Lookup(-187816304))
						{
							return TextAlignment.HighContrast;
						}
					}
					else if (value == StringPool.Lookup(-187868014))
					{
						return TextAlignment.WdDkVert;
					}
				}
				else if (value == StringPool.Lookup(-187867513))
				{
					return TextAlignment.None;
				}
				break;
			case 16:
				key = value[0];
				if (key != 'd')
				{
					if (key == 's' && value == StringPool.Lookup(-187968665))
					{
						return TextAlignment.Black_50pctgray;
					}
				}
				else if (value == StringPool.Lookup(-187968644))
				{
					return TextAlignment.White_50pctgray;
				}
				break;
			case 4:
				key = value[0];
				if (key != 'd')
				{
					if (key == 'n')
					{
						if (value == StringPool.Lookup(-187703450))
						{
							return TextAlignment.Automatic;
						}
					}
					else if (key == 'w' && value == StringPool.Lookup(-187965657))
					{
						return TextAlignment.WdHorizBrick;
					}
				}
				else if (value == StringPool.Lookup(-187931092))
				{
					return TextAlignment.ThickDiagCross;
				}
				break;
			// Besides WdDnDiag and WdHorizWave, a five-character key beginning with 'f' is read as
			// Automatic. ToListKindNameChecked never writes that key, so it is accepted only on
			// input.
			case 5:
				key = value[0];
				if (key != 'f')
				{
					if (key == 'h')
					{
						if (value == StringPool.Lookup(-187966260))
						{
							return TextAlignment.WdDnDiag;
						}
					}
					else if (key == 'w' && value == StringPool.Lookup(-187965682))
					{
						return TextAlignment.WdHorizWave;
					}
				}
				else if (value == StringPool.Lookup(-187809341))
				{
					return TextAlignment.Automatic;
				}
				break;
			case 9:
				key = value[0];
				if (key != 'd')
				{
					if (key == 'w' && value == StringPool.Lookup(-187965656))
					{
						return TextAlignment.WdSmConfetti;
					}
				}
				else if (value == StringPool.Lookup(-187966302))
				{
					return TextAlignment.WdUpDiag;
				}
				break;
			case 7:
				key = value[0];
				if (key != 'd')
				{
					if (key == 'w' && value == StringPool.Lookup(-187965640))
					{
						return TextAlignment.WdLgConfetti;
					}
				}
				else if (value == StringPool.Lookup(-187966305))
				{
					return TextAlignment.WdOutDnDiag;
				}
				break;
			// Only a one-character input reaches this comparison. Its key is the pool entry that
			// ToDirectionNameOrDefault writes for TextDirection2.Context, taken here as Automatic.
			case 1:
				if (value == StringPool.Lookup(-187721598))
				{
					return TextAlignment.Automatic;
				}
				break;
			case 11:
				if (value == StringPool.Lookup(-187966256))
				{
					return TextAlignment.WdLtVert;
				}
				break;
			case 8:
				if (value == StringPool.Lookup(-187966286))
				{
					return TextAlignment.WdDkUpDiag;
				}
				break;
			case 13:
				if (value == StringPool.Lookup(-187966333))
				{
					return TextAlignment.WdLtUpDiag;
				}
				break;
			case 12:
				if (value == StringPool.Lookup(-187965587))
				{
					return TextAlignment.ThickBackDiag;
				}
				break;
			case 10:
				if (value == StringPool.Lookup(-187965570))
				{
					return TextAlignment.WdLtBackDiag;
				}
				break;
			case 15:
				if (value == StringPool.Lookup(-187965623))
				{
					return TextAlignment.ThickBackDiag_back;
				}
				break;
			}
		}
		return TextAlignment.None;
	}

	/// <summary>
	/// Recognizes two pooled keywords as Highlight and Hover; every other string falls back to None
	/// without an error.
	/// </summary>
	internal static FillStyle2 ParseSetting(string text)
	{
		string text2 = text;
		if (text2 == StringPool.Lookup(-187748330))
		{
			return FillStyle2.Highlight;
		}
		string text3 = text;
		if (text3 == StringPool.Lookup(-188007190))
		{
			return FillStyle2.Hover;
		}
		return FillStyle2.None;
	}

	/// <summary>
	/// Shares the Context, LeftToRight and RightToLeft keys with ParseDirection2 and adds one more
	/// key for Inherit. Unlike ParseDirection2, it returns Context for unmatched text instead of
	/// throwing, so the same input can fail there and succeed here.
	/// </summary>
	internal static ValueKind3 ParseLayoutMode(string value)
	{
		string text = value;
		if (text == StringPool.Lookup(-187705499))
		{
			return ValueKind3.Context;
		}
		string text2 = value;
		if (text2 == StringPool.Lookup(-187968683))
		{
			return ValueKind3.Inherit;
		}
		string text3 = value;
		if (text3 == StringPool.Lookup(-187705489))
		{
			return ValueKind3.LeftToRight;
		}
		if (value == StringPool.Lookup(-187705481))
		{
			return ValueKind3.RightToLeft;
		}
		return ValueKind3.Context;
	}
}
