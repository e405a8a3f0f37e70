/*
 * Converts style values in both directions between gJa property sets holding MIa values and
 * document-model enums. The length helpers share one convention: they return double.MinValue when
 * no conversion applies, and callers test results with Fs.k before using them, falling back to a
 * 12-point font size or a zero width. Lookup-string switches and the StyleNames map pair each enum
 * with a string so that the name and parse methods invert each other, though some values collapse
 * on the way back.
 */
using System.Text.RegularExpressions;

internal static class FormatConversion
{
	/// <summary>
	/// The regex is private, so SplitTokens is its only user, and matching ignores letter case and
	/// the current culture.
	/// </summary>
	private static readonly Regex TokenRegex = new Regex(iEb.i(-612482253), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

	/// <summary>
	/// Built once by CreateStyleNames and shared by ParseStyleIdentifier for name-to-number lookups
	/// and GetStyleName for number-to-name lookups.
	/// </summary>
	private static readonly Gf StyleNames = CreateStyleNames();

	internal static rJa GetStyleKind(gJa properties)
	{
		// The result stays None when properties, the property or a matching value is missing.
		// MIa.j is tested first, so First wins if both values would match.
		rJa result = rJa.None;
		if (properties != null)
		{
			UIa property = properties[iEb.i(-612903213)];
			if (property != null)
			{
				if (property.f().h(MIa.j))
				{
					result = rJa.First;
				}
				else if (property.f().h(MIa.k))
				{
					result = rJa.Second;
				}
			}
		}
		return result;
	}

	internal static RGa CreateStyleKindValue(rJa kind)
	{
		// Only Second maps to MIa.V, so None and First both produce MIa.U.
		MIa value = ((kind == rJa.Second) ? MIa.V : MIa.U);
		return new RGa(new nMa(new MIa[] { value }));
	}

	internal static eMa GetVariant(gJa properties, bool ignore)
	{
		eMa result = eMa.Normal;
		// When ignore is true the property is never read and Normal is returned.
		if (!ignore && properties != null)
		{
			UIa property = properties[iEb.i(-612482085)];
			if (property != null && property.f().h(MIa.S))
			{
				result = eMa.Alternate;
			}
		}
		return result;
	}

	internal static vJa MapKind(yPa kind)
	{
		switch (kind)
		{
		case yPa.Default:
			return vJa.Default;
		case yPa.First:
			return vJa.First;
		case yPa.Second:
			return vJa.Second;
		// Any unlisted yPa value also maps to Default.
		default:
			return vJa.Default;
		}
	}

	internal static double ToPoints(MIa value)
	{
		double points = ToAbsolutePoints(value);
		// ToAbsolutePoints leaves em, ex and rem at double.MinValue. When Fs.k holds, the relative
		// path retries against a 12-point font, so 2em gives 24 and 2ex gives 12.
		if (Fs.k(points))
		{
			points = ToRelativePoints(value, null, 12.0);
		}
		return points;
	}

	internal static double GetSingleLength(RGa values)
	{
		// An empty list or a list of several values is not a single length and yields
		// double.MinValue.
		if (values.d() != 1)
		{
			return double.MinValue;
		}
		return ToPoints(values.q());
	}

	internal static double ToRelativePoints(MIa value, gJa properties, double fontSize)
	{
		// Non-dimension values and units other than em, ex and rem stay at double.MinValue.
		double result = double.MinValue;
		if (value.Zc() == oMa.Dimension)
		{
			gKa dimension = (gKa)value;
			gMa unit = dimension.g();
			switch (unit)
			{
			case gMa.Em:
				result = fontSize * dimension.MIa1RIYc();
				break;
			case gMa.Ex:
				// Ex is taken as half the font size: 10ex at 12 points gives 60.
				result = fontSize * dimension.MIa1RIYc() * 0.5;
				break;
			case gMa.Rem:
			{
				// Rem ignores the fontSize argument and scales the size that GetFontSize reads
				// from properties instead.
				double baseFontSize = GetFontSize(properties);
				result = baseFontSize * dimension.MIa1RIYc();
				break;
			}
			}
		}
		return result;
	}

	internal static double GetBorderWidth(RGa values)
	{
		double result;
		// Three keyword values map to the fixed widths 1.5, 3.0 and 4.5, tested in that order.
		if (values.h(MIa.lb))
		{
			result = 1.5;
		}
		else if (values.h(MIa.kb))
		{
			result = 3.0;
		}
		else if (values.h(MIa.mb))
		{
			result = 4.5;
		}
		else
		{
			double length = GetSingleLength(values);
			// Any other value must be one convertible length, and a value that cannot be converted
			// becomes 0.0 rather than double.MinValue.
			result = ((!Fs.k(length)) ? length : 0.0);
		}
		return result;
	}

	private static double ToAbsolutePoints(MIa value)
	{
		double result = double.MinValue;
		switch (value.Zc())
		{
		case oMa.Number:
			// A plain number is taken as already being in points.
			result = ((PKa)value).b();
			break;
		case oMa.Dimension:
		{
			gKa dimension = (gKa)value;
			// Relies on the order of the gMa enum: only units declared before Em are treated as
			// absolute and converted to points, and Em and later units are left to
			// ToRelativePoints.
			if (dimension.g() < gMa.Em)
			{
				result = dimension.c(gMa.Point);
			}
			break;
		}
		}
		return result;
	}

	internal static double GetFontSize(gJa properties)
	{
		double fontSize = double.MinValue;
		if (properties != null)
		{
			UIa property = properties[iEb.i(-612898678)];
			// Only a single-valued size is read, and only through the absolute path, so a relative
			// font size here counts as unset.
			if (property != null && property.f().d() == 1)
			{
				fontSize = ToAbsolutePoints(property.f().q());
			}
		}
		if (Fs.k(fontSize))
		{
			// The 12.0 fallback matches the font size that ToPoints assumes for relative units.
			fontSize = 12.0;
		}
		return fontSize;
	}

	internal static string[] SplitTokens(string text)
	{
		// Returns every match in order. Text with no matches yields an empty array, and null text
		// makes Regex.Matches throw.
		MatchCollection matchCollection = TokenRegex.Matches(text);
		string[] tokens = new string[matchCollection.Count];
		for (int i = 0; i < matchCollection.Count; i++)
		{
			tokens[i] = matchCollection[i].Value;
		}
		return tokens;
	}

	internal static VOa GetTextFlow(ZenbeMex.Paragraph paragraph)
	{
		if (paragraph.ParentSection == null)
		{
			// A paragraph outside any section defaults to horizontal flow.
			return VOa.Horizontal;
		}
		return ConvertTextFlow(paragraph.ParentSection.PageSetup.G());
	}

	internal static VOa ConvertTextFlow(edb flow)
	{
		switch (flow)
		{
		// Only Vertical and VNonV read as vertical, and every other edb value is horizontal.
		default:
			return VOa.Horizontal;
		case edb.Vertical:
		case edb.VNonV:
			return VOa.Vertical;
		case edb.Horizontal:
		case edb.LrBt:
		case edb.RlTb:
		case edb.HorizontalRotatedFarEast:
			return VOa.Horizontal;
		}
	}

	internal static edb ConvertTextFlow(VOa flow)
	{
		switch (flow)
		{
		default:
			return edb.Horizontal;
		// VerticalFarEast collapses into edb.Vertical, so a round trip through both
		// ConvertTextFlow overloads returns plain Vertical.
		case VOa.Vertical:
		case VOa.VerticalFarEast:
			return edb.Vertical;
		case VOa.Horizontal:
			return edb.Horizontal;
		}
	}

	internal static string GetTextFlowName(VOa flow)
	{
		return flow switch
		{
			VOa.Horizontal => iEb.i(-612482265), 
			VOa.Vertical => iEb.i(-612482293), 
			VOa.VerticalFarEast => iEb.i(-612482179), 
			_ => iEb.i(-612482265), 
		};
	}

	internal static VOa ParseTextFlow(string text)
	{
		// Comparisons are exact and case-sensitive, and unrecognized or null text gives
		// Horizontal, the inverse of GetTextFlowName.
		if (text == iEb.i(-612482265))
		{
			return VOa.Horizontal;
		}
		if (text == iEb.i(-612482293))
		{
			return VOa.Vertical;
		}
		if (text == iEb.i(-612482179))
		{
			return VOa.VerticalFarEast;
		}
		return VOa.Horizontal;
	}

	internal static string GetWritingModeName(VOa flow)
	{
		// Unlisted values fall back to the same entry as Horizontal.
		return flow switch
		{
			VOa.Horizontal => iEb.i(-613387846), 
			VOa.Vertical => iEb.i(-613387850), 
			VOa.VerticalFarEast => iEb.i(-612482193), 
			_ => iEb.i(-613387846), 
		};
	}

	internal static ZenbeMex.StyleIdentifier ParseStyleIdentifier(RGa values)
	{
		// Only a single identifier value is looked up, and lists or other value kinds yield Nil.
		if (values.d() == 1 && values.q().Zc() == oMa.Identifier)
		{
			string text = ((WJa)values.q()).c();
			int identifier = StyleNames.f(text);
			if (!Gf.k(identifier))
			{
				// The lookup result is cast straight to StyleIdentifier, so StyleNames keys must
				// equal that enum's numeric values.
				return (ZenbeMex.StyleIdentifier)identifier;
			}
		}
		return ZenbeMex.StyleIdentifier.Nil;
	}

	internal static string GetStyleName(ZenbeMex.StyleIdentifier styleIdentifier)
	{
		return StyleNames.i((int)styleIdentifier);
	}

	internal static string GetOrientationName(ZenbeMex.TextOrientation orientation)
	{
		// Upward, Downward and VerticalFarEast all share one name, and ParseOrientation maps that
		// name back to VerticalFarEast only, so Upward and Downward do not round-trip.
		switch (orientation)
		{
		case ZenbeMex.TextOrientation.Upward:
		case ZenbeMex.TextOrientation.Downward:
		case ZenbeMex.TextOrientation.VerticalFarEast:
			return iEb.i(-613387850);
		default:
			return iEb.i(-613387846);
		}
	}

	internal static ZenbeMex.TextOrientation ParseOrientation(string text)
	{
		if (VO.aa(text, iEb.i(-613387850)))
		{
			return ZenbeMex.TextOrientation.VerticalFarEast;
		}
		return ZenbeMex.TextOrientation.Horizontal;
	}

	internal static void WriteSectionStart(ZenbeMex.SectionStart sectionStart, MLa writer)
	{
		// One start pair is written per case. NewColumn uses a different key from the other cases,
		// and the default case shares its value string with NewColumn.
		switch (sectionStart)
		{
		case ZenbeMex.SectionStart.Continuous:
			writer.b(iEb.i(-612476927), iEb.i(-613090920));
			break;
		case ZenbeMex.SectionStart.NewColumn:
			writer.b(iEb.i(-612482213), iEb.i(-612902982));
			break;
		case ZenbeMex.SectionStart.EvenPage:
			writer.b(iEb.i(-612476927), iEb.i(-612903640));
			break;
		case ZenbeMex.SectionStart.OddPage:
			writer.b(iEb.i(-612476927), iEb.i(-613115748));
			break;
		default:
			writer.b(iEb.i(-612476927), iEb.i(-612902982));
			break;
		}
		// These two fixed pairs are always written after the start pair.
		writer.b(iEb.i(-612482375), iEb.i(-612482388));
		writer.b(iEb.i(-613059357), iEb.i(-613143581));
	}

	internal static void WritePageSetup(ZenbeMex.PageSetup pageSetup, MLa writer)
	{
		// The page size is written in points, and the margins go in top, right, bottom, left
		// order.
		writer.q(pageSetup.PageWidth, pageSetup.PageHeight, gMa.Point);
		writer.o(pageSetup.TopMargin, pageSetup.RightMargin, pageSetup.BottomMargin, pageSetup.LeftMargin);
	}

	internal static ZenbeMex.BaselineAlignment ParseBaselineAlignment(string text)
	{
		// Lower-casing first makes the match case-insensitive. Null text throws here, and unknown
		// text yields Baseline.
		string value = text.ToLowerInvariant();
		if (value == iEb.i(-612482416))
		{
			return ZenbeMex.BaselineAlignment.Center;
		}
		if (value == iEb.i(-612903643))
		{
			return ZenbeMex.BaselineAlignment.Top;
		}
		if (value == iEb.i(-613115768))
		{
			return ZenbeMex.BaselineAlignment.Bottom;
		}
		return ZenbeMex.BaselineAlignment.Baseline;
	}

	internal static MIa ToBaselineValue(ZenbeMex.BaselineAlignment alignment)
	{
		switch (alignment)
		{
		case ZenbeMex.BaselineAlignment.Top:
			return MIa.D;
		case ZenbeMex.BaselineAlignment.Center:
			return MIa.F;
		case ZenbeMex.BaselineAlignment.Bottom:
			return MIa.E;
		// Baseline and any unlisted value map to MIa.I.
		default:
			return MIa.I;
		}
	}

	internal static bool IsSupported(string name, gJa properties, bool restricted)
	{
		// Only three names are recognized, and any other name returns false.
		if (name == iEb.i(-612898689))
		{
			// Unrestricted use needs HasBoxDecoration to find a border, side value or extra
			// property, while restricted use is always accepted.
			if (!restricted)
			{
				return HasBoxDecoration(properties);
			}
			return true;
		}
		if (name == iEb.i(-612482127))
		{
			return true;
		}
		if (name == iEb.i(-612903187))
		{
			// Restricted use is refused if either of the two properties is present.
			if (restricted)
			{
				return properties[iEb.i(-613115623)] == null && properties[iEb.i(-612482417)] == null;
			}
			return true;
		}
		return false;
	}

	private static Gf CreateStyleNames()
	{
		// Keys 0 to 9 plus 85, 87 and 88 are the only style identifiers that ParseStyleIdentifier
		// can produce.
		Gf result = new Gf(false);
		result.d(0, MIa.q.c());
		result.d(1, MIa.lc.c());
		result.d(2, MIa.mc.c());
		result.d(3, MIa.nc.c());
		result.d(4, MIa.oc.c());
		result.d(5, MIa.pc.c());
		result.d(6, MIa.qc.c());
		result.d(7, MIa.rc.c());
		result.d(8, MIa.sc.c());
		result.d(9, MIa.tc.c());
		result.d(88, MIa.uc.c());
		result.d(85, MIa.vc.c());
		result.d(87, MIa.wc.c());
		return result;
	}

	private static bool HasBoxDecoration(gJa properties)
	{
		// Returns true at the first hit, checking in order: a border with a non-None line style
		// and a positive width, then per-side values, then any of four extra properties.
		ZenbeMex.BorderType[] borderTypes = new ZenbeMex.BorderType[4]
		{
			ZenbeMex.BorderType.Top,
			ZenbeMex.BorderType.Right,
			ZenbeMex.BorderType.Bottom,
			ZenbeMex.BorderType.Left
		};
		foreach (ZenbeMex.BorderType borderType in borderTypes)
		{
			THa border = THa.l(properties, borderType, false);
			if (border != null && border.B() != ZenbeMex.LineStyle.None && border.E() > 0.0)
			{
				return true;
			}
		}
		string[] sides = new string[4]
		{
			iEb.i(-612474955),
			iEb.i(-612475000),
			iEb.i(-612474911),
			iEb.i(-612474928)
		};
		foreach (string side in sides)
		{
			// A side counts when its k lookup equals a fixed string or when its g or i value
			// passes IsSet.
			if (properties.k(side) == iEb.i(-613090920))
			{
				return true;
			}
			if (IsSet(properties.g(side)) || IsSet(properties.i(side)))
			{
				return true;
			}
		}
		string[] extraKeys = new string[4]
		{
			iEb.i(-612478810),
			iEb.i(-612478671),
			iEb.i(-612478586),
			iEb.i(-612478612)
		};
		foreach (string key in extraKeys)
		{
			if (properties[key] != null)
			{
				return true;
			}
		}
		return false;
	}

	private static bool IsSet(double value)
	{
		// A value counts as set only when neither Fs.k nor Fs.j holds for it.
		return !Fs.k(value) && !Fs.j(value);
	}
}
