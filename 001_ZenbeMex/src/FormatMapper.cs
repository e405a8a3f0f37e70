/// <summary>
/// Translates between attribute strings and enum or character values in matched pairs. Each ParseX
/// method compares its input with strings fetched from StringTable.cgza by integer key and returns
/// the value for the matching key. Each FormatX method maps a value back to the string under that
/// same key. Every method is static and shares no state, so calls are independent and need no
/// order. Several values accept two spellings when parsed, and the paired Format method chooses one
/// of them through its bool argument. The longer parsers first branch on the input's length and one
/// character, so each call makes only a few full comparisons, and input that matches nothing yields
/// a fallback value.
/// </summary>
internal sealed class FormatMapper
{
	/// <summary>
	/// Every member is static, so an instance carries no state.
	/// </summary>
	public FormatMapper()
	{
	}

	/// <summary>
	/// Returns OverWhiteCircle, OverComma, OverSolidCircle or UnderSolidCircle when value equals
	/// that mark's key string, and None otherwise. UnderSolidCircle accepts two keys, 1246912761
	/// and 1246912746, and FormatEmphasisMark chooses between them.
	/// </summary>
	internal static ZenbeMex.EmphasisMark ParseEmphasisMark(string value)
	{
		// The negated first test sends an exact match to the else branch. Every other input tries
		// the remaining keys in order and falls through to None.
		if (!(value == StringTable.cgza(1247257198)))
		{
			if (value == StringTable.cgza(1247024802))
			{
				return ZenbeMex.EmphasisMark.OverComma;
			}
			if (value == StringTable.cgza(1247034141))
			{
				return ZenbeMex.EmphasisMark.OverSolidCircle;
			}
			if (value == StringTable.cgza(1246912761) || value == StringTable.cgza(1246912746))
			{
				return ZenbeMex.EmphasisMark.UnderSolidCircle;
			}
		}
		else
		{
			return ZenbeMex.EmphasisMark.OverWhiteCircle;
		}
		return ZenbeMex.EmphasisMark.None;
	}

	/// <summary>
	/// Inverse of ParseEmphasisMark over the same keys, so a mark formatted here parses back to
	/// itself. None or any undefined value gives string.Empty.
	/// </summary>
	internal static string FormatEmphasisMark(ZenbeMex.EmphasisMark value, bool isDot)
	{
		switch (value)
		{
		case ZenbeMex.EmphasisMark.OverWhiteCircle:
			return StringTable.cgza(1247257198);
		case ZenbeMex.EmphasisMark.OverComma:
			return StringTable.cgza(1247024802);
		case ZenbeMex.EmphasisMark.OverSolidCircle:
			return StringTable.cgza(1247034141);
		case ZenbeMex.EmphasisMark.UnderSolidCircle:
			// isDot true selects key 1246912761 and false selects 1246912746. ParseEmphasisMark
			// accepts either, so both parse back to UnderSolidCircle.
			if (!isDot)
			{
				return StringTable.cgza(1246912746);
			}
			return StringTable.cgza(1246912761);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Maps four key strings to Pos, PosBoth, Neg and PosNegTop. Any other input returns
	/// ChoiceKind.None.
	/// </summary>
	internal static ChoiceKind ParseChoice(string value)
	{
		if (!(value == StringTable.cgza(1247208866)))
		{
			if (value == StringTable.cgza(1247254475))
			{
				return ChoiceKind.PosBoth;
			}
			if (value == StringTable.cgza(1247208862))
			{
				return ChoiceKind.Neg;
			}
			if (value == StringTable.cgza(1246912730))
			{
				return ChoiceKind.PosNegTop;
			}
		}
		else
		{
			return ChoiceKind.Pos;
		}
		return ChoiceKind.None;
	}

	/// <summary>
	/// Mirror of ParseChoice over the same four keys. None and undefined values return
	/// string.Empty.
	/// </summary>
	internal static string FormatChoice(ChoiceKind value)
	{
		switch (value)
		{
		case ChoiceKind.Pos:
			return StringTable.cgza(1247208866);
		case ChoiceKind.PosBoth:
			return StringTable.cgza(1247254475);
		case ChoiceKind.Neg:
			return StringTable.cgza(1247208862);
		case ChoiceKind.PosNegTop:
			return StringTable.cgza(1246912730);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Null returns None without any lookups. Otherwise the length and the second character narrow
	/// the input to at most two candidate keys before the exact comparisons. A key entry can
	/// therefore only match if its text has the length and the value[1] of the case it sits in; for
	/// example, the BrokenPlus key must be 10 characters long with 'a' at index 1.
	/// </summary>
	internal static PropertyId ParseFlags(string value)
	{
		if (value != null)
		{
			switch (value.Length)
			{
			case 10:
				// Every length handled here is at least 9, so value[1] is always in range.
				switch (value[1])
				{
				case 'a':
					if (value == StringTable.cgza(1246912726))
					{
						return PropertyId.BrokenPlus;
					}
					if (value == StringTable.cgza(1246912709))
					{
						return PropertyId.BrokenSquare;
					}
					break;
				case 'i':
					if (value == StringTable.cgza(1246912692))
					{
						return PropertyId.AbsoluteNo;
					}
					if (value == StringTable.cgza(1246912667))
					{
						return PropertyId.AbsoluteYes;
					}
					break;
				}
				break;
			case 9:
				switch (value[1])
				{
				case 'a':
					if (value == StringTable.cgza(1246912650))
					{
						return PropertyId.BlackPlus;
					}
					break;
				case 'i':
					if (value == StringTable.cgza(1246912634))
					{
						return PropertyId.ThickThinNo;
					}
					break;
				}
				break;
			case 13:
				switch (value[1])
				{
				case 'a':
					if (value == StringTable.cgza(1246912618))
					{
						return PropertyId.BlackSmallCan;
					}
					break;
				case 'i':
					if (value == StringTable.cgza(1246912606))
					{
						return PropertyId.ThickThinMedNo;
					}
					break;
				}
				break;
			}
		}
		return PropertyId.None;
	}

	/// <summary>
	/// Inverse of ParseFlags with one spelling per flag, which is why it takes no selector
	/// argument. None and unlisted values give string.Empty.
	/// </summary>
	internal static string FormatFlags(PropertyId value)
	{
		switch (value)
		{
		case PropertyId.BrokenPlus:
			return StringTable.cgza(1246912726);
		case PropertyId.BlackPlus:
			return StringTable.cgza(1246912650);
		case PropertyId.BlackSmallCan:
			return StringTable.cgza(1246912618);
		case PropertyId.BrokenSquare:
			return StringTable.cgza(1246912709);
		case PropertyId.AbsoluteNo:
			return StringTable.cgza(1246912692);
		case PropertyId.ThickThinNo:
			return StringTable.cgza(1246912634);
		case PropertyId.ThickThinMedNo:
			return StringTable.cgza(1246912606);
		case PropertyId.AbsoluteYes:
			return StringTable.cgza(1246912667);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// FarEast has two accepted keys and ComplexScript has one. All other input returns Other.
	/// </summary>
	internal static ScriptClass ParseScriptKind(string value)
	{
		if (value == StringTable.cgza(1246912578) || value == StringTable.cgza(1246912563))
		{
			return ScriptClass.FarEast;
		}
		if (value == StringTable.cgza(1247037492))
		{
			return ScriptClass.ComplexScript;
		}
		return ScriptClass.Other;
	}

	/// <summary>
	/// For FarEast, isLigatures true returns key 1246912578 and false returns 1246912563;
	/// ParseScriptKind reads both as FarEast. Other and undefined values use key 1246931041, which
	/// is not among the keys ParseScriptKind compares against.
	/// </summary>
	internal static string FormatScriptKind(ScriptClass value, bool isLigatures)
	{
		switch (value)
		{
		case ScriptClass.FarEast:
			if (!isLigatures)
			{
				return StringTable.cgza(1246912563);
			}
			return StringTable.cgza(1246912578);
		case ScriptClass.ComplexScript:
			return StringTable.cgza(1247037492);
		default:
			return StringTable.cgza(1246931041);
		}
	}

	/// <summary>
	/// Key 1247103498 and any unmatched input both return None, so the first test only skips the
	/// later comparisons. Left, Right and All each have one key.
	/// </summary>
	internal static BorderSide2 ParseSideSet(string value)
	{
		if (!(value == StringTable.cgza(1247103498)))
		{
			if (value == StringTable.cgza(1247104941))
			{
				return BorderSide2.Left;
			}
			if (value == StringTable.cgza(1247259727))
			{
				return BorderSide2.Right;
			}
			if (value == StringTable.cgza(1247103659))
			{
				return BorderSide2.All;
			}
		}
		return BorderSide2.None;
	}

	/// <summary>
	/// None maps to key 1247103498, the same key that the Format methods for text effect,
	/// underline, color and revision write for their empty state. Only undefined values yield
	/// string.Empty.
	/// </summary>
	internal static string FormatSideSet(BorderSide2 value)
	{
		switch (value)
		{
		case BorderSide2.None:
			return StringTable.cgza(1247103498);
		case BorderSide2.Left:
			return StringTable.cgza(1247104941);
		case BorderSide2.Right:
			return StringTable.cgza(1247259727);
		case BorderSide2.All:
			return StringTable.cgza(1247103659);
		default:
			return string.Empty;
		}
	}

	internal static char ParseSpecialChar(string value)
	{
		if (!(value == StringTable.cgza(1247259847)))
		{
			if (value == StringTable.cgza(1247259767))
			{
				return '\u000e';
			}
			if (value == StringTable.cgza(1246912557) || value == StringTable.cgza(1246912530))
			{
				return '\v';
			}
		}
		else
		{
			return '\f';
		}
		return ' ';
	}

	/// <summary>
	/// For '\v', isONE true gives key 1246912557 and false gives 1246912530. A space or any other
	/// character returns string.Empty, so formatting the parser's fallback produces no key.
	/// </summary>
	internal static string FormatSpecialChar(char value, bool isONE)
	{
		switch (value)
		{
		case '\f':
			return StringTable.cgza(1247259847);
		case '\u000e':
			return StringTable.cgza(1247259767);
		case '\v':
			if (!isONE)
			{
				return StringTable.cgza(1246912530);
			}
			return StringTable.cgza(1246912557);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Null returns None without any lookups. Each length case holds one candidate key, except
	/// length 7, where value[1] picks among three. BlinkingBackground, MarchingBlackAnts and
	/// MarchingRedAnts each accept two keys of different lengths: 15 or 16, 9 or 10, and 7 or 8.
	/// </summary>
	internal static ZenbeMex.TextEffect ParseTextEffect(string value)
	{
		if (value != null)
		{
			switch (value.Length)
			{
			case 7:
				// The three seven-character keys are told apart by their second character, which
				// always exists at this length.
				switch (value[1])
				{
				case 'h':
					if (value == StringTable.cgza(1246914461))
					{
						return ZenbeMex.TextEffect.Shimmer;
					}
					break;
				case 'n':
					if (value == StringTable.cgza(1246914467))
					{
						return ZenbeMex.TextEffect.MarchingRedAnts;
					}
					break;
				case 'p':
					if (value == StringTable.cgza(1246914447))
					{
						return ZenbeMex.TextEffect.SparkleText;
					}
					break;
				}
				break;
			case 15:
				if (value == StringTable.cgza(1246912518))
				{
					return ZenbeMex.TextEffect.BlinkingBackground;
				}
				break;
			case 16:
				if (value == StringTable.cgza(1246914536))
				{
					return ZenbeMex.TextEffect.BlinkingBackground;
				}
				break;
			case 6:
				if (value == StringTable.cgza(1246914513))
				{
					return ZenbeMex.TextEffect.LasVegasLights;
				}
				break;
			case 9:
				if (value == StringTable.cgza(1246914508))
				{
					return ZenbeMex.TextEffect.MarchingBlackAnts;
				}
				break;
			case 10:
				if (value == StringTable.cgza(1246914492))
				{
					return ZenbeMex.TextEffect.MarchingBlackAnts;
				}
				break;
			case 8:
				if (value == StringTable.cgza(1246914425))
				{
					return ZenbeMex.TextEffect.MarchingRedAnts;
				}
				break;
			}
		}
		return ZenbeMex.TextEffect.None;
	}

	/// <summary>
	/// Going by the length cases in ParseTextEffect, isTwo true picks the shorter spelling of an
	/// effect that has two. For example, BlinkingBackground gives key 1246912518 (length 15) rather
	/// than 1246914536 (length 16). None and undefined values return the shared empty-state key
	/// 1247103498.
	/// </summary>
	internal static string FormatTextEffect(ZenbeMex.TextEffect value, bool isTwo)
	{
		switch (value)
		{
		case ZenbeMex.TextEffect.BlinkingBackground:
			if (!isTwo)
			{
				return StringTable.cgza(1246914536);
			}
			return StringTable.cgza(1246912518);
		case ZenbeMex.TextEffect.LasVegasLights:
			return StringTable.cgza(1246914513);
		case ZenbeMex.TextEffect.MarchingBlackAnts:
			if (!isTwo)
			{
				return StringTable.cgza(1246914492);
			}
			return StringTable.cgza(1246914508);
		case ZenbeMex.TextEffect.MarchingRedAnts:
			if (!isTwo)
			{
				return StringTable.cgza(1246914425);
			}
			return StringTable.cgza(1246914467);
		case ZenbeMex.TextEffect.Shimmer:
			return StringTable.cgza(1246914461);
		case ZenbeMex.TextEffect.SparkleText:
			return StringTable.cgza(1246914447);
		default:
			return StringTable.cgza(1247103498);
		}
	}

	/// <summary>
	/// Null returns None without any lookups. The length picks a case, and where several keys share
	/// a length, one character separates them before the full comparison; the index used is 0, 1,
	/// 2, 3 or 4 depending on the case. Ten styles accept two keys of different lengths; for
	/// example, DotDash matches key 1247256864 at length 7 and key 1246914282 at length 8 with 'o'
	/// at index 1.
	/// </summary>
	internal static ZenbeMex.Underline ParseUnderline(string value)
	{
		if (value != null)
		{
			switch (value.Length)
			{
			// The index each case inspects must stay below the length that case guards; here index
			// 2 is safe for length 6.
			case 6:
				switch (value[2])
				{
				case 'n':
					if (value == StringTable.cgza(1246932860))
					{
						return ZenbeMex.Underline.Single;
					}
					break;
				case 'u':
					if (value == StringTable.cgza(1247136140))
					{
						return ZenbeMex.Underline.Double;
					}
					break;
				case 't':
					if (value == StringTable.cgza(1247256946))
					{
						return ZenbeMex.Underline.Dotted;
					}
					break;
				}
				break;
			case 5:
				switch (value[0])
				{
				case 't':
					if (value == StringTable.cgza(1246932847))
					{
						return ZenbeMex.Underline.Thick;
					}
					break;
				case 'w':
					if (value == StringTable.cgza(1247256970))
					{
						return ZenbeMex.Underline.Words;
					}
					break;
				}
				break;
			// The DashHeavy and DotDashHeavy keys both have 'h' at index 3, so that branch makes
			// two full comparisons.
			case 12:
				switch (value[3])
				{
				case 't':
					if (value == StringTable.cgza(1246914410))
					{
						return ZenbeMex.Underline.DottedHeavy;
					}
					break;
				case 'h':
					if (value == StringTable.cgza(1246914399))
					{
						return ZenbeMex.Underline.DashHeavy;
					}
					if (value == StringTable.cgza(1246914380))
					{
						return ZenbeMex.Underline.DotDashHeavy;
					}
					break;
				case '-':
					if (value == StringTable.cgza(1246914353))
					{
						return ZenbeMex.Underline.DotDotDash;
					}
					break;
				}
				break;
			case 11:
				switch (value[2])
				{
				case 't':
					if (value == StringTable.cgza(1247256941))
					{
						return ZenbeMex.Underline.DottedHeavy;
					}
					break;
				case 's':
					if (value == StringTable.cgza(1246914342))
					{
						return ZenbeMex.Underline.DashHeavy;
					}
					break;
				case 'v':
					if (value == StringTable.cgza(1246914324))
					{
						return ZenbeMex.Underline.WavyDouble;
					}
					break;
				}
				break;
			case 4:
				switch (value[0])
				{
				case 'd':
					if (value == StringTable.cgza(1247257421))
					{
						return ZenbeMex.Underline.Dash;
					}
					break;
				case 'w':
					if (value == StringTable.cgza(1247261319))
					{
						return ZenbeMex.Underline.Wavy;
					}
					break;
				}
				break;
			case 9:
				switch (value[0])
				{
				case 'd':
					if (value == StringTable.cgza(1246914298))
					{
						return ZenbeMex.Underline.DashLong;
					}
					break;
				case 'w':
					if (value == StringTable.cgza(1247256789))
					{
						return ZenbeMex.Underline.WavyHeavy;
					}
					break;
				}
				break;
			case 8:
				switch (value[1])
				{
				case 'a':
					if (value == StringTable.cgza(1247256899))
					{
						return ZenbeMex.Underline.DashLong;
					}
					break;
				case 'o':
					if (value == StringTable.cgza(1246914282))
					{
						return ZenbeMex.Underline.DotDash;
					}
					break;
				}
				break;
			// At length 15, value[4] separates DashLongHeavy ('-') from DotDotDashHeavy ('D').
			case 15:
				switch (value[4])
				{
				case '-':
					if (value == StringTable.cgza(1246914267))
					{
						return ZenbeMex.Underline.DashLongHeavy;
					}
					break;
				case 'D':
					if (value == StringTable.cgza(1246914253))
					{
						return ZenbeMex.Underline.DotDotDashHeavy;
					}
					break;
				}
				break;
			case 10:
				switch (value[4])
				{
				case '-':
					if (value == StringTable.cgza(1246914202))
					{
						return ZenbeMex.Underline.WavyHeavy;
					}
					break;
				case 'o':
					if (value == StringTable.cgza(1247256839))
					{
						return ZenbeMex.Underline.DotDotDash;
					}
					break;
				case 'D':
					if (value == StringTable.cgza(1246914185))
					{
						return ZenbeMex.Underline.WavyDouble;
					}
					break;
				}
				break;
			case 13:
				if (value == StringTable.cgza(1247256892))
				{
					return ZenbeMex.Underline.DashLongHeavy;
				}
				break;
			case 7:
				if (value == StringTable.cgza(1247256864))
				{
					return ZenbeMex.Underline.DotDash;
				}
				break;
			case 14:
				if (value == StringTable.cgza(1246914231))
				{
					return ZenbeMex.Underline.DotDashHeavy;
				}
				break;
			case 18:
				if (value == StringTable.cgza(1246914168))
				{
					return ZenbeMex.Underline.DotDotDashHeavy;
				}
				break;
			}
		}
		return ZenbeMex.Underline.None;
	}

	/// <summary>
	/// For each of the ten styles with two spellings, isDot_Four true returns the shorter key
	/// according to ParseUnderline's length cases. For example, DashLong gives 1247256899 (length
	/// 8) rather than 1246914298 (length 9). Styles with one key ignore the flag, and None and
	/// undefined styles return the shared empty-state key 1247103498.
	/// </summary>
	internal static string FormatUnderline(ZenbeMex.Underline value, bool isDot_Four)
	{
		switch (value)
		{
		case ZenbeMex.Underline.Single:
			return StringTable.cgza(1246932860);
		case ZenbeMex.Underline.Words:
			return StringTable.cgza(1247256970);
		case ZenbeMex.Underline.Double:
			return StringTable.cgza(1247136140);
		case ZenbeMex.Underline.Dotted:
			return StringTable.cgza(1247256946);
		case ZenbeMex.Underline.Thick:
			return StringTable.cgza(1246932847);
		case ZenbeMex.Underline.Dash:
			return StringTable.cgza(1247257421);
		case ZenbeMex.Underline.DotDash:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914282);
			}
			return StringTable.cgza(1247256864);
		case ZenbeMex.Underline.DotDotDash:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914353);
			}
			return StringTable.cgza(1247256839);
		case ZenbeMex.Underline.Wavy:
			return StringTable.cgza(1247261319);
		case ZenbeMex.Underline.DottedHeavy:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914410);
			}
			return StringTable.cgza(1247256941);
		case ZenbeMex.Underline.DashHeavy:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914399);
			}
			return StringTable.cgza(1246914342);
		case ZenbeMex.Underline.DotDashHeavy:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914231);
			}
			return StringTable.cgza(1246914380);
		case ZenbeMex.Underline.DotDotDashHeavy:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914168);
			}
			return StringTable.cgza(1246914253);
		case ZenbeMex.Underline.WavyHeavy:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914202);
			}
			return StringTable.cgza(1247256789);
		case ZenbeMex.Underline.DashLong:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914298);
			}
			return StringTable.cgza(1247256899);
		case ZenbeMex.Underline.DashLongHeavy:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914267);
			}
			return StringTable.cgza(1247256892);
		case ZenbeMex.Underline.WavyDouble:
			if (!isDot_Four)
			{
				return StringTable.cgza(1246914324);
			}
			return StringTable.cgza(1246914185);
		default:
			return StringTable.cgza(1247103498);
		}
	}

	/// <summary>
	/// Builds a ColorIndex by assignment rather than an early return, so every path, including null
	/// and unmatched input, ends in one conversion through BorderColorCodec.ciyd; unmatched input
	/// converts ColorIndex.None. DarkBlue, DarkCyan, DarkGray, DarkGreen, DarkMagenta, DarkRed,
	/// DarkYellow and LightGray each accept two keys whose lengths differ by one.
	/// </summary>
	internal static ColorValue ParseColor(string value)
	{
		ColorIndex colorIndex = ColorIndex.None;
		if (value != null)
		{
			switch (value.Length)
			{
			case 4:
				switch (value[0])
				{
				case 'b':
					if (value == StringTable.cgza(1247027224))
					{
						colorIndex = ColorIndex.Blue;
					}
					break;
				case 'c':
					if (value == StringTable.cgza(1247029105))
					{
						colorIndex = ColorIndex.Cyan;
					}
					break;
				}
				break;
			case 5:
				switch (value[0])
				{
				case 'b':
					if (value == StringTable.cgza(1247027257))
					{
						colorIndex = ColorIndex.Black;
					}
					break;
				case 'g':
					if (value == StringTable.cgza(1247028261))
					{
						colorIndex = ColorIndex.Green;
					}
					break;
				case 'w':
					if (value == StringTable.cgza(1247026445))
					{
						colorIndex = ColorIndex.White;
					}
					break;
				}
				break;
			case 7:
				switch (value[0])
				{
				case 'd':
					if (value == StringTable.cgza(1247028917))
					{
						colorIndex = ColorIndex.DarkRed;
					}
					break;
				case 'm':
					if (value == StringTable.cgza(1247025468))
					{
						colorIndex = ColorIndex.Magenta;
					}
					break;
				}
				break;
			case 8:
				// Eight-character keys are told apart at index 4. '-' selects the second DarkRed
				// spelling, and 'B', 'C' and 'G' select DarkBlue, DarkCyan and DarkGray.
				switch (value[4])
				{
				case '-':
					if (value == StringTable.cgza(1246914151))
					{
						colorIndex = ColorIndex.DarkRed;
					}
					break;
				case 'B':
					if (value == StringTable.cgza(1247029102))
					{
						colorIndex = ColorIndex.DarkBlue;
					}
					break;
				case 'C':
					if (value == StringTable.cgza(1247029087))
					{
						colorIndex = ColorIndex.DarkCyan;
					}
					break;
				case 'G':
					if (value == StringTable.cgza(1247029052))
					{
						colorIndex = ColorIndex.DarkGray;
					}
					break;
				}
				break;
			case 9:
				// Nine-character keys are split on value[5], which is in range at length 9;
				// LightGray and four dark colors share this length.
				switch (value[5])
				{
				case 'G':
					if (value == StringTable.cgza(1247025936))
					{
						colorIndex = ColorIndex.LightGray;
					}
					break;
				case 'b':
					if (value == StringTable.cgza(1246914128))
					{
						colorIndex = ColorIndex.DarkBlue;
					}
					break;
				case 'c':
					if (value == StringTable.cgza(1246914112))
					{
						colorIndex = ColorIndex.DarkCyan;
					}
					break;
				case 'g':
					if (value == StringTable.cgza(1246914096))
					{
						colorIndex = ColorIndex.DarkGray;
					}
					break;
				case 'r':
					if (value == StringTable.cgza(1247029037))
					{
						colorIndex = ColorIndex.DarkGreen;
					}
					break;
				}
				break;
			case 10:
				switch (value[4])
				{
				case '-':
					if (value == StringTable.cgza(1246914080))
					{
						colorIndex = ColorIndex.DarkGreen;
					}
					break;
				case 't':
					if (value == StringTable.cgza(1246914054))
					{
						colorIndex = ColorIndex.LightGray;
					}
					break;
				case 'Y':
					if (value == StringTable.cgza(1246914071))
					{
						colorIndex = ColorIndex.DarkYellow;
					}
					break;
				}
				break;
			case 11:
				switch (value[4])
				{
				case '-':
					if (value == StringTable.cgza(1246914037))
					{
						colorIndex = ColorIndex.DarkYellow;
					}
					break;
				case 'M':
					if (value == StringTable.cgza(1247028990))
					{
						colorIndex = ColorIndex.DarkMagenta;
					}
					break;
				}
				break;
			case 6:
				if (value == StringTable.cgza(1247026408))
				{
					colorIndex = ColorIndex.Yellow;
				}
				break;
			case 3:
				if (value == StringTable.cgza(1247026779))
				{
					colorIndex = ColorIndex.Red;
				}
				break;
			case 12:
				if (value == StringTable.cgza(1246914011))
				{
					colorIndex = ColorIndex.DarkMagenta;
				}
				break;
			}
		}
		return BorderColorCodec.ciyd(colorIndex);
	}

	/// <summary>
	/// Switches on BorderColorCodec.ciyd(value) read as a ColorIndex. For a color with two keys,
	/// isUsed true returns the shorter spelling; for example, DarkRed gives 1247028917 (length 7)
	/// rather than 1246914151 (length 8). ColorIndex.None and undefined indexes return key
	/// 1247103498.
	/// </summary>
	internal static string FormatColor(ColorValue value, bool isUsed)
	{
		switch (BorderColorCodec.ciyd(value))
		{
		case ColorIndex.None:
			return StringTable.cgza(1247103498);
		case ColorIndex.White:
			return StringTable.cgza(1247026445);
		case ColorIndex.Yellow:
			return StringTable.cgza(1247026408);
		case ColorIndex.Green:
			return StringTable.cgza(1247028261);
		case ColorIndex.Cyan:
			return StringTable.cgza(1247029105);
		case ColorIndex.Magenta:
			return StringTable.cgza(1247025468);
		case ColorIndex.Blue:
			return StringTable.cgza(1247027224);
		case ColorIndex.Red:
			return StringTable.cgza(1247026779);
		case ColorIndex.DarkBlue:
			if (!isUsed)
			{
				return StringTable.cgza(1246914128);
			}
			return StringTable.cgza(1247029102);
		case ColorIndex.DarkCyan:
			if (!isUsed)
			{
				return StringTable.cgza(1246914112);
			}
			return StringTable.cgza(1247029087);
		case ColorIndex.DarkGreen:
			if (!isUsed)
			{
				return StringTable.cgza(1246914080);
			}
			return StringTable.cgza(1247029037);
		case ColorIndex.DarkMagenta:
			if (!isUsed)
			{
				return StringTable.cgza(1246914011);
			}
			return StringTable.cgza(1247028990);
		case ColorIndex.DarkRed:
			if (!isUsed)
			{
				return StringTable.cgza(1246914151);
			}
			return StringTable.cgza(1247028917);
		case ColorIndex.DarkYellow:
			if (!isUsed)
			{
				return StringTable.cgza(1246914037);
			}
			return StringTable.cgza(1246914071);
		case ColorIndex.DarkGray:
			if (!isUsed)
			{
				return StringTable.cgza(1246914096);
			}
			return StringTable.cgza(1247029052);
		case ColorIndex.LightGray:
			if (!isUsed)
			{
				return StringTable.cgza(1246914054);
			}
			return StringTable.cgza(1247025936);
		case ColorIndex.Black:
			return StringTable.cgza(1247027257);
		default:
			return StringTable.cgza(1247103498);
		}
	}

	/// <summary>
	/// Baseline is returned both for its own key and for every unmatched input, so only Superscript
	/// and Subscript need an exact match.
	/// </summary>
	internal static QyrKind ParseScriptPosition(string value)
	{
		if (!(value == StringTable.cgza(1246913992)))
		{
			if (value == StringTable.cgza(1246913977))
			{
				return QyrKind.Superscript;
			}
			if (value == StringTable.cgza(1246913967))
			{
				return QyrKind.Subscript;
			}
		}
		else
		{
			return QyrKind.Baseline;
		}
		return QyrKind.Baseline;
	}

	/// <summary>
	/// Undefined values format as the Baseline key, consistent with the fallback in
	/// ParseScriptPosition.
	/// </summary>
	internal static string FormatScriptPosition(QyrKind value)
	{
		switch (value)
		{
		case QyrKind.Baseline:
			return StringTable.cgza(1246913992);
		case QyrKind.Superscript:
			return StringTable.cgza(1246913977);
		case QyrKind.Subscript:
			return StringTable.cgza(1246913967);
		default:
			return StringTable.cgza(1246913992);
		}
	}

	/// <summary>
	/// Null returns None without any lookups. Each length has one key except 13, where value[0]
	/// separates ChangeBefore from DeleteBefore. The length-4 case matches key 1247103498, which
	/// FormatRevisionType writes for None, so None parses back to itself.
	/// </summary>
	internal static RevisionKind ParseRevisionType(string value)
	{
		if (value != null)
		{
			switch (value.Length)
			{
			case 13:
				switch (value[0])
				{
				case 'c':
					if (value == StringTable.cgza(1246913934))
					{
						return RevisionKind.ChangeBefore;
					}
					break;
				case 'd':
					if (value == StringTable.cgza(1246913906))
					{
						return RevisionKind.DeleteBefore;
					}
					break;
				}
				break;
			case 4:
				if (value == StringTable.cgza(1247103498))
				{
					return RevisionKind.None;
				}
				break;
			case 6:
				if (value == StringTable.cgza(1247208837))
				{
					return RevisionKind.Normal;
				}
				break;
			case 10:
				if (value == StringTable.cgza(1246913951))
				{
					return RevisionKind.AddBefore;
				}
				break;
			case 12:
				if (value == StringTable.cgza(1246913894))
				{
					return RevisionKind.ChangeAfter;
				}
				break;
			case 17:
				if (value == StringTable.cgza(1246913867))
				{
					return RevisionKind.DeleteAndChange;
				}
				break;
			}
		}
		return RevisionKind.None;
	}

	/// <summary>
	/// One key per kind. None and undefined values both write key 1247103498.
	/// </summary>
	internal static string FormatRevisionType(RevisionKind value)
	{
		switch (value)
		{
		case RevisionKind.None:
			return StringTable.cgza(1247103498);
		case RevisionKind.Normal:
			return StringTable.cgza(1247208837);
		case RevisionKind.AddBefore:
			return StringTable.cgza(1246913951);
		case RevisionKind.ChangeBefore:
			return StringTable.cgza(1246913934);
		case RevisionKind.DeleteBefore:
			return StringTable.cgza(1246913906);
		case RevisionKind.ChangeAfter:
			return StringTable.cgza(1246913894);
		case RevisionKind.DeleteAndChange:
			return StringTable.cgza(1246913867);
		default:
			return StringTable.cgza(1247103498);
		}
	}

	/// <summary>
	/// Up is returned for its own key and for all unmatched input. Keys 1247104941 and 1247259727
	/// are the same ones ParseSideSet reads as Left and Right, so one string gives the matching
	/// side in both enums.
	/// </summary>
	internal static LineStyle2 ParseLineStyle(string value)
	{
		if (!(value == StringTable.cgza(1247037715)))
		{
			if (value == StringTable.cgza(1246913843))
			{
				return LineStyle2.TopLeft;
			}
			if (value == StringTable.cgza(1246913828))
			{
				return LineStyle2.TopCtr;
			}
			if (value == StringTable.cgza(1247104941))
			{
				return LineStyle2.Left;
			}
			if (value == StringTable.cgza(1247259727))
			{
				return LineStyle2.Right;
			}
			if (value == StringTable.cgza(1246913806))
			{
				return LineStyle2.BotRight;
			}
		}
		else
		{
			return LineStyle2.Up;
		}
		return LineStyle2.Up;
	}

	/// <summary>
	/// Undefined values format as the Up key, matching the fallback in ParseLineStyle.
	/// </summary>
	internal static string FormatLineStyle(LineStyle2 value)
	{
		switch (value)
		{
		case LineStyle2.Up:
			return StringTable.cgza(1247037715);
		case LineStyle2.TopLeft:
			return StringTable.cgza(1246913843);
		case LineStyle2.TopCtr:
			return StringTable.cgza(1246913828);
		case LineStyle2.Left:
			return StringTable.cgza(1247104941);
		case LineStyle2.Right:
			return StringTable.cgza(1247259727);
		case LineStyle2.BotRight:
			return StringTable.cgza(1246913806);
		default:
			return StringTable.cgza(1247037715);
		}
	}
}
