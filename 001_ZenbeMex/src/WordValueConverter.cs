/*
 * Converts values between the document model and their text attribute forms. It parses and formats
 * percents, fractions, angles, colors, shading, border widths and arrow sizes, works out absolute
 * tab positions from paragraph, cell and section layout, pulls arguments out of field code text,
 * and escapes or decodes names. Every method is static and shares only the read-only regexes,
 * separators and the StopChars table. The percent, fraction, angle and image formatters pass
 * stored integers through UnitConverter4.dote before rendering, and the matching parsers pass
 * parsed doubles through UnitConverter4.dotf, so each Format/Parse pair works on the same stored
 * scale.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

internal static class WordValueConverter
{
	/// <summary>
	/// Characters not allowed in any of ST_LongHexNumber, ST_Guid, ST_String and ST_PtrStr.
	/// </summary>
	private static readonly char[] StopChars = new char[]
		{
			'\x0000', '\x0001', '\x0002', '\x0003', '\x0004', '\x0005', '\x0006', '\x0007', '\x0008', '\x0009',
			'\x000A', '\x000B', '\x000C', '\x000D', '\x000E', '\x000F', '\x0010', '\x0011', '\x0012', '\x0013',
			'\x0014', '\x0015', '\x0016', '\x0017', '\x0018', '\x0019', '\x001A', '\x001B', '\x001C', '\x001D',
			'\x001E', '\x001F', '"', '<', '>', '|'
		};

	/// <summary>
	/// Compiled once and shared by every call. EscapeInvalidNameChars runs this one only against
	/// the first character of a name.
	/// </summary>
	private static readonly Regex InvalidFirstCharRegex = new Regex(StringTable.cgza(1247764378), RegexOptions.Compiled | RegexOptions.CultureInvariant);
	/// <summary>
	/// EscapeInvalidNameChars runs this against every character after the first, and each match is
	/// replaced with its escaped code.
	/// </summary>
	private static readonly Regex InvalidNameCharRegex = new Regex(StringTable.cgza(1247761297), RegexOptions.Compiled);
	/// <summary>
	/// DecodeEscapedChars uses the matches of this pattern as escape sequences, trims their
	/// underscores and parses what is left as hex.
	/// </summary>
	private static readonly Regex EscapedCharRegex = new Regex(StringTable.cgza(1247761734), RegexOptions.Compiled);

	/// <summary>
	/// ResolveRelativePath strips these from the start of a relative target before it is combined
	/// with the base path.
	/// </summary>
	private static readonly char[] SlashPathSeparators = new char[] { '\\', '/' };

	internal static bool IsComplexScriptChar(int ch)
	{
		// Either test is enough. A character that CharAppender.bncq accepts counts as complex
		// script even when CharacterScripts.awef puts it in another class.
		return CharacterScripts.awef(ch) == ScriptClass.ComplexScript || CharAppender.bncq(ch);
	}

	internal static BinaryMetadataRecord LoadEmbeddedFont(CompoundStorage storage)
	{
		// The stream is only checked for size here. The record itself is built from the whole
		// storage, not from this stream.
		MemoryStream stm = storage.exmz(StringTable.cgza(1247580157));
		BinaryMetadataRecord record = null;
		// A missing stream, or one shorter than 32 bytes, leaves the result null, so callers must
		// handle null.
		if (stm != null && stm.Length >= 32)
		{
			record = BinaryMetadataRecord.FromContainer(storage);
		}
		return record;
	}

	internal static double GetTabPosition(Paragraph para, AbsolutePositionTab tab)
	{
		// The padding is computed before the switch, but a Left tab returns 0 and ignores it.
		double padding = GetPaddingInfo(para, tab);
		Section sect = para.ParentSection;
		switch (tab.fcke())
		{
			case NumberingMode.Left:
				{
					return 0;
				}

			case NumberingMode.Right:
				{
					// A Right tab sits at PageSetup.fhki() plus the padding, which for right tabs
					// also includes the cgib term added in GetPaddingInfo.
					return sect.PageSetup.fhki() + padding;
				}

			case NumberingMode.Center:
				{
					return GetAwaitedCenterTabStopPosition(para, sect, padding);
				}

			default:
				{
					// Any alignment other than Left, Right or Center throws, which matches the
					// mapping in ToTabAlignment.
					throw new InvalidOperationException(StringTable.cgza(1246947494));
				}
		}
	}

	private static double GetAwaitedCenterTabStopPosition(Paragraph para, Section sect, double padding)
	{
		double areaWidth;
		// Inside a table cell the centre is measured across the cell's usable width. Otherwise it
		// is measured across one text column of the section.
		if (para.IsInCell && para.fhln() != null)
		{
			CellFormat cellFormat = para.fhln().CellFormat;
			// Usable cell width is the cell width minus both side paddings, e.g. 200 - 5 - 5 =
			// 190, which gives a centre at 95 plus padding.
			areaWidth = cellFormat.Width - cellFormat.LeftPadding - cellFormat.RightPadding;
		}
		else
		{
			PageSetup2 sectColumns = sect.fimt();
			double pageWidth = sect.PageSetup.fhki();
			double columnSpacing = UnitConverter4.dosq(sectColumns.GetLineSpacing());
			int columnsCount = sectColumns.GetSectionCount();
			// The gaps between columns are removed, then the rest is split evenly. With fhki()
			// 468, spacing 36 and 2 columns the width is (468 - 36) / 2 = 216. A column count of
			// zero would make this double division give infinity or NaN instead of throwing.
			areaWidth = (pageWidth - columnSpacing * (columnsCount - 1)) / columnsCount;
		}
		return areaWidth / 2 + padding;
	}

	private static double GetPaddingInfo(Paragraph para, AbsolutePositionTab tab)
	{
		// Padding applies only when tab.fckf() is 0. Otherwise the method returns 0.
		ParagraphFormat3 info = para.fhlu();
		double padding = 0;
		if ((int)tab.fckf() == 0)
		{
			int left = info.cgid();
			// The two tests run in sequence, and when both pass the second assignment wins. With
			// cgid 0, cghu 720 and cghw -360 the padding ends up as dosq(360).
			if (info.cghu() > left)
			{
				padding = UnitConverter4.dosq(info.cghu() - left);
			}
			if (Math.Abs(info.cghw()) > left)
			{
				padding = UnitConverter4.dosq(Math.Abs(info.cghw()) - left);
			}
			// Right tabs also get the cgib value added on top of whichever padding was chosen
			// above.
			if (tab.fcke() == NumberingMode.Right)
			{
				padding += UnitConverter4.dosq(info.cgib());
			}
		}
		return padding;
	}

	internal static TabLeader ToTabLeader(SectionKind2 leaderType)
	{
		// Heavy maps to Line and Hyphens to Dashes. Any leader kind that is not listed throws.
		switch (leaderType)
		{
			case SectionKind2.None:
				{
					return TabLeader.None;
				}

			case SectionKind2.Dots:
				{
					return TabLeader.Dots;
				}

			case SectionKind2.Heavy:
				{
					return TabLeader.Line;
				}

			case SectionKind2.MiddleDot:
				{
					return TabLeader.MiddleDot;
				}

			case SectionKind2.Hyphens:
				{
					return TabLeader.Dashes;
				}

			default:
				{
					throw new InvalidOperationException(StringTable.cgza(1246947535));
				}
		}
	}

	internal static TabAlignment ToTabAlignment(NumberingMode alignmentType)
	{
		// Same three alignments as GetTabPosition. It uses the same exception message for anything
		// else.
		switch (alignmentType)
		{
			case NumberingMode.Left:
				{
					return TabAlignment.Left;
				}

			case NumberingMode.Right:
				{
					return TabAlignment.Right;
				}

			case NumberingMode.Center:
				{
					return TabAlignment.Center;
				}

			default:
				{
					throw new InvalidOperationException(StringTable.cgza(1246947494));
				}
		}
	}

	internal static bool IsShapeOnlyParagraph(Paragraph paragraph)
	{
		// Returns true for a paragraph with no children too, because the loop then never runs.
		foreach (Node child in paragraph.GetChildNodes(NodeType.Any, false))
		{
			if (child.NodeType != NodeType.Shape && child.NodeType != NodeType.GroupShape)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Retrieves the value of a document property by the specified name.
	/// </summary>
	/// <param name="properties">The document context holding the properties.</param>
	/// <param name="name">The property name.</param>
	/// <returns>The property value, or null if the property is not found.</returns>
	internal static string GetPropertyValue(DocumentContext3 properties, string name)
	{
		// Goes through FindProperty, so if several properties share the name, the first one wins.
		CustomProperty property = FindProperty(properties, name);
		if (property == null)
			return null;
		return property.dmot();
	}

	internal static CustomProperty FindProperty(DocumentContext3 properties, string name)
	{
		// Linear scan with exact, case-sensitive string equality. It stops at the first match.
		foreach (CustomProperty prop in properties.czka())
			if (prop.dmou() == name)
				return prop;
		return null;
	}

	internal static bool IsTocOrIndexField(FieldChar fieldChar)
	{
		return fieldChar.FieldType == FieldType.FieldIndex || fieldChar.FieldType == FieldType.FieldTOC;
	}

	internal static bool IsKnownDocumentProperty(string name)
	{
		// Exact, case-sensitive comparison against seven fixed names. Any other spelling returns
		// false.
		return name == StringTable.cgza(1247761686)
			|| name == StringTable.cgza(1247761661)
			|| name == StringTable.cgza(1247761610)
			|| name == StringTable.cgza(1247649964)
			|| name == StringTable.cgza(1247761709)
			|| name == StringTable.cgza(1247761636)
			|| name == StringTable.cgza(1247761599);
	}

	internal static int ScaleByFactor(int value, double factor)
	{
		// The int cast truncates toward zero, e.g. 7 with factor 1.5 gives 10, and -7 gives -10.
		return (int)(value * factor);
	}

	internal static double GetScaleFactor(int width, int height)
	{
		// Invalid dimensions leave the scale at 1. For valid ones the factor is 1e+06 divided by
		// the smaller side, e.g. 2000 by 4000 gives 500.
		if (!AreValidDimensions(width, height))
			return 1;
		int smaller = width < height ? width : height;
		if (smaller != 0)
			return 1e+06 / smaller;
		return 1;
	}

	internal static bool AreValidDimensions(int width, int height)
	{
		// Both sides must be positive and at least one must be under 500000. So 600000 by 400000
		// passes, but 600000 by 600000 does not.
		return width > 0 && height > 0 && (width < 500000 || height < 500000);
	}

	internal static string FormatAngle(int value)
	{
		// Takes dote(value), adds 180 when the raw value is negative, reduces modulo 360 and
		// multiplies by 10. A dote result of -30 gives 150, which becomes 1500. C# % keeps the
		// sign of the dividend, so results below -180 stay negative.
		return FormatHelper.FormatDoubleNinePlaces((UnitConverter4.dote(value) + (value < 0 ? 180 : 0)) % 360d * 10d);
	}

	internal static string FormatRotation(int value)
	{
		return FormatHelper.FormatDoubleNinePlaces(UnitConverter4.dote(value));
	}

	internal static int ParseNumericValue(string value)
	{
		return UnitConverter4.dotf(FormatHelper.ParseDoubleOrZero(value));
	}

	internal static int ParseAngleOrLength(string value)
	{
		// Replace removes the three unit tokens anywhere in the string, not only at the end. The
		// suffix tests below still look at the original value.
		string number = value.Replace(StringTable.cgza(1247761582), string.Empty).Replace(StringTable.cgza(1247136448), string.Empty).Replace(StringTable.cgza(1247136458), string.Empty);
		double result = FormatHelper.ParseDoubleOrZero(number);
		// Only one suffix scales the number: the first multiplies by 0.9 and the second converts
		// radians to degrees. The third token is just stripped.
		if (value.EndsWith(StringTable.cgza(1247761582), StringComparison.Ordinal))
			result *= 0.9;
		else if (value.EndsWith(StringTable.cgza(1247136448), StringComparison.Ordinal))
			result = result * 180d / Math.PI;
		return UnitConverter4.dotf(result);
	}

	internal static string ExtractAttributeValue(string text, string name)
	{
		// Returns an empty string, never null, when StringHelper.dwlf rejects the text or the name
		// is absent.
		if (!StringHelper.dwlf(text))
			return string.Empty;
		int start = text.IndexOf(name, StringComparison.Ordinal);
		if (start == -1)
			return string.Empty;
		start += name.Length;
		// The value runs from just after the first occurrence of the name up to the next delimiter
		// token, or to the end of the text. Spaces are then trimmed.
		int end = text.IndexOf(StringTable.cgza(1247031650), start, StringComparison.Ordinal);
		end = end != -1 ? end : text.Length;
		return text.Substring(start, end - start).Trim(' ');
	}

	internal static string ExtractQuotedValue(string text)
	{
		// Null when the opening marker is missing. The value lies between the first two
		// occurrences of the quote token found at or after that marker.
		int start = text.IndexOf(StringTable.cgza(1247236164), StringComparison.Ordinal);
		if (start == -1)
			return null;
		start = text.IndexOf(StringTable.cgza(1247037905), start, StringComparison.Ordinal) + 1;
		int end = text.IndexOf(StringTable.cgza(1247037905), start, StringComparison.Ordinal);
		if (end != -1)
			return text.Substring(start, end - start);
		return null;
	}

	internal static string ExtractFileNameArgument(string text)
	{
		if (!StringHelper.dwlf(text))
			return string.Empty;
		int start = text.IndexOf(StringTable.cgza(1247761563), StringComparison.Ordinal);
		if (start == -1)
			return string.Empty;
		// Skips a fixed 4 characters past the start of the found token, not the token's own
		// length. Trimming spaces comes next.
		text = text.Substring(start + 4).Trim(' ');
		// The argument ends at the first token of one kind, or else at the first of the other, or
		// else at the end of the text. Surrounding spaces and double quotes are stripped.
		int end = text.IndexOf(StringTable.cgza(1247037905), StringComparison.Ordinal);
		if (end == -1)
			end = text.IndexOf(StringTable.cgza(1247032340), StringComparison.Ordinal);
		end = end != -1 ? end : text.Length;
		return text.Substring(0, end).Trim(' ').Trim('"');
	}

	internal static string ExtractFieldArgument(string text, string name)
	{
		if (!StringHelper.dwlf(text))
			return string.Empty;
		int start = text.IndexOf(name, StringComparison.Ordinal);
		if (start == -1)
			return string.Empty;
		start += name.Length;
		// Prefers the first delimiter kind if it occurs anywhere after the name. Otherwise it uses
		// the second. The value starts one character after that delimiter.
		string delimiter = text.IndexOf(StringTable.cgza(1247037905), start, StringComparison.Ordinal) != -1
			? StringTable.cgza(1247037905)
			: StringTable.cgza(1247032340);
		start = text.IndexOf(delimiter, start, StringComparison.Ordinal);
		if (start == -1)
			return string.Empty;
		start++;
		int end = text.IndexOf(StringTable.cgza(1247037905), start, StringComparison.Ordinal);
		if (end == -1)
			end = text.IndexOf(StringTable.cgza(1247032340), start, StringComparison.Ordinal);
		end = end != -1 ? end : text.Length;
		// Unlike ExtractAttributeValue, no trimming is done, so any spaces inside the delimiters
		// are kept.
		return text.Substring(start, end - start);
	}

	internal static string DetectImageFormat(string text)
	{
		// The first marker is required. After that the four format markers are tried in a fixed
		// order, and the first one present decides the result.
		if (text.IndexOf(StringTable.cgza(1247237103), StringComparison.Ordinal) == -1)
			return null;
		if (text.IndexOf(StringTable.cgza(1247761552), StringComparison.Ordinal) != -1)
			return StringTable.cgza(1247024497);
		if (text.IndexOf(StringTable.cgza(1247186279), StringComparison.Ordinal) != -1)
			return StringTable.cgza(1247037702);
		if (text.IndexOf(StringTable.cgza(1247229314), StringComparison.Ordinal) != -1)
			return StringTable.cgza(1247024553);
		if (text.IndexOf(StringTable.cgza(1247186288), StringComparison.Ordinal) != -1)
			return StringTable.cgza(1247024265);
		return null;
	}

	internal static string MapImageFormatToExtension(string format)
	{
		// Accepts exactly the four format strings that DetectImageFormat returns. Anything else,
		// including null, gives null.
		if (format == StringTable.cgza(1247024497))
			return StringTable.cgza(1247761548);
		if (format == StringTable.cgza(1247037702))
			return StringTable.cgza(1247761532);
		if (format == StringTable.cgza(1247024553))
			return StringTable.cgza(1247761516);
		if (format == StringTable.cgza(1247024265))
			return StringTable.cgza(1247761495);
		return null;
	}

	internal static string GetDirectionSuffix(string text)
	{
		// Two-way choice. The second result is the same table entry that FormatSpacingLabel treats
		// as needing a unit.
		if (text.IndexOf(StringTable.cgza(1247761466), StringComparison.Ordinal) == -1)
			return StringTable.cgza(1247761463);
		return StringTable.cgza(1247761438);
	}

	internal static string FormatSpacingLabel(string value)
	{
		string unit;
		// A unit is added only for these two tokens. Every other value gets the fixed label.
		if (value == StringTable.cgza(1247105220) || value == StringTable.cgza(1247761438))
			unit = StringTable.cgza(1247024177);
		else
			unit = null;
		if (unit != null)
			return string.Format(StringTable.cgza(1247761419), unit);
		return StringTable.cgza(1247230711);
	}

	internal static string FormatImageBrightness(int value)
	{
		// Maps the stored value through ImageData.fehv, then shifts and scales it so 0.5 becomes
		// 0%. A fehv result of 0.75 gives (0.25) * 2 = 0.5, shown as 50 percent.
		// ParseImageBrightness reverses these steps.
		return FormatPercentValue((ImageData.fehv(UnitConverter4.dote(value)) - 0.5) * 2d);
	}

	internal static int ParseImageBrightness(string value)
	{
		// Reverse of FormatImageBrightness: percent / 2 + 0.5, then ImageData.fehs, then dotf. So
		// 50 percent gives 0.75 before fehs.
		return UnitConverter4.dotf(ImageData.fehs(ParsePercentValue(value) / 2d + 0.5));
	}

	internal static string FormatImageContrast(int value)
	{
		// The stored value is doubled with int arithmetic before dote, and ParseImageContrast
		// halves it again. Values above int.MaxValue / 2 wrap.
		return FormatPercentValue(UnitConverter4.dote(value * 2));
	}

	internal static int ParseImageContrast(string value)
	{
		return UnitConverter4.dotf(ParsePercentValue(value) / 2d);
	}

	internal static string FormatPercentage(int value)
	{
		return FormatPercentValue(UnitConverter4.dote(value));
	}

	internal static int ParsePercentage(string value)
	{
		return UnitConverter4.dotf(ParsePercentValue(value));
	}

	private static string FormatPercentValue(double value)
	{
		// Math.Round uses banker's rounding by default, so a fraction of 0.125 gives 12.5, which
		// becomes 12 before the percent marker is appended.
		return FormatHelper.FormatDoubleInvariant(Math.Round(value * 100d)) + StringTable.cgza(1247031633);
	}

	private static double ParsePercentValue(string percentString)
	{
		// Removes every percent marker, parses the number and divides by 100, so a number part of
		// 25 gives 0.25.
		return FormatHelper.ParseDoubleOrZero(percentString.Replace(StringTable.cgza(1247031633), string.Empty)) / 100d;
	}

	internal static int ParseWidthValue(string percentString)
	{
		// A purely numeric string always gives the full dosg(1d) result, whatever the number is.
		// Only a percent suffix scales it, e.g. 50 percent gives dosg(0.5). Anything else goes to
		// NumberConverter.dcbe.
		if (FormatHelper.IsNumericString(percentString))
			return UnitConverter4.dosp(UnitConverter4.dosg(1d));
		if (percentString.EndsWith(StringTable.cgza(1247031633), StringComparison.Ordinal))
			return UnitConverter4.dosp(UnitConverter4.dosg(FormatHelper.ParseDoubleOrZero(percentString.Replace(StringTable.cgza(1247031633), string.Empty)) / 100d));
		return NumberConverter.dcbe(percentString);
	}

	/// <summary>
	/// Creates borders line value depending on the border and lineScale values.
	/// </summary>
	internal static double GetBorderWidthFactor(LineStyle border, int lineScale)
	{
		// Each style's multiplier matches the divisor ConvertBorderWidth uses for the same style,
		// so the two methods undo each other per style. Thin-thick and thick-thin pairs share a
		// factor.
		double borders = UnitConverter4.doso(lineScale);

		switch (border)
		{
			case LineStyle.Double:
				return borders * 3;
			case LineStyle.Triple:
				return borders * 5;
			case LineStyle.ThinThickSmallGap:
			case LineStyle.ThickThinSmallGap:
				return borders * 2.5;
			case LineStyle.ThinThickMediumGap:
			case LineStyle.ThickThinMediumGap:
				return borders * 2;
			case LineStyle.ThinThickLargeGap:
			case LineStyle.ThickThinLargeGap:
				return borders * 3.25;
			case LineStyle.ThinThickThinSmallGap:
				return borders * 1.5;
			case LineStyle.ThinThickThinMediumGap:
				return borders * 3;
			case LineStyle.ThinThickThinLargeGap:
				return borders * 3;
			case LineStyle.Emboss3D:
			case LineStyle.Engrave3D:
				return borders * 1.5;
			case LineStyle.Wave:
				return borders * 3;
			case LineStyle.DoubleWave:
				return borders * 5;

			default:
				return borders;
		}
	}

	/// <summary>
	/// Calculates line value of border.
	/// </summary>
	internal static int ConvertBorderWidth(Border border, double points)
	{
		double lwVal;

		LineStyle style = border.LineStyle;
		// Divides the total points by the style's multiplier from GetBorderWidthFactor to get the
		// single-line width. For Double, 3 points gives 1 before dosd and the conversion to
		// eighths.
		switch (style)
		{
			case LineStyle.Double:
				lwVal = points / 3;
				break;
			case LineStyle.Triple:
				lwVal = points / 5;
				break;
			case LineStyle.ThinThickSmallGap:
			case LineStyle.ThickThinSmallGap:
				lwVal = points / 2.5;
				break;
			case LineStyle.ThinThickMediumGap:
			case LineStyle.ThickThinMediumGap:
				lwVal = points / 2;
				break;
			case LineStyle.ThinThickLargeGap:
			case LineStyle.ThickThinLargeGap:
				lwVal = points / 3.25;
				break;
			case LineStyle.ThinThickThinSmallGap:
				lwVal = points / 1.5;
				break;
			case LineStyle.ThinThickThinMediumGap:
				lwVal = points / 3;
				break;
			case LineStyle.ThinThickThinLargeGap:
				lwVal = points / 3;
				break;
			case LineStyle.Emboss3D:
			case LineStyle.Engrave3D:
				lwVal = points / 1.5;
				break;
			case LineStyle.Wave:
				lwVal = points / 3;
				break;
			case LineStyle.DoubleWave:
				lwVal = points / 5;
				break;
			default:
				lwVal = points;
				break;
		}

		return CalculateLineValue(UnitConverter4.dosd(lwVal));
	}

	/// <summary>
	/// Converts value to eighths.
	/// </summary>
	private static int CalculateLineValue(double lineAsDouble)
	{
		// If MathUtil.adym returns 0 for a positive input such as 0.05 (0.4 eighths), the result
		// is forced to 1, so a positive width never becomes 0. Zero or negative inputs are passed
		// through.
		int result = MathUtil.adym(lineAsDouble * 8);
		if (result == 0 && lineAsDouble > 0)
			return 1;
		return result;
	}

	internal static Shading ApplyShadingFill(string color, Shading shading)
	{
		// A null shading is replaced with a new instance, so the caller always gets a non-null
		// object back.
		if (shading == null)
			shading = new Shading();
		// The special token maps to azgt. ParseColor also returns azgt for any value without a
		// leading '#'.
		shading.firb(color == StringTable.cgza(1247207928) ? ColorValue.azgt : ParseColor(color));
		return shading;
	}

	internal static ArrowDescriptor BuildArrowDescriptor(ShapeAttributes shapeProps, ArrowType type, bool head)
	{
		ArrowLength len = ArrowLength.Medium;
		// Head and tail arrows read their length from different property ids. Without the property
		// the length stays Medium.
		int lenPropId = head ? 467 : 469;
		if (shapeProps.bedl(lenPropId))
			len = (ArrowLength)shapeProps.eekw(lenPropId);

		// The key joins the arrow type code with the length enum, which string.Format renders by
		// its name. Lookups below use exact equality, and the first match wins.
		string arrowHeadSize = string.Format(StringTable.cgza(1247028110), DocumentCodeTables.ArrowTypeToCode(type), len);

		if (arrowHeadSize == StringTable.cgza(1247759345))
			return CreateArrowDescriptor(StringTable.cgza(1247758348), StringTable.cgza(1247760374), StringTable.cgza(1247760347), StringTable.cgza(1247760329));
		if (arrowHeadSize == StringTable.cgza(1247759138))
			return CreateArrowDescriptor(StringTable.cgza(1247760304), StringTable.cgza(1247760282), StringTable.cgza(1247760271), StringTable.cgza(1247760253));
		if (arrowHeadSize == StringTable.cgza(1247758970))
			return CreateArrowDescriptor(StringTable.cgza(1247760228), StringTable.cgza(1247760206), StringTable.cgza(1247760179), StringTable.cgza(1247760161));
		if (arrowHeadSize == StringTable.cgza(1247759322))
			return CreateArrowDescriptor(StringTable.cgza(1247760136), StringTable.cgza(1247760114), StringTable.cgza(1247760103), StringTable.cgza(1247760085));
		if (arrowHeadSize == StringTable.cgza(1247759066))
			return CreateArrowDescriptor(StringTable.cgza(1247760050), StringTable.cgza(1247760036), StringTable.cgza(1247760009), StringTable.cgza(1247759999));
		if (arrowHeadSize == StringTable.cgza(1247758956))
			return CreateArrowDescriptor(StringTable.cgza(1247759972), StringTable.cgza(1247759950), StringTable.cgza(1247759923), StringTable.cgza(1247759905));
		if (arrowHeadSize == StringTable.cgza(1247758728))
			return CreateArrowDescriptor(StringTable.cgza(1247759886), StringTable.cgza(1247759856), StringTable.cgza(1247759845), StringTable.cgza(1247759819));
		if (arrowHeadSize == StringTable.cgza(1247758934))
			return CreateArrowDescriptor(StringTable.cgza(1247759792), StringTable.cgza(1247759770), StringTable.cgza(1247759759), StringTable.cgza(1247759741));
		if (arrowHeadSize == StringTable.cgza(1247758560))
			return CreateArrowDescriptor(StringTable.cgza(1247759706), StringTable.cgza(1247759692), StringTable.cgza(1247759665), StringTable.cgza(1247759655));
		if (arrowHeadSize == StringTable.cgza(1247758480))
			return CreateArrowDescriptor(StringTable.cgza(1247759628), StringTable.cgza(1247759599), StringTable.cgza(1247760347), StringTable.cgza(1247759573));
		if (arrowHeadSize == StringTable.cgza(1247758438))
			return CreateArrowDescriptor(StringTable.cgza(1247759542), StringTable.cgza(1247759505), StringTable.cgza(1247760271), StringTable.cgza(1247759487));
		if (arrowHeadSize == StringTable.cgza(1247759114))
			return CreateArrowDescriptor(StringTable.cgza(1247759453), StringTable.cgza(1247759416), StringTable.cgza(1247760179), StringTable.cgza(1247759398));
		if (arrowHeadSize == StringTable.cgza(1247758463))
			return CreateArrowDescriptor(StringTable.cgza(1247759364), StringTable.cgza(1247757287), StringTable.cgza(1247760103), StringTable.cgza(1247757261));
		if (arrowHeadSize == StringTable.cgza(1247758412))
			return CreateArrowDescriptor(StringTable.cgza(1247757218), StringTable.cgza(1247757197), StringTable.cgza(1247760009), StringTable.cgza(1247757163));
		if (arrowHeadSize == StringTable.cgza(1247758994))
			return CreateArrowDescriptor(StringTable.cgza(1247757133), StringTable.cgza(1247757096), StringTable.cgza(1247759923), StringTable.cgza(1247757078));
		if (arrowHeadSize == StringTable.cgza(1247759299))
			return CreateArrowDescriptor(StringTable.cgza(1247757032), StringTable.cgza(1247757003), StringTable.cgza(1247759845), StringTable.cgza(1247756977));
		if (arrowHeadSize == StringTable.cgza(1247759042))
			return CreateArrowDescriptor(StringTable.cgza(1247756950), StringTable.cgza(1247756913), StringTable.cgza(1247759759), StringTable.cgza(1247756895));
		if (arrowHeadSize == StringTable.cgza(1247758904))
			return CreateArrowDescriptor(StringTable.cgza(1247756849), StringTable.cgza(1247756828), StringTable.cgza(1247759665), StringTable.cgza(1247756794));
		if (arrowHeadSize == StringTable.cgza(1247758882))
			return CreateArrowDescriptor(StringTable.cgza(1247756764), StringTable.cgza(1247756730), StringTable.cgza(1247756707), StringTable.cgza(1247756689));
		if (arrowHeadSize == StringTable.cgza(1247759284))
			return CreateArrowDescriptor(StringTable.cgza(1247756641), StringTable.cgza(1247756623), StringTable.cgza(1247756592), StringTable.cgza(1247756582));
		if (arrowHeadSize == StringTable.cgza(1247758707))
			return CreateArrowDescriptor(StringTable.cgza(1247756534), StringTable.cgza(1247756508), StringTable.cgza(1247756485), StringTable.cgza(1247756459));
		if (arrowHeadSize == StringTable.cgza(1247758868))
			return CreateArrowDescriptor(StringTable.cgza(1247756411), StringTable.cgza(1247756385), StringTable.cgza(1247756362), StringTable.cgza(1247756344));
		if (arrowHeadSize == StringTable.cgza(1247759261))
			return CreateArrowDescriptor(StringTable.cgza(1247756302), StringTable.cgza(1247758324), StringTable.cgza(1247758301), StringTable.cgza(1247758275));
		if (arrowHeadSize == StringTable.cgza(1247758694))
			return CreateArrowDescriptor(StringTable.cgza(1247758225), StringTable.cgza(1247758207), StringTable.cgza(1247758176), StringTable.cgza(1247758166));
		if (arrowHeadSize == StringTable.cgza(1247758548))
			return CreateArrowDescriptor(StringTable.cgza(1247758116), StringTable.cgza(1247758082), StringTable.cgza(1247758059), StringTable.cgza(1247758041));
		if (arrowHeadSize == StringTable.cgza(1247758665))
			return CreateArrowDescriptor(StringTable.cgza(1247757999), StringTable.cgza(1247757973), StringTable.cgza(1247757950), StringTable.cgza(1247757932));
		if (arrowHeadSize == StringTable.cgza(1247758378))
			return CreateArrowDescriptor(StringTable.cgza(1247757874), StringTable.cgza(1247757848), StringTable.cgza(1247757825), StringTable.cgza(1247757815));
		if (arrowHeadSize == StringTable.cgza(1247758846))
			return CreateArrowDescriptor(StringTable.cgza(1247757765), StringTable.cgza(1247757731), StringTable.cgza(1247760347), StringTable.cgza(1247757716));
		if (arrowHeadSize == StringTable.cgza(1247759238))
			return CreateArrowDescriptor(StringTable.cgza(1247757640), StringTable.cgza(1247757622), StringTable.cgza(1247760271), StringTable.cgza(1247757599));
		if (arrowHeadSize == StringTable.cgza(1247758652))
			return CreateArrowDescriptor(StringTable.cgza(1247757525), StringTable.cgza(1247757491), StringTable.cgza(1247760179), StringTable.cgza(1247757476));
		if (arrowHeadSize == StringTable.cgza(1247758816))
			return CreateArrowDescriptor(StringTable.cgza(1247757394), StringTable.cgza(1247757368), StringTable.cgza(1247760103), StringTable.cgza(1247757345));
		if (arrowHeadSize == StringTable.cgza(1247759215))
			return CreateArrowDescriptor(StringTable.cgza(1247755231), StringTable.cgza(1247755205), StringTable.cgza(1247760009), StringTable.cgza(1247755182));
		if (arrowHeadSize == StringTable.cgza(1247758631))
			return CreateArrowDescriptor(StringTable.cgza(1247755102), StringTable.cgza(1247755076), StringTable.cgza(1247759923), StringTable.cgza(1247755053));
		if (arrowHeadSize == StringTable.cgza(1247758520))
			return CreateArrowDescriptor(StringTable.cgza(1247754973), StringTable.cgza(1247754939), StringTable.cgza(1247759845), StringTable.cgza(1247754924));
		if (arrowHeadSize == StringTable.cgza(1247758602))
			return CreateArrowDescriptor(StringTable.cgza(1247754842), StringTable.cgza(1247754816), StringTable.cgza(1247759759), StringTable.cgza(1247754793));
		if (arrowHeadSize == StringTable.cgza(1247758367))
			return CreateArrowDescriptor(StringTable.cgza(1247754713), StringTable.cgza(1247754695), StringTable.cgza(1247759665), StringTable.cgza(1247754664));
		if (arrowHeadSize == StringTable.cgza(1247759184))
			return CreateArrowDescriptor(StringTable.cgza(1247754584), StringTable.cgza(1247754555), StringTable.cgza(1247760347), StringTable.cgza(1247754529));
		if (arrowHeadSize == StringTable.cgza(1247759018))
			return CreateArrowDescriptor(StringTable.cgza(1247754497), StringTable.cgza(1247754476), StringTable.cgza(1247760271), StringTable.cgza(1247754442));
		if (arrowHeadSize == StringTable.cgza(1247758794))
			return CreateArrowDescriptor(StringTable.cgza(1247754410), StringTable.cgza(1247754389), StringTable.cgza(1247760179), StringTable.cgza(1247754355));
		if (arrowHeadSize == StringTable.cgza(1247759161))
			return CreateArrowDescriptor(StringTable.cgza(1247754321), StringTable.cgza(1247754300), StringTable.cgza(1247760103), StringTable.cgza(1247754266));
		if (arrowHeadSize == StringTable.cgza(1247759090))
			return CreateArrowDescriptor(StringTable.cgza(1247756286), StringTable.cgza(1247756249), StringTable.cgza(1247760009), StringTable.cgza(1247756231));
		if (arrowHeadSize == StringTable.cgza(1247758780))
			return CreateArrowDescriptor(StringTable.cgza(1247756187), StringTable.cgza(1247756166), StringTable.cgza(1247759923), StringTable.cgza(1247756140));
		if (arrowHeadSize == StringTable.cgza(1247758589))
			return CreateArrowDescriptor(StringTable.cgza(1247756102), StringTable.cgza(1247756065), StringTable.cgza(1247759845), StringTable.cgza(1247756047));
		if (arrowHeadSize == StringTable.cgza(1247758758))
			return CreateArrowDescriptor(StringTable.cgza(1247756003), StringTable.cgza(1247755982), StringTable.cgza(1247759759), StringTable.cgza(1247755956));
		if (arrowHeadSize == StringTable.cgza(1247758508))
			return CreateArrowDescriptor(StringTable.cgza(1247755912), StringTable.cgza(1247755883), StringTable.cgza(1247759665), StringTable.cgza(1247755857));

		// Any unmatched key falls back to the same four values as the fifth table entry.
		return CreateArrowDescriptor(StringTable.cgza(1247760050), StringTable.cgza(1247760036), StringTable.cgza(1247760009), StringTable.cgza(1247759999));
	}

	private static ArrowDescriptor CreateArrowDescriptor(string endDxPt, string endDyPt, string startDxPt, string startDyPt)
	{
		// Sets the four values in parameter order on a fresh descriptor, with no checks.
		ArrowDescriptor size = new ArrowDescriptor();
		size.dvuv(endDxPt);
		size.dvuw(endDyPt);
		size.ccxp(startDxPt);
		size.ccxq(startDyPt);
		return size;
	}

	internal static string FormatEighthPoints(object fontSize)
	{
		// fontSize must be a boxed int or the unbox throws InvalidCastException. The value is
		// halved, so 23 gives 11.5.
		return string.Format(StringTable.cgza(1247769315), FormatHelper.FormatDoubleInvariant((int)fontSize / 2d));
	}

	internal static BoolValue ToToggleState(string value)
	{
		// Only this one token gives bdni. Everything else, including null, gives bdnh.
		if (value != StringTable.cgza(1247208813))
			return BoolValue.bdnh;
		return BoolValue.bdni;
	}

	internal static BoolValue ResolveToggleWithWarning(DocumentContext3 context, string value)
	{
		// One token gives bdnh and another gives bdni silently. Any other value also gives bdni,
		// but first logs a MajorFormattingLoss warning that carries the value.
		if (value == StringTable.cgza(1247208837))
			return BoolValue.bdnh;
		if (value != StringTable.cgza(1247208816))
			context.czir(WarningType.MajorFormattingLoss, StringTable.cgza(1247755819), StringTable.cgza(1247755799), value);
		return BoolValue.bdni;
	}

	internal static string FormatPercentOfValue(object value, object total)
	{
		// Both arguments must be boxed ints. A total of 0 gives 0 instead of dividing. The result
		// is clamped to ±100, so 150 of 100 becomes 100 and -30 of 20 becomes -100.
		int totalValue = (int)total;
		int percent = totalValue == 0 ? 0 : MathUtil.adym((int)value * 100d / totalValue);
		if (Math.Abs(percent) > 100)
			percent = Math.Sign(percent) * 100;
		return string.Format(StringTable.cgza(1247755770), FormatHelper.FormatDoubleInvariant((double)percent));
	}

	internal static int ComputePercentOfLength(string value, int length)
	{
		int percentIndex = value.IndexOf(StringTable.cgza(1247031633), StringComparison.Ordinal);
		// Returns 0 when the value starts with a path prefix or has no percent marker. Otherwise a
		// number part of 50 with length 300 gives adym(150.0).
		if (StringHelper.dwlf(GetPathPrefix(value)) || percentIndex == -1)
			return 0;
		return MathUtil.adym(MathUtil.adym(FormatHelper.ParseDoubleOrZero(value.Substring(0, percentIndex))) * length / 100d);
	}

	internal static string FormatColor(ColorValue color, bool autoAsBlack)
	{
		// With autoAsBlack, an azhc color is written as azbo. Without it, azgs becomes the special
		// token and azhc becomes an empty string.
		if (autoAsBlack && color.azhc())
		{
			color = ColorValue.azbo;
		}
		else
		{
			if (color == ColorValue.azgs)
				return StringTable.cgza(1247207928);
			if (color.azhc())
				return string.Empty;
		}
		if (color == new ColorValue(239, 240, 2, 0))
			return StringTable.cgza(1247762923);
		// Alpha is left out when it is 255 or 0, so only partly transparent colors get the extra
		// channel.
		string alpha = color.azgy() == 255 || color.azgy() == 0 ? string.Empty : FormatHelper.FormatIntWidthC(color.azgy());
		string red = FormatHelper.FormatIntWidthC(color.azgz());
		string green = FormatHelper.FormatIntWidthC(color.azha());
		string blue = FormatHelper.FormatIntWidthC(color.azhb());
		return string.Format(StringTable.cgza(1247755754), new object[] { alpha, red, green, blue });
	}

	internal static string FormatColorValue(ColorValue color)
	{
		return FormatColor(color, true);
	}

	internal static ColorValue ParseColor(string value)
	{
		if (value == StringTable.cgza(1247207928))
			return ColorValue.azgs;
		// value[0] is read before any length check, so the value must be non-empty.
		if (value[0] != '#')
			return ColorValue.azgt;
		value = value.TrimStart('#');
		// Six hex digits give three channels and eight give four. Any other length after the
		// leading '#' characters are trimmed gives azgt.
		if (value.Length == 6)
			return new ColorValue(FormatHelper.ParseHexInt(value.Substring(0, 2)), FormatHelper.ParseHexInt(value.Substring(2, 2)), FormatHelper.ParseHexInt(value.Substring(4, 2)));
		if (value.Length == 8)
			return new ColorValue(FormatHelper.ParseHexInt(value.Substring(0, 2)), FormatHelper.ParseHexInt(value.Substring(2, 2)), FormatHelper.ParseHexInt(value.Substring(4, 2)), FormatHelper.ParseHexInt(value.Substring(6, 2)));
		return ColorValue.azgt;
	}

	private static int ParseFractionCore(string value, bool inverse)
	{
		double fraction;
		if (value.EndsWith(StringTable.cgza(1247031633), StringComparison.Ordinal))
			fraction = FormatHelper.ParseDoubleOrZero(value.Replace(StringTable.cgza(1247031633), string.Empty)) / 100d;
		else
			fraction = FormatHelper.ParseDoubleOrZero(value);
		// The inverse form returns 1 minus the fraction, so 30 percent gives 0.7.
		return UnitConverter4.dotf(inverse ? 1d - fraction : fraction);
	}

	internal static int ParseFraction(string value)
	{
		return ParseFractionCore(value, false);
	}

	internal static int ParseInverseFraction(string value)
	{
		return ParseFractionCore(value, true);
	}

	private static string FormatFractionCore(int value, bool inverse)
	{
		// Rounding happens before inversion. A dote result of 0.25 gives 25, and the inverse gives
		// 75.
		double percent = Math.Round(UnitConverter4.dote(value) * 100d);
		percent = inverse ? 100d - percent : percent;
		return string.Format(StringTable.cgza(1247208789), FormatHelper.FormatDoubleInvariant(percent));
	}

	internal static string FormatFractionValue(int value)
	{
		return FormatFractionCore(value, false);
	}

	internal static string FormatInverseFraction(int value)
	{
		return FormatFractionCore(value, true);
	}

	internal static string FormatShadingPattern(Shading shading)
	{
		ColorValue foreColor = shading.firg();
		ColorValue backColor = shading.firf();
		TextureIndex texture = shading.Texture;
		// With no texture, only the background counts. It is omitted (null) when that background
		// is azhc or azgs.
		if (texture == TextureIndex.TextureNone || texture == TextureIndex.TextureNil)
		{
			if (backColor.azhc() || backColor == ColorValue.azgs)
				return null;
			return FormatColorValue(backColor);
		}
		double alpha = DocumentCodeTables.TextureIndexToAlpha(texture);
		// Alpha is blended only when the fore color is partly transparent, which matches the
		// channel rule in FormatColor.
		string alphaText = foreColor.azgy() == 255 || foreColor.azgy() == 0 ? string.Empty : BlendChannel(foreColor, backColor, foreColor.azgy(), backColor.azgy(), alpha);
		string redText = BlendChannel(foreColor, backColor, foreColor.azgz(), backColor.azgz(), alpha);
		string greenText = BlendChannel(foreColor, backColor, foreColor.azha(), backColor.azha(), alpha);
		string blueText = BlendChannel(foreColor, backColor, foreColor.azhb(), backColor.azhb(), alpha);
		return string.Format(StringTable.cgza(1247755754), new object[] { alphaText, redText, greenText, blueText });
	}

	private static string BlendChannel(ColorValue foreColor, ColorValue backColor, int foreChannel, int backChannel, double alpha)
	{
		// At full alpha the fore channel is used as is, or the back channel when the fore color is
		// azhc.
		if (MathUtil.adye(alpha, 1d))
			return FormatHelper.FormatIntWidthC(foreColor.azhc() ? backChannel : foreChannel);
		if (foreChannel == 0 && backChannel == 0)
		{
			if (foreColor.azhc() && !backColor.azhc())
				return FormatHelper.FormatIntWidthC((byte)(backChannel - backChannel * alpha));
			// Two zero channels produce 255 scaled by 1 - alpha, so alpha 0.5 gives (byte)127.5 =
			// 127.
			return FormatHelper.FormatIntWidthC((byte)(255d - 255d * alpha));
		}
		// A full fore channel of 255 yields the back channel unchanged.
		if (foreChannel == 255)
			return FormatHelper.FormatIntWidthC(backChannel);
		int max = Math.Max(foreChannel, backChannel);
		int difference = Math.Abs(foreChannel - backChannel);
		// Moves from the larger channel toward the smaller by alpha. Fore 100, back 200 and alpha
		// 0.25 give 200 - 25 = 175, and the byte cast truncates.
		return FormatHelper.FormatIntWidthC((byte)(max - difference * alpha));
	}

	internal static string ResolveOptionText(BoolValue value, IItemStore store, int key, string trueText)
	{
		// Passes null as the false text, so an Off state returns null just like Unset.
		return ResolveOptionText(value, store, key, trueText, null);
	}

	internal static string ResolveOptionText(BoolValue value, IItemStore store, int key, string trueText, string falseText)
	{
		switch (GetOptionState(value, store, key))
		{
			case FontFlagValue.Unset:
				return null;
			case FontFlagValue.Off:
				return falseText;
			case FontFlagValue.On:
				return trueText;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	internal static FontFlagValue GetOptionState(BoolValue value, IItemStore store, int key)
	{
		// A non-null option must be a boxed bool or the unbox throws. Null means the value is not
		// set.
		object option = value.bdnm(store, key);
		if (option != null)
			return TriStateConverter.FromBool((bool)option);
		return FontFlagValue.Unset;
	}

	internal static string DecodeEscapedChars(string text)
	{
		if (!StringHelper.dwlf(text))
			return text;
		bool isPlain = true;
		int underscoreCount = 0;
		for (int i = 0; i < text.Length; i++)
		{
			char ch = text[i];
			// The early exit below applies only to strings made entirely of hex digits and
			// underscores with fewer than two underscores. Any other character sends the string
			// through the regex.
			if (!StringHelper.IsHexDigit(ch) && ch != '_')
			{
				isPlain = false;
				break;
			}
			if (ch == '_')
				underscoreCount++;
		}
		if (isPlain && underscoreCount < 2)
			return text;
		string result = text;
		foreach (Match match in EscapedCharRegex.Matches(text))
		{
			string matchText = match.Value;
			if (StringHelper.dwlf(matchText))
			{
				// Underscores are trimmed, the rest is parsed as hex and cast to a char. Replace
				// swaps every occurrence of that sequence in the result at once.
				char decoded = (char)FormatHelper.ParseHexInt(matchText.Trim('_'));
				result = result.Replace(matchText, decoded.ToString());
			}
		}
		return result;
	}

	internal static string EscapeInvalidNameChars(string name)
	{
		if (!StringHelper.dwlf(name))
			return name;
		bool isValid = true;
		for (int i = 0; i < name.Length; i++)
		{
			char ch = name[i];
			// A character passes if StringHelper.dwlf accepts it, or if it is not first and passes
			// StringHelper.dwli or is an underscore. The first failure stops the scan.
			if (!StringHelper.dwlf(ch) && (!StringHelper.dwli(ch) || i == 0) && (ch != '_' || i == 0))
			{
				isValid = false;
				break;
			}
		}
		if (isValid)
			return name;
		string result = name;
		// The first character is checked on its own. If it matches, it is rebuilt with its numeric
		// code in front of the rest of the name.
		MatchCollection firstMatches = InvalidFirstCharRegex.Matches(name.Substring(0, 1));
		if (firstMatches.Count > 0)
		{
			string code = FormatHelper.FormatIntFixed(firstMatches[0].Value[0]);
			result = string.Format(StringTable.cgza(1247028110), string.Format(StringTable.cgza(1247755742), code), name.Substring(1));
		}
		// Later matches are replaced with Replace over the whole result, so every occurrence of a
		// matched character is escaped.
		foreach (Match match in InvalidNameCharRegex.Matches(name.Substring(1)))
		{
			string code = FormatHelper.FormatIntFixed(match.Value[0]);
			string escaped = string.Format(StringTable.cgza(1247755742), code);
			result = result.Replace(match.Value, escaped);
		}
		return result;
	}

	internal static string ResolveRelativePath(string target, string basePath, bool isPlainTarget)
	{
		// A plain target is used directly. Otherwise the target key is taken from the parsed
		// hyperlink field code.
		HyperlinkKey key = isPlainTarget ? new HyperlinkKey(target) : HyperlinkField.ParseFieldCode(target).GetTargetKey();
		if (key.anqw())
			return key.anqu(false);
		// Targets that StringHelper.dwlf rejects, or that contain a StopChars character, give an
		// empty string.
		if (!IsValidReference(key.anqu(false)))
			return string.Empty;
		string result;
		if (!key.anqx())
		{
			// Leading slashes are removed so the target combines with basePath. The key is then
			// rebuilt through anqz before it is rendered.
			key = new HyperlinkKey(key.anqu().TrimStart(SlashPathSeparators), key.anqv()).anqu(basePath);
			key = key.anqz();
			result = key.anqu(false);
		}
		else
		{
			result = key.anqu(true);
		}
		// Backslashes become forward slashes in every branch except the early anqw return.
		return result.Replace('\\', '/');
	}

	internal static bool HasPositiveSecondToken(string value)
	{
		// Unless the value is the special token, it must contain a space, because the second token
		// from Split is read directly. It is true only when NumberConverter.dcbe gives more than
		// 0.
		return value != StringTable.cgza(1247103498) && NumberConverter.dcbe(value.Split(' ')[1]) > 0;
	}

	internal static string EncodeFileName(string fileName)
	{
		return UrlHelper.dnix(fileName);
	}

	internal static string GetPathPrefix(string path)
	{
		// Checks two prefixes in order and returns the first that matches, or an empty string.
		// ComputePercentOfLength uses this to skip prefixed values.
		if (path.StartsWith(StringTable.cgza(1247571655), StringComparison.Ordinal))
			return StringTable.cgza(1247571655);
		if (path.StartsWith(StringTable.cgza(1247571635), StringComparison.Ordinal))
			return StringTable.cgza(1247571635);
		return string.Empty;
	}

	internal static string TrimLeadingSlashes(string path)
	{
		// Removes every leading '/', so "//a" becomes "a".
		return path.TrimStart('/');
	}

	internal static string PrependSlash(string path)
	{
		return StringTable.cgza(1247108831) + path;
	}

	internal static bool IsPlaceholderValue(string value)
	{
		// Exact, case-sensitive match against four fixed tokens.
		return value == StringTable.cgza(1247755722) || value == StringTable.cgza(1247755711) || value == StringTable.cgza(1247755695) || value == StringTable.cgza(1247755667);
	}

	internal static bool GetPropertyFlag(EmbeddedPart part, List<CustomProperty> properties)
	{
		if (properties != null)
		{
			// The first property whose dmor matches part.bydz decides the result. A null list or
			// no match gives false.
			foreach (CustomProperty prop in properties)
			{
				if (prop.dmor() == part.bydz())
					return prop.dmop();
			}
		}
		return false;
	}

	private static bool IsValidReference(string name)
	{
		// Both checks must pass: StringHelper.dwlf must accept the name, and the name must contain
		// none of the StopChars.
		return StringHelper.dwlf(name) && name.IndexOfAny(StopChars) == -1;
	}
}
