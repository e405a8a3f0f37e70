/*
 * Turns enum values from the spreadsheet model into strings fetched from StringPool by fixed keys.
 * It also returns two fixed lists of 25 kinds and an integer rank for a horizontal alignment. Each
 * lookup is one self-contained switch with no shared state, so the methods can be called in any
 * order. What comes back for an unlisted value differs from method to method: string.Empty, null,
 * the key used for None, or a fixed pooled string.
 */
#pragma warning disable CS1591, CS0465, CS0629, CS1574, CS1587, CA1416


using System;

internal static class IdGenerator
{
	/// <summary>
	/// Fourteen named styles have their own keys; any other value reaches the return after the
	/// switch and gets the same key as None, so an unknown style reads as None, not as empty.
	/// </summary>
	internal static string GetBorderLineStyleText(BorderStyle2 borderLineType)
	{
		switch (borderLineType)
		{
		// The default case only breaks out to the return after the switch; placing it first does
		// not change which case matches.
		default:
			break;
		case BorderStyle2.None:
			return StringPool.Lookup(-187703450);
		case BorderStyle2.Thin:
			return StringPool.Lookup(-187811816);
		case BorderStyle2.Medium:
			return StringPool.Lookup(-187811605);
		case BorderStyle2.Dashed:
			return StringPool.Lookup(-187811643);
		case BorderStyle2.Dotted:
			return StringPool.Lookup(-187811625);
		case BorderStyle2.Thick:
			return StringPool.Lookup(-187811679);
		case BorderStyle2.Double:
			return StringPool.Lookup(-187811661);
		case BorderStyle2.Hair:
			return StringPool.Lookup(-187811700);
		case BorderStyle2.MediumDashed:
			return StringPool.Lookup(-187811688);
		case BorderStyle2.DashDot:
			return StringPool.Lookup(-187810955);
		case BorderStyle2.MediumDashDot:
			return StringPool.Lookup(-187811007);
		case BorderStyle2.DashDotDot:
			return StringPool.Lookup(-187810980);
		case BorderStyle2.MediumDashDotDot:
			return StringPool.Lookup(-187811020);
		case BorderStyle2.SlantedDashDot:
			return StringPool.Lookup(-187811057);
		}
		return StringPool.Lookup(-187703450);
	}

	/// <summary>
	/// None returns string.Empty instead of a pooled string, and so does any unlisted value;
	/// Automatic uses the same key as None in GetBorderLineStyleText.
	/// </summary>
	internal static string GetCellValueTypeText(BorderStyle4 colorType)
	{
		switch (colorType)
		{
		default:
			break;
		case BorderStyle4.None:
			return string.Empty;
		case BorderStyle4.Automatic:
			return StringPool.Lookup(-187703450);
		case BorderStyle4.Light1:
			return StringPool.Lookup(-187810846);
		case BorderStyle4.Dark1:
			return StringPool.Lookup(-187810832);
		case BorderStyle4.Dark2:
			return StringPool.Lookup(-187810874);
		case BorderStyle4.Text2:
			return StringPool.Lookup(-187810860);
		case BorderStyle4.Theme:
			return StringPool.Lookup(-187810907);
		case BorderStyle4.Light2:
			return StringPool.Lookup(-187810891);
		case BorderStyle4.Accent1:
			return StringPool.Lookup(-187810937);
		case BorderStyle4.Accent2:
			return StringPool.Lookup(-187810927);
		case BorderStyle4.Accent3:
			return StringPool.Lookup(-187811221);
		case BorderStyle4.Accent4:
			return StringPool.Lookup(-187811259);
		case BorderStyle4.Accent5:
			return StringPool.Lookup(-187811244);
		case BorderStyle4.Accent6:
			return StringPool.Lookup(-187811283);
		case BorderStyle4.Hyperlink:
			return StringPool.Lookup(-187811270);
		case BorderStyle4.FollowedHyperlink:
			return StringPool.Lookup(-187811309);
		case BorderStyle4.Background1:
			return StringPool.Lookup(-187811088);
		case BorderStyle4.Background2:
			return StringPool.Lookup(-187811127);
		case BorderStyle4.Text1:
			return StringPool.Lookup(-187811161);
		}
		return string.Empty;
	}

	/// <summary>
	/// Builds a new 25-element array on each call, so a caller may change it freely; the member
	/// names and their order match GetAllShapeKinds item for item.
	/// </summary>
	internal static GradientPreset[] GetAllPatternKinds()
	{
		return new GradientPreset[25]
		{
			GradientPreset.Arrows3,
			GradientPreset.Arrows5,
			GradientPreset.Boxes5,
			GradientPreset.Gray3,
			GradientPreset.Gray4,
			GradientPreset.Quarters5,
			GradientPreset.Rating4,
			GradientPreset.Rating5,
			GradientPreset.RedToBlack4,
			GradientPreset.Signs3,
			GradientPreset.Stars3,
			GradientPreset.Symbols3,
			GradientPreset.Symbols32,
			GradientPreset.TrafficLights31,
			GradientPreset.TrafficLights32,
			GradientPreset.TrafficLights4,
			GradientPreset.Arrows5line,
			GradientPreset.Gray5,
			GradientPreset.Rating5line,
			GradientPreset.Arrows3Colored,
			GradientPreset.ContrastLeftGray3,
			GradientPreset.Circles3Colored,
			GradientPreset.Shapes3Colored,
			GradientPreset.Triangles3,
			GradientPreset.Flags3
		};
	}

	/// <summary>
	/// Same 25 member names in the same order as GetAllPatternKinds, here taken from the Format
	/// enum, so index i names the same member in both lists.
	/// </summary>
	internal static Format[] GetAllShapeKinds()
	{
		return new Format[25]
		{
			Format.Arrows3,
			Format.Arrows5,
			Format.Boxes5,
			Format.Gray3,
			Format.Gray4,
			Format.Quarters5,
			Format.Rating4,
			Format.Rating5,
			Format.RedToBlack4,
			Format.Signs3,
			Format.Stars3,
			Format.Symbols3,
			Format.Symbols32,
			Format.TrafficLights31,
			Format.TrafficLights32,
			Format.TrafficLights4,
			Format.Arrows5line,
			Format.Gray5,
			Format.Rating5line,
			Format.Arrows3Colored,
			Format.ContrastLeftGray3,
			Format.Circles3Colored,
			Format.Shapes3Colored,
			Format.Triangles3,
			Format.Flags3
		};
	}

	/// <summary>
	/// Twenty named values have keys; any other value of the enum returns string.Empty.
	/// </summary>
	internal static string GetIconSetKindText(ColorPalette2 iconSetType)
	{
		switch (iconSetType)
		{
		default:
			break;
		case ColorPalette2.Arrows3:
			return StringPool.Lookup(-187811139);
		case ColorPalette2.ArrowsGray3:
			return StringPool.Lookup(-187811197);
		case ColorPalette2.Flags3:
			return StringPool.Lookup(-187811171);
		case ColorPalette2.Signs3:
			return StringPool.Lookup(-187810464);
		case ColorPalette2.Symbols3:
			return StringPool.Lookup(-187810441);
		case ColorPalette2.Symbols32:
			return StringPool.Lookup(-187810492);
		case ColorPalette2.TrafficLights31:
			return StringPool.Lookup(-187810476);
		case ColorPalette2.TrafficLights32:
			return StringPool.Lookup(-187810526);
		case ColorPalette2.Arrows4:
			return StringPool.Lookup(-187810504);
		case ColorPalette2.ArrowsGray4:
			return StringPool.Lookup(-187810546);
		case ColorPalette2.Rating4:
			return StringPool.Lookup(-187810536);
		case ColorPalette2.RedToBlack4:
			return StringPool.Lookup(-187810322);
		case ColorPalette2.TrafficLights4:
			return StringPool.Lookup(-187810312);
		case ColorPalette2.Arrows5:
			return StringPool.Lookup(-187810345);
		case ColorPalette2.ArrowsGray5:
			return StringPool.Lookup(-187810395);
		case ColorPalette2.Quarters5:
			return StringPool.Lookup(-187810377);
		case ColorPalette2.Rating5:
			return StringPool.Lookup(-187810425);
		case ColorPalette2.Stars3:
			return StringPool.Lookup(-187810411);
		case ColorPalette2.Boxes5:
			return StringPool.Lookup(-187810408);
		case ColorPalette2.Triangles3:
			return StringPool.Lookup(-187810705);
		}
		return string.Empty;
	}

	/// <summary>
	/// ImageFlags is a bit-flag enum, but the switch matches whole values only, so a combination
	/// such as Scalable | HasAlpha hits default and returns string.Empty; None uses the same key as
	/// None in the two Description methods below.
	/// </summary>
	internal static string GetImageFlagsText(System.Drawing.Imaging.ImageFlags imgFlag)
	{
		string empty = string.Empty;
		switch (imgFlag)
		{
		default:
			// Returns the local while it still holds string.Empty.
			return empty;
		case System.Drawing.Imaging.ImageFlags.None:
			empty = StringPool.Lookup(-187702067);
			break;
		case System.Drawing.Imaging.ImageFlags.Scalable:
			empty = StringPool.Lookup(-187810690);
			break;
		case System.Drawing.Imaging.ImageFlags.HasAlpha:
			empty = StringPool.Lookup(-187810737);
			break;
		case System.Drawing.Imaging.ImageFlags.HasTranslucent:
			empty = StringPool.Lookup(-187810724);
			break;
		case System.Drawing.Imaging.ImageFlags.PartiallyScalable:
			empty = StringPool.Lookup(-187810773);
			break;
		case System.Drawing.Imaging.ImageFlags.ColorSpaceRgb:
			empty = StringPool.Lookup(-187810813);
			break;
		case System.Drawing.Imaging.ImageFlags.ColorSpaceCmyk:
			empty = StringPool.Lookup(-187810785);
			break;
		case System.Drawing.Imaging.ImageFlags.ColorSpaceGray:
			empty = StringPool.Lookup(-187810582);
			break;
		case System.Drawing.Imaging.ImageFlags.ColorSpaceYcbcr:
			empty = StringPool.Lookup(-187810623);
			break;
		case System.Drawing.Imaging.ImageFlags.ColorSpaceYcck:
			empty = StringPool.Lookup(-187810593);
			break;
		case System.Drawing.Imaging.ImageFlags.HasRealDpi:
			empty = StringPool.Lookup(-187810646);
			break;
		case System.Drawing.Imaging.ImageFlags.HasRealPixelSize:
			empty = StringPool.Lookup(-187810683);
			break;
		case System.Drawing.Imaging.ImageFlags.ReadOnly:
			empty = StringPool.Lookup(-187810670);
			break;
		case System.Drawing.Imaging.ImageFlags.Caching:
			empty = StringPool.Lookup(-187809949);
			break;
		}
		return empty;
	}

	/// <summary>
	/// There is no default branch: any of the 23 listed values sets its key, and anything else
	/// leaves the local as string.Empty.
	/// </summary>
	internal static string GetRuleTypeText(ShapeKind4 barDirection)
	{
		string empty = string.Empty;
		switch (barDirection)
		{
		case ShapeKind4.Context:
			empty = StringPool.Lookup(-187809935);
			break;
		case ShapeKind4.LeftToRight:
			empty = StringPool.Lookup(-187809980);
			break;
		case ShapeKind4.RightToLeft:
			empty = StringPool.Lookup(-187809976);
			break;
		case ShapeKind4.NoGradient:
			empty = StringPool.Lookup(-187809957);
			break;
		case ShapeKind4.Gradient:
			empty = StringPool.Lookup(-187810001);
			break;
		case ShapeKind4.SolidFill:
			empty = StringPool.Lookup(-187703796);
			break;
		case ShapeKind4.FillToOrigin:
			empty = StringPool.Lookup(-187810000);
			break;
		case ShapeKind4.FillToSides:
			empty = StringPool.Lookup(-187810047);
			break;
		case ShapeKind4.FillToCorners:
			empty = StringPool.Lookup(-187810025);
			break;
		case ShapeKind4.Hide:
			empty = StringPool.Lookup(-187809820);
			break;
		case ShapeKind4.ShowIfValue:
			empty = StringPool.Lookup(-187809803);
			break;
		case ShapeKind4.NoRepeat:
			empty = StringPool.Lookup(-187809852);
			break;
		case ShapeKind4.WithAxis:
			empty = StringPool.Lookup(-187809837);
			break;
		case ShapeKind4.None:
			empty = StringPool.Lookup(-187809882);
			break;
		case ShapeKind4.Around:
			empty = StringPool.Lookup(-187809872);
			break;
		case ShapeKind4.Above:
			empty = StringPool.Lookup(-187809919);
			break;
		case ShapeKind4.Below:
			empty = StringPool.Lookup(-187809901);
			break;
		case ShapeKind4.BestFit:
			empty = StringPool.Lookup(-187810205);
			break;
		case ShapeKind4.Low:
			empty = StringPool.Lookup(-187810190);
			break;
		case ShapeKind4.High:
			empty = StringPool.Lookup(-187810227);
			break;
		case ShapeKind4.TextEstimate:
			empty = StringPool.Lookup(-187703765);
			break;
		case ShapeKind4.Moveable:
			empty = StringPool.Lookup(-187810222);
			break;
		case ShapeKind4.MoveableAndSizable:
			empty = StringPool.Lookup(-187810258);
			break;
		}
		return empty;
	}

	/// <summary>
	/// Eight edges have keys; every other value returns string.Empty.
	/// </summary>
	internal static string GetBorderEdgeText(BorderSide border)
	{
		switch (border)
		{
		case BorderSide.LeftBorder:
			return StringPool.Lookup(-187810241);
		case BorderSide.RightBorder:
			return StringPool.Lookup(-187810290);
		case BorderSide.TopBorder:
			return StringPool.Lookup(-187810280);
		case BorderSide.BottomBorder:
			return StringPool.Lookup(-187810072);
		case BorderSide.DiagonalDown:
			return StringPool.Lookup(-187810107);
		case BorderSide.DiagonalUp:
			return StringPool.Lookup(-187810090);
		case BorderSide.Horizontal:
			return StringPool.Lookup(-187810143);
		case BorderSide.Vertical:
			return StringPool.Lookup(-187810128);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Covers the same 14 styles as GetBorderLineStyleText but with different keys, and an unlisted
	/// style returns string.Empty here instead of the None key.
	/// </summary>
	internal static string GetBorderLineStyleDescription(BorderStyle2 borderLineType)
	{
		switch (borderLineType)
		{
		default:
			break;
		case BorderStyle2.None:
			return StringPool.Lookup(-187702067);
		case BorderStyle2.Thin:
			return StringPool.Lookup(-187810175);
		case BorderStyle2.Medium:
			return StringPool.Lookup(-187810166);
		case BorderStyle2.Dashed:
			return StringPool.Lookup(-187810151);
		case BorderStyle2.Dotted:
			return StringPool.Lookup(-187813524);
		case BorderStyle2.Thick:
			return StringPool.Lookup(-187813517);
		case BorderStyle2.Double:
			return StringPool.Lookup(-187702113);
		case BorderStyle2.Hair:
			return StringPool.Lookup(-187813561);
		case BorderStyle2.MediumDashed:
			return StringPool.Lookup(-187813560);
		case BorderStyle2.DashDot:
			return StringPool.Lookup(-187702101);
		case BorderStyle2.MediumDashDot:
			return StringPool.Lookup(-187813595);
		case BorderStyle2.DashDotDot:
			return StringPool.Lookup(-187702056);
		case BorderStyle2.MediumDashDotDot:
			return StringPool.Lookup(-187813583);
		case BorderStyle2.SlantedDashDot:
			return StringPool.Lookup(-187813618);
		}
		return string.Empty;
	}

	/// <summary>
	/// Covers the same 19 values as GetCellValueTypeText, but here None returns a pooled string
	/// instead of string.Empty; unlisted values still return string.Empty.
	/// </summary>
	internal static string GetCellValueTypeDescription(BorderStyle4 colorType)
	{
		switch (colorType)
		{
		default:
			break;
		case BorderStyle4.None:
			return StringPool.Lookup(-187702067);
		case BorderStyle4.Automatic:
			return StringPool.Lookup(-187813403);
		case BorderStyle4.Dark1:
			return StringPool.Lookup(-187813399);
		case BorderStyle4.Light1:
			return StringPool.Lookup(-187813380);
		case BorderStyle4.Dark2:
			return StringPool.Lookup(-187813437);
		case BorderStyle4.Light2:
			return StringPool.Lookup(-187813418);
		case BorderStyle4.Accent1:
			return StringPool.Lookup(-187813457);
		case BorderStyle4.Accent2:
			return StringPool.Lookup(-187813446);
		case BorderStyle4.Accent3:
			return StringPool.Lookup(-187813474);
		case BorderStyle4.Accent4:
			return StringPool.Lookup(-187813771);
		case BorderStyle4.Accent5:
			return StringPool.Lookup(-187813812);
		case BorderStyle4.Accent6:
			return StringPool.Lookup(-187813854);
		case BorderStyle4.Hyperlink:
			return StringPool.Lookup(-187813881);
		case BorderStyle4.FollowedHyperlink:
			return StringPool.Lookup(-187813858);
		case BorderStyle4.Background1:
			return StringPool.Lookup(-187813634);
		case BorderStyle4.Background2:
			return StringPool.Lookup(-187813679);
		case BorderStyle4.Text1:
			return StringPool.Lookup(-187813706);
		case BorderStyle4.Text2:
			return StringPool.Lookup(-187813739);
		case BorderStyle4.Theme:
			return StringPool.Lookup(-187813736);
		}
		return string.Empty;
	}

	/// <summary>
	/// FontStyle is a flag enum whose Regular member is zero, so Regular matches only when no flag
	/// is set; a combination such as Bold | Italic returns string.Empty.
	/// </summary>
	internal static string GetFontStyleText(System.Drawing.FontStyle fontStyle)
	{
		switch (fontStyle)
		{
		case System.Drawing.FontStyle.Regular:
			return StringPool.Lookup(-187813012);
		case System.Drawing.FontStyle.Bold:
			return StringPool.Lookup(-187813006);
		case System.Drawing.FontStyle.Italic:
			return StringPool.Lookup(-187813049);
		case System.Drawing.FontStyle.Underline:
			return StringPool.Lookup(-187813046);
		case System.Drawing.FontStyle.Strikeout:
			return StringPool.Lookup(-187813030);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Five values have their own keys; any other value returns one fixed pooled string, not
	/// string.Empty.
	/// </summary>
	internal static string GetTextAlignmentText(CellKind3 fillPatterns)
	{
		switch (fillPatterns)
		{
		case CellKind3.Light:
			return StringPool.Lookup(-187700892);
		case CellKind3.Gray:
			return StringPool.Lookup(-187700885);
		case CellKind3.Dark:
			return StringPool.Lookup(-187722105);
		case CellKind3.Horizontal:
			return StringPool.Lookup(-187722064);
		case CellKind3.Vertical:
			return StringPool.Lookup(-187722090);
		default:
			return StringPool.Lookup(-187700869);
		}
	}

	/// <summary>
	/// Ranks the 11 alignment values from 1 to 11 with each rank used once, for example Center 1,
	/// Left 2, CenterAcross 3 and Right 4; General and any unlisted value both give 9, so the two
	/// cannot be told apart from the result.
	/// </summary>
	internal static int GetPriorityIndex(ColumnInfo horizontalAlignment)
	{
		switch (horizontalAlignment)
		{
		default:
			break;
		case ColumnInfo.General:
			return 9;
		case ColumnInfo.Left:
			return 2;
		case ColumnInfo.Center:
			return 1;
		case ColumnInfo.Right:
			return 4;
		case ColumnInfo.Fill:
			return 5;
		case ColumnInfo.Justify:
			return 6;
		case ColumnInfo.CenterAcross:
			return 3;
		case ColumnInfo.Distributed:
			return 7;
		case ColumnInfo.JustifyDistributed:
			return 8;
		case ColumnInfo.LeftOutdented:
			return 10;
		case ColumnInfo.RightOutdented:
			return 11;
		}
		return 9;
	}

	/// <summary>
	/// Eleven values have keys; unlike most methods here, an unlisted value returns null, so
	/// callers must check for null before using the result.
	/// </summary>
	internal static string GetPriorityText(ColumnInfo xHorAlignment)
	{
		switch (xHorAlignment)
		{
		default:
			break;
		case ColumnInfo.General:
			return StringPool.Lookup(-187813078);
		case ColumnInfo.Left:
			return StringPool.Lookup(-187813060);
		case ColumnInfo.Center:
			return StringPool.Lookup(-187813120);
		case ColumnInfo.Right:
			return StringPool.Lookup(-187813098);
		case ColumnInfo.Fill:
			return StringPool.Lookup(-187813096);
		case ColumnInfo.Justify:
			return StringPool.Lookup(-187812894);
		case ColumnInfo.CenterAcross:
			return StringPool.Lookup(-187812880);
		case ColumnInfo.Distributed:
			return StringPool.Lookup(-187812925);
		case ColumnInfo.JustifyDistributed:
			return StringPool.Lookup(-187812911);
		case ColumnInfo.LeftOutdented:
			return StringPool.Lookup(-187812954);
		case ColumnInfo.RightOutdented:
			return StringPool.Lookup(-187812952);
		}
		return null;
	}
}
