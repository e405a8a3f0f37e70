/*
 * Translates values between pairs of enum types with switch tables, and wraps a block cipher
 * engine behind a block-transform interface. Each EnumMapper method is a static lookup that
 * matches the input's underlying number and returns a fixed value of the target enum. Anything it
 * does not match goes to a fallback branch, so an unknown input never reaches the end of a switch
 * without a result. Two pairs of methods are exact inverses over their matched values:
 * ConvertAoeToCdg with ConvertCdgToAoe, and ToBorderEdges with ToBorderEdgeFlags. ToInches is the
 * one method that computes a number, scaling by UnitConverter3.GetDpi()/72. BlockCipherTransform
 * builds and initializes one engine at construction, then loads, processes and stores one block on
 * each call.
 */
using System;

/// <summary>
/// Holds only static switch-based converters and keeps no fields, so calls are independent of each
/// other and of their order.
/// </summary>
internal sealed class EnumMapper
{
	/// <summary>
	/// Maps each matched StringKind2 to a negative CellValueType. Inputs 1 through 8 follow value →
	/// -(value + 1), so 3 gives -4 and 8 gives -9. Inputs 9 and 12 break that pattern: 9 → -12 and
	/// 12 → -11.
	/// </summary>
	internal static CellValueType ToNativeStatus(StringKind2 value)
	{
		switch (value)
		{
			case (StringKind2)8:
				return (CellValueType)(-9);
			case (StringKind2)7:
				return (CellValueType)(-8);
			case (StringKind2)4:
				return (CellValueType)(-5);
			case (StringKind2)1:
				return (CellValueType)(-2);
			case (StringKind2)5:
				return (CellValueType)(-6);
			case (StringKind2)2:
				return (CellValueType)(-3);
			case (StringKind2)9:
				return (CellValueType)(-12);
			case (StringKind2)6:
				return (CellValueType)(-7);
			case (StringKind2)3:
				return (CellValueType)(-4);
			case (StringKind2)12:
				return (CellValueType)(-11);
			// Inputs 10 and 11, and any other value including 0, yield 0. This is the only
			// non-negative result, so a 0 result means the input had no negative counterpart in
			// this table.
			case (StringKind2)10:
			case (StringKind2)11:
			default:
				return (CellValueType)0;
		}
	}

	/// <summary>
	/// Converts a FormatCode2 number into a System.Drawing hatch pattern. Codes 2 to 12 step
	/// through Percent05 to Percent90 in order, except that Percent25 comes from 13. Codes 14 to 49
	/// select the named patterns.
	/// </summary>
	internal static System.Drawing.Drawing2D.HatchStyle ToHatchStyle(FormatCode2 value)
	{
		switch (value)
		{
			case (FormatCode2)16:
				return System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal;
			case (FormatCode2)25:
				return System.Drawing.Drawing2D.HatchStyle.DarkHorizontal;
			case (FormatCode2)17:
				return System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal;
			case (FormatCode2)24:
				return System.Drawing.Drawing2D.HatchStyle.DarkVertical;
			case (FormatCode2)26:
				return System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal;
			case (FormatCode2)29:
				return System.Drawing.Drawing2D.HatchStyle.DashedHorizontal;
			case (FormatCode2)27:
				return System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal;
			case (FormatCode2)28:
				return System.Drawing.Drawing2D.HatchStyle.DashedVertical;
			case (FormatCode2)34:
				return System.Drawing.Drawing2D.HatchStyle.DiagonalBrick;
			case (FormatCode2)38:
				return System.Drawing.Drawing2D.HatchStyle.Divot;
			case (FormatCode2)40:
				return System.Drawing.Drawing2D.HatchStyle.DottedDiamond;
			case (FormatCode2)39:
				return System.Drawing.Drawing2D.HatchStyle.DottedGrid;
			case (FormatCode2)35:
				return System.Drawing.Drawing2D.HatchStyle.HorizontalBrick;
			case (FormatCode2)47:
				return System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard;
			case (FormatCode2)31:
				return System.Drawing.Drawing2D.HatchStyle.LargeConfetti;
			// Code 45 and the default branch both give Cross, so a Cross result cannot be traced
			// back to one input. Codes 0, 1 and anything above 49 also land on Cross.
			case (FormatCode2)45:
				return System.Drawing.Drawing2D.HatchStyle.Cross;
			case (FormatCode2)14:
				return System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal;
			case (FormatCode2)21:
				return System.Drawing.Drawing2D.HatchStyle.LightHorizontal;
			case (FormatCode2)15:
				return System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal;
			case (FormatCode2)20:
				return System.Drawing.Drawing2D.HatchStyle.LightVertical;
			case (FormatCode2)23:
				return System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal;
			case (FormatCode2)22:
				return System.Drawing.Drawing2D.HatchStyle.NarrowVertical;
			case (FormatCode2)48:
				return System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond;
			case (FormatCode2)37:
				return System.Drawing.Drawing2D.HatchStyle.Plaid;
			case (FormatCode2)41:
				return System.Drawing.Drawing2D.HatchStyle.Shingle;
			case (FormatCode2)46:
				return System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard;
			case (FormatCode2)30:
				return System.Drawing.Drawing2D.HatchStyle.SmallConfetti;
			case (FormatCode2)44:
				return System.Drawing.Drawing2D.HatchStyle.SmallGrid;
			case (FormatCode2)49:
				return System.Drawing.Drawing2D.HatchStyle.SolidDiamond;
			case (FormatCode2)43:
				return System.Drawing.Drawing2D.HatchStyle.Sphere;
			case (FormatCode2)42:
				return System.Drawing.Drawing2D.HatchStyle.Trellis;
			case (FormatCode2)33:
				return System.Drawing.Drawing2D.HatchStyle.Wave;
			case (FormatCode2)36:
				return System.Drawing.Drawing2D.HatchStyle.Weave;
			case (FormatCode2)18:
				return System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal;
			case (FormatCode2)19:
				return System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal;
			case (FormatCode2)32:
				return System.Drawing.Drawing2D.HatchStyle.ZigZag;
			case (FormatCode2)2:
				return System.Drawing.Drawing2D.HatchStyle.Percent05;
			case (FormatCode2)3:
				return System.Drawing.Drawing2D.HatchStyle.Percent10;
			case (FormatCode2)4:
				return System.Drawing.Drawing2D.HatchStyle.Percent20;
			case (FormatCode2)13:
				return System.Drawing.Drawing2D.HatchStyle.Percent25;
			case (FormatCode2)5:
				return System.Drawing.Drawing2D.HatchStyle.Percent30;
			case (FormatCode2)6:
				return System.Drawing.Drawing2D.HatchStyle.Percent40;
			case (FormatCode2)7:
				return System.Drawing.Drawing2D.HatchStyle.Percent50;
			case (FormatCode2)8:
				return System.Drawing.Drawing2D.HatchStyle.Percent60;
			case (FormatCode2)9:
				return System.Drawing.Drawing2D.HatchStyle.Percent70;
			case (FormatCode2)10:
				return System.Drawing.Drawing2D.HatchStyle.Percent75;
			case (FormatCode2)11:
				return System.Drawing.Drawing2D.HatchStyle.Percent80;
			case (FormatCode2)12:
				return System.Drawing.Drawing2D.HatchStyle.Percent90;
			default:
				return System.Drawing.Drawing2D.HatchStyle.Cross;
		}
	}

	/// <summary>
	/// Renumbers PatternType into MarkerShape. ConvertCdgToAoe holds exactly the reverse table, so
	/// for any PatternType from 0 to 11 a round trip returns the starting value, for example 4 → 9
	/// → 4.
	/// </summary>
	internal static MarkerShape ConvertAoeToCdg(PatternType value)
	{
		switch (value)
		{
			case (PatternType)1:
				return (MarkerShape)7;
			case (PatternType)2:
				return (MarkerShape)10;
			case (PatternType)3:
				return (MarkerShape)2;
			case (PatternType)4:
				return (MarkerShape)9;
			case (PatternType)5:
				return (MarkerShape)1;
			case (PatternType)7:
				return (MarkerShape)3;
			case (PatternType)6:
				return (MarkerShape)8;
			case (PatternType)8:
				return (MarkerShape)6;
			case (PatternType)10:
				return (MarkerShape)5;
			case (PatternType)9:
				return (MarkerShape)4;
			case (PatternType)11:
				return (MarkerShape)11;
			// Any PatternType outside 1–11 becomes MarkerShape 0, which ConvertCdgToAoe turns back
			// into PatternType 0. Out-of-range values therefore do not survive a round trip.
			default:
				return (MarkerShape)0;
		}
	}

	/// <summary>
	/// Inverse of ConvertAoeToCdg. A change to either table must be mirrored in the other, or round
	/// trips break; for example MarkerShape 6 → PatternType 8 must stay paired with 8 → 6.
	/// </summary>
	internal static PatternType ConvertCdgToAoe(MarkerShape value)
	{
		switch (value)
		{
			case (MarkerShape)7:
				return (PatternType)1;
			case (MarkerShape)10:
				return (PatternType)2;
			case (MarkerShape)2:
				return (PatternType)3;
			case (MarkerShape)9:
				return (PatternType)4;
			case (MarkerShape)1:
				return (PatternType)5;
			case (MarkerShape)3:
				return (PatternType)7;
			case (MarkerShape)8:
				return (PatternType)6;
			case (MarkerShape)6:
				return (PatternType)8;
			case (MarkerShape)5:
				return (PatternType)10;
			case (MarkerShape)4:
				return (PatternType)9;
			case (MarkerShape)11:
				return (PatternType)11;
			default:
				return (PatternType)0;
		}
	}

	/// <summary>
	/// Passes ValueKind 0 through 5 across with the same number. The explicit 0 case and the
	/// default both give LabelKind 0, so an unknown input cannot be told apart from 0.
	/// </summary>
	internal static LabelKind ConvertAmbToAe(ValueKind value)
	{
		switch (value)
		{
			case (ValueKind)2:
				return (LabelKind)2;
			case (ValueKind)5:
				return (LabelKind)5;
			case (ValueKind)4:
				return (LabelKind)4;
			case (ValueKind)3:
				return (LabelKind)3;
			case (ValueKind)1:
				return (LabelKind)1;
			case (ValueKind)0:
				return (LabelKind)0;
			default:
				return (LabelKind)0;
		}
	}

	/// <summary>
	/// Turns any nonzero FlagKind, including negative or combined values, into ScaleKind 1. Only 0
	/// gives ScaleKind 0.
	/// </summary>
	internal static ScaleKind ToFlag(FlagKind value)
	{
		if ((int)value != 0)
		{
			return (ScaleKind)1;
		}
		return (ScaleKind)0;
	}

	/// <summary>
	/// Shifts LineStyle up by one (0 → 1, 1 → 2, 2 → 3). Unmatched inputs fall back to DateUnit 1,
	/// the same result as LineStyle 0.
	/// </summary>
	internal static DateUnit ConvertBsToDui(LineStyle value)
	{
		switch (value)
		{
			case (LineStyle)0:
				return (DateUnit)1;
			case (LineStyle)1:
				return (DateUnit)2;
			case (LineStyle)2:
				return (DateUnit)3;
			default:
				return (DateUnit)1;
		}
	}

	/// <summary>
	/// Keeps ValueKind5 0 through 3 at the same number; anything else becomes ScaleMode 0.
	/// </summary>
	internal static ScaleMode ConvertDssToFis(ValueKind5 value)
	{
		switch (value)
		{
			case (ValueKind5)1:
				return (ScaleMode)1;
			case (ValueKind5)2:
				return (ScaleMode)2;
			case (ValueKind5)3:
				return (ScaleMode)3;
			case (ValueKind5)0:
				return (ScaleMode)0;
			default:
				return (ScaleMode)0;
		}
	}

	/// <summary>
	/// Keeps FillSourceKind 1 and 2 as AxisKind3 1 and 2, and sends every other value, 0 included,
	/// to 0.
	/// </summary>
	internal static AxisKind3 ToFillKind(FillSourceKind value)
	{
		if (value == (FillSourceKind)1)
		{
			return (AxisKind3)1;
		}
		if (value == (FillSourceKind)2)
		{
			return (AxisKind3)2;
		}
		return (AxisKind3)0;
	}

	/// <summary>
	/// Copies BuildOptions 0 through 79 to the ChartType2 with the same number. Above 79 the
	/// numbering diverges, so 81 maps to 80.
	/// </summary>
	internal static ChartType2 ToColorIndex(BuildOptions value)
	{
		switch (value)
		{
			case (BuildOptions)0:
				return (ChartType2)0;
			case (BuildOptions)1:
				return (ChartType2)1;
			case (BuildOptions)2:
				return (ChartType2)2;
			case (BuildOptions)3:
				return (ChartType2)3;
			case (BuildOptions)4:
				return (ChartType2)4;
			case (BuildOptions)5:
				return (ChartType2)5;
			case (BuildOptions)6:
				return (ChartType2)6;
			case (BuildOptions)7:
				return (ChartType2)7;
			case (BuildOptions)8:
				return (ChartType2)8;
			case (BuildOptions)9:
				return (ChartType2)9;
			case (BuildOptions)10:
				return (ChartType2)10;
			case (BuildOptions)11:
				return (ChartType2)11;
			case (BuildOptions)12:
				return (ChartType2)12;
			case (BuildOptions)13:
				return (ChartType2)13;
			case (BuildOptions)14:
				return (ChartType2)14;
			case (BuildOptions)15:
				return (ChartType2)15;
			case (BuildOptions)16:
				return (ChartType2)16;
			case (BuildOptions)17:
				return (ChartType2)17;
			case (BuildOptions)18:
				return (ChartType2)18;
			case (BuildOptions)19:
				return (ChartType2)19;
			case (BuildOptions)20:
				return (ChartType2)20;
			case (BuildOptions)21:
				return (ChartType2)21;
			case (BuildOptions)22:
				return (ChartType2)22;
			case (BuildOptions)23:
				return (ChartType2)23;
			case (BuildOptions)24:
				return (ChartType2)24;
			case (BuildOptions)25:
				return (ChartType2)25;
			case (BuildOptions)26:
				return (ChartType2)26;
			case (BuildOptions)27:
				return (ChartType2)27;
			case (BuildOptions)28:
				return (ChartType2)28;
			case (BuildOptions)29:
				return (ChartType2)29;
			case (BuildOptions)30:
				return (ChartType2)30;
			case (BuildOptions)31:
				return (ChartType2)31;
			case (BuildOptions)32:
				return (ChartType2)32;
			case (BuildOptions)33:
				return (ChartType2)33;
			case (BuildOptions)34:
				return (ChartType2)34;
			case (BuildOptions)35:
				return (ChartType2)35;
			case (BuildOptions)36:
				return (ChartType2)36;
			case (BuildOptions)37:
				return (ChartType2)37;
			case (BuildOptions)38:
				return (ChartType2)38;
			case (BuildOptions)39:
				return (ChartType2)39;
			case (BuildOptions)40:
				return (ChartType2)40;
			case (BuildOptions)41:
				return (ChartType2)41;
			case (BuildOptions)42:
				return (ChartType2)42;
			case (BuildOptions)43:
				return (ChartType2)43;
			case (BuildOptions)44:
				return (ChartType2)44;
			case (BuildOptions)45:
				return (ChartType2)45;
			case (BuildOptions)46:
				return (ChartType2)46;
			case (BuildOptions)47:
				return (ChartType2)47;
			case (BuildOptions)48:
				return (ChartType2)48;
			case (BuildOptions)49:
				return (ChartType2)49;
			case (BuildOptions)50:
				return (ChartType2)50;
			case (BuildOptions)51:
				return (ChartType2)51;
			case (BuildOptions)52:
				return (ChartType2)52;
			case (BuildOptions)53:
				return (ChartType2)53;
			case (BuildOptions)54:
				return (ChartType2)54;
			case (BuildOptions)55:
				return (ChartType2)55;
			case (BuildOptions)56:
				return (ChartType2)56;
			case (BuildOptions)57:
				return (ChartType2)57;
			case (BuildOptions)58:
				return (ChartType2)58;
			case (BuildOptions)59:
				return (ChartType2)59;
			case (BuildOptions)60:
				return (ChartType2)60;
			case (BuildOptions)61:
				return (ChartType2)61;
			case (BuildOptions)62:
				return (ChartType2)62;
			case (BuildOptions)63:
				return (ChartType2)63;
			case (BuildOptions)64:
				return (ChartType2)64;
			case (BuildOptions)65:
				return (ChartType2)65;
			case (BuildOptions)66:
				return (ChartType2)66;
			case (BuildOptions)67:
				return (ChartType2)67;
			case (BuildOptions)68:
				return (ChartType2)68;
			case (BuildOptions)69:
				return (ChartType2)69;
			case (BuildOptions)70:
				return (ChartType2)70;
			case (BuildOptions)71:
				return (ChartType2)71;
			case (BuildOptions)72:
				return (ChartType2)72;
			case (BuildOptions)73:
				return (ChartType2)73;
			case (BuildOptions)74:
				return (ChartType2)74;
			case (BuildOptions)75:
				return (ChartType2)75;
			case (BuildOptions)76:
				return (ChartType2)76;
			case (BuildOptions)77:
				return (ChartType2)77;
			case (BuildOptions)78:
				return (ChartType2)78;
			case (BuildOptions)79:
				return (ChartType2)79;
			case (BuildOptions)81:
				return (ChartType2)80;
			// BuildOptions 80 and all unknown values fall back to ChartType2 14, the same result
			// as input 14; so 80 → 14 and 200 → 14. No input yields a ChartType2 above 80.
			case (BuildOptions)80:
			default:
				return (ChartType2)14;
		}
	}

	/// <summary>
	/// ImageKind 0, 1 and 3 keep their numbers. Input 2 is grouped with the default, so any
	/// unlisted ImageKind also reads as LabelMode2 2.
	/// </summary>
	internal static LabelMode2 ToImageKind(ImageKind value)
	{
		switch (value)
		{
			case (ImageKind)0:
				return (LabelMode2)0;
			case (ImageKind)1:
				return (LabelMode2)1;
			case (ImageKind)3:
				return (LabelMode2)3;
			case (ImageKind)2:
			default:
				return (LabelMode2)2;
		}
	}

	/// <summary>
	/// CaseKind 0 to 4 keep their numbers, with 1 also serving as the fallback for unmatched
	/// values.
	/// </summary>
	internal static ValueMode ToOutputKind(CaseKind value)
	{
		switch (value)
		{
			case (CaseKind)0:
				return (ValueMode)0;
			case (CaseKind)2:
				return (ValueMode)2;
			case (CaseKind)3:
				return (ValueMode)3;
			case (CaseKind)4:
				return (ValueMode)4;
			case (CaseKind)1:
			default:
				return (ValueMode)1;
		}
	}

	/// <summary>
	/// AccessKind 1 and 2 map to FillStyle4 0 and 2; every other value, 0 included, gives
	/// FillStyle4 1. ToBlendFormat also produces FillStyle4 and also falls back to 1.
	/// </summary>
	internal static FillStyle4 ToSignState(AccessKind value)
	{
		if (value == (AccessKind)1)
		{
			return (FillStyle4)0;
		}
		if (value == (AccessKind)2)
		{
			return (FillStyle4)2;
		}
		return (FillStyle4)1;
	}

	/// <summary>
	/// Shifts BorderType2 up by one for 0 through 7 (0 → 1, 7 → 8). LabelPosition 0 is left for
	/// unmatched input only.
	/// </summary>
	internal static LabelPosition ConvertDwaToInr(BorderType2 value)
	{
		switch (value)
		{
			case (BorderType2)4:
				return (LabelPosition)5;
			case (BorderType2)5:
				return (LabelPosition)6;
			case (BorderType2)0:
				return (LabelPosition)1;
			case (BorderType2)1:
				return (LabelPosition)2;
			case (BorderType2)2:
				return (LabelPosition)3;
			case (BorderType2)6:
				return (LabelPosition)7;
			case (BorderType2)3:
				return (LabelPosition)4;
			case (BorderType2)7:
				return (LabelPosition)8;
			default:
				return (LabelPosition)0;
		}
	}

	/// <summary>
	/// Reorders DiagonalDirection: 0 and 1 keep their numbers, while 4 → 2, 7 → 3, 3 → 4 and 2 → 5.
	/// </summary>
	internal static Alignment2 ToPatternKind(DiagonalDirection value)
	{
		switch (value)
		{
			case (DiagonalDirection)0:
				return (Alignment2)0;
			case (DiagonalDirection)1:
				return (Alignment2)1;
			case (DiagonalDirection)4:
				return (Alignment2)2;
			case (DiagonalDirection)7:
				return (Alignment2)3;
			case (DiagonalDirection)3:
				return (Alignment2)4;
			case (DiagonalDirection)2:
				return (Alignment2)5;
			// Inputs 5, 6 and unlisted values share Alignment2 2 with input 4, so an output of 2
			// does not identify a single source.
			case (DiagonalDirection)5:
			case (DiagonalDirection)6:
			default:
				return (Alignment2)2;
		}
	}

	/// <summary>
	/// Matches Alignment8 by member name rather than number, so renumbering Alignment8's members
	/// does not change the result. Unknown values get TextAlignment2 1, the same as Center.
	/// </summary>
	internal static TextAlignment2 ConvertAlignment(Alignment8 value)
	{
		switch (value)
		{
			case Alignment8.Left:
				return (TextAlignment2)7;
			case Alignment8.Right:
				return (TextAlignment2)8;
			case Alignment8.Bottom:
				return (TextAlignment2)0;
			case Alignment8.Distributed:
				return (TextAlignment2)3;
			case Alignment8.Top:
				return (TextAlignment2)9;
			case Alignment8.Center:
				return (TextAlignment2)1;
			case Alignment8.CenterAcross:
				return (TextAlignment2)2;
			case Alignment8.Fill:
				return (TextAlignment2)4;
			case Alignment8.General:
				return (TextAlignment2)5;
			case Alignment8.Justify:
				return (TextAlignment2)6;
			default:
				return (TextAlignment2)1;
		}
	}

	/// <summary>
	/// PrintOrientation 0, 1 and 3 keep their numbers; 2 and anything unmatched give AxisKind2 2.
	/// </summary>
	internal static AxisKind2 ToFillMode(PrintOrientation value)
	{
		switch (value)
		{
			case (PrintOrientation)0:
				return (AxisKind2)0;
			case (PrintOrientation)1:
				return (AxisKind2)1;
			case (PrintOrientation)3:
				return (AxisKind2)3;
			case (PrintOrientation)2:
			default:
				return (AxisKind2)2;
		}
	}

	/// <summary>
	/// ProtectionMode 0 to 3 keep their numbers; unknown values become TickMode 0.
	/// </summary>
	internal static TickMode ToGradientStyle(ProtectionMode value)
	{
		switch (value)
		{
			case (ProtectionMode)0:
				return (TickMode)0;
			case (ProtectionMode)1:
				return (TickMode)1;
			case (ProtectionMode)2:
				return (TickMode)2;
			case (ProtectionMode)3:
				return (TickMode)3;
			default:
				return (TickMode)0;
		}
	}

	/// <summary>
	/// FieldKind2 0 to 5 keep their numbers; other values become TrendlineKind 0.
	/// </summary>
	internal static TrendlineKind ToPathMode(FieldKind2 value)
	{
		switch (value)
		{
			case (FieldKind2)0:
				return (TrendlineKind)0;
			case (FieldKind2)1:
				return (TrendlineKind)1;
			case (FieldKind2)2:
				return (TrendlineKind)2;
			case (FieldKind2)3:
				return (TrendlineKind)3;
			case (FieldKind2)4:
				return (TrendlineKind)4;
			case (FieldKind2)5:
				return (TrendlineKind)5;
			default:
				return (TrendlineKind)0;
		}
	}

	/// <summary>
	/// Permutes FillKind4 into FillStyle4 (0 → 1, 1 → 2, 2 → 0, 3 → 3). Unmatched inputs share 1
	/// with input 0.
	/// </summary>
	internal static FillStyle4 ToBlendFormat(FillKind4 value)
	{
		switch (value)
		{
			case (FillKind4)0:
				return (FillStyle4)1;
			case (FillKind4)3:
				return (FillStyle4)3;
			case (FillKind4)2:
				return (FillStyle4)0;
			case (FillKind4)1:
				return (FillStyle4)2;
			default:
				return (FillStyle4)1;
		}
	}

	/// <summary>
	/// Matches DashStyle2 members by name; Solid and unknown styles both give ModeKind2 6.
	/// ToLineCap returns the same ModeKind2 type, and the two tables share the numbers 0, 1 and 6.
	/// </summary>
	internal static ModeKind2 ToPenDashStyle(DashStyle2 value)
	{
		switch (value)
		{
			case DashStyle2.Dash:
				return (ModeKind2)0;
			case DashStyle2.DashLongDash:
				return (ModeKind2)2;
			case DashStyle2.DashDot:
				return (ModeKind2)1;
			case DashStyle2.DashLongDashDot:
				return (ModeKind2)3;
			case DashStyle2.DashDotDot:
				return (ModeKind2)4;
			case DashStyle2.RoundDot:
				return (ModeKind2)5;
			case DashStyle2.SquareDot:
				return (ModeKind2)7;
			case DashStyle2.Solid:
				return (ModeKind2)6;
			default:
				return (ModeKind2)6;
		}
	}

	/// <summary>
	/// Maps LineDashKind into ModeKind2. Inputs 1 → 0 and 3 → 1 reuse low numbers, while 6, 4, 2, 8
	/// and 7 go to 8 through 12, numbers ToPenDashStyle never produces.
	/// </summary>
	internal static ModeKind2 ToLineCap(LineDashKind value)
	{
		switch (value)
		{
			case (LineDashKind)6:
				return (ModeKind2)8;
			case (LineDashKind)1:
				return (ModeKind2)0;
			case (LineDashKind)3:
				return (ModeKind2)1;
			case (LineDashKind)4:
				return (ModeKind2)9;
			case (LineDashKind)2:
				return (ModeKind2)10;
			case (LineDashKind)8:
				return (ModeKind2)11;
			case (LineDashKind)7:
				return (ModeKind2)12;
			// LineDashKind 5, 0 and any other unmatched value give ModeKind2 6.
			case (LineDashKind)5:
			default:
				return (ModeKind2)6;
		}
	}

	/// <summary>
	/// Computes its result rather than looking it up: each case multiplies UnitConverter3.GetDpi()
	/// by a factor and divides by 72. If GetDpi() returns 96, -1 gives 0.25·96/72 ≈ 0.333, 0 gives
	/// about 1.333, 1 about 2.667 and 2 exactly 4.
	/// </summary>
	internal static double ToInches(PaletteIndex value)
	{
		switch (value)
		{
			case (PaletteIndex)(-1):
				// The 72d literal makes each division floating-point, so the fractional part is
				// kept, as in the 0.333 above.
				return 0.25 * UnitConverter3.GetDpi() / 72d;
			case (PaletteIndex)0:
				return UnitConverter3.GetDpi() / 72d;
			case (PaletteIndex)1:
				return 2 * UnitConverter3.GetDpi() / 72d;
			case (PaletteIndex)2:
				return 3 * UnitConverter3.GetDpi() / 72d;
			// Unmatched PaletteIndex values use the factor 1, the same as input 0.
			default:
				return UnitConverter3.GetDpi() / 72d;
		}
	}

	/// <summary>
	/// Matches CompoundBorder by name. ThickThin maps to 3 and ThinThick to 2, so the two are not
	/// in the same order as their case labels suggest. Unknown values share 0 with Single.
	/// </summary>
	internal static ShapeKind ToCompoundStyle(CompoundBorder value)
	{
		switch (value)
		{
			case CompoundBorder.Single:
				return (ShapeKind)0;
			case CompoundBorder.ThickBetweenThin:
				return (ShapeKind)1;
			case CompoundBorder.ThickThin:
				return (ShapeKind)3;
			case CompoundBorder.ThinThick:
				return (ShapeKind)2;
			case CompoundBorder.ThinThin:
				return (ShapeKind)4;
			default:
				return (ShapeKind)0;
		}
	}

	/// <summary>
	/// Matches CapStyle by name; unknown values fall back to FilterKind2 2, the same as Round.
	/// </summary>
	internal static FilterKind2 ToStartCap(CapStyle value)
	{
		switch (value)
		{
			case CapStyle.Flat:
				return (FilterKind2)3;
			case CapStyle.None:
				return (FilterKind2)0;
			case CapStyle.Round:
				return (FilterKind2)2;
			case CapStyle.Square:
				return (FilterKind2)1;
			default:
				return (FilterKind2)2;
		}
	}

	/// <summary>
	/// Matches JoinStyle by name; unknown values give RoundingKind 1, the same as Round.
	/// </summary>
	internal static RoundingKind ToLineJoin(JoinStyle value)
	{
		switch (value)
		{
			case JoinStyle.Bevel:
				return (RoundingKind)2;
			case JoinStyle.Miter:
				return (RoundingKind)3;
			case JoinStyle.None:
				return (RoundingKind)0;
			case JoinStyle.Round:
				return (RoundingKind)1;
			default:
				return (RoundingKind)1;
		}
	}

	/// <summary>
	/// The five arrow styles map to StyleKind 1 through 5; any other LineStyle3 value gives 0.
	/// </summary>
	internal static StyleKind ToArrowHead(LineStyle3 value)
	{
		switch (value)
		{
			case LineStyle3.Arrow:
				return (StyleKind)1;
			case LineStyle3.ArrowDiamond:
				return (StyleKind)3;
			case LineStyle3.ArrowOpen:
				return (StyleKind)5;
			case LineStyle3.ArrowOval:
				return (StyleKind)4;
			case LineStyle3.ArrowStealth:
				return (StyleKind)2;
			default:
				return (StyleKind)0;
		}
	}

	/// <summary>
	/// Short and unknown lengths both give AlignKind 0, Medium gives 1 and Long gives 2.
	/// </summary>
	internal static AlignKind ToArrowLength(BrushKind2 value)
	{
		switch (value)
		{
			case BrushKind2.Medium:
				return (AlignKind)1;
			case BrushKind2.Short:
				return (AlignKind)0;
			case BrushKind2.Long:
				return (AlignKind)2;
			default:
				return (AlignKind)0;
		}
	}

	/// <summary>
	/// Narrow and unknown widths both give WeightKind 0, Medium gives 1 and Wide gives 2.
	/// </summary>
	internal static WeightKind ToArrowWidth(ArrowKind2 value)
	{
		switch (value)
		{
			case ArrowKind2.Wide:
				return (WeightKind)2;
			case ArrowKind2.Medium:
				return (WeightKind)1;
			case ArrowKind2.Narrow:
				return (WeightKind)0;
			default:
				return (WeightKind)0;
		}
	}

	/// <summary>
	/// UnderlineStyle 1 to 5 keep their numbers; 0 and anything else become ArcStyle 0.
	/// </summary>
	internal static ArcStyle ToLevel(UnderlineStyle value)
	{
		switch (value)
		{
			case (UnderlineStyle)5:
				return (ArcStyle)5;
			case (UnderlineStyle)4:
				return (ArcStyle)4;
			case (UnderlineStyle)3:
				return (ArcStyle)3;
			case (UnderlineStyle)2:
				return (ArcStyle)2;
			case (UnderlineStyle)1:
				return (ArcStyle)1;
			default:
				return (ArcStyle)0;
		}
	}

	/// <summary>
	/// OrientationKind 0 and 3 keep their numbers, while 1 and 2 swap (1 → 2, 2 → 1). Unknown
	/// values share 1 with input 2.
	/// </summary>
	internal static FillKind3 ToOrientation(OrientationKind value)
	{
		switch (value)
		{
			case (OrientationKind)0:
				return (FillKind3)0;
			case (OrientationKind)3:
				return (FillKind3)3;
			case (OrientationKind)1:
				return (FillKind3)2;
			case (OrientationKind)2:
			default:
				return (FillKind3)1;
		}
	}

	/// <summary>
	/// AnchorType 0 to 4 keep their numbers. The fallback is AnchorKind 5, which no matched input
	/// produces, so an unknown anchor stays distinguishable from a known one.
	/// </summary>
	internal static AnchorKind ToAnchor(AnchorType value)
	{
		switch (value)
		{
			case (AnchorType)4:
				return (AnchorKind)4;
			case (AnchorType)2:
				return (AnchorKind)2;
			case (AnchorType)3:
				return (AnchorKind)3;
			case (AnchorType)0:
				return (AnchorKind)0;
			case (AnchorType)1:
				return (AnchorKind)1;
			default:
				return (AnchorKind)5;
		}
	}

	/// <summary>
	/// EntryMode 0, 1 and 2 all collapse to TextWrapMode 0, and 3 maps to 2. Inputs 4 to 8 keep
	/// their numbers, so no input yields TextWrapMode 1 or 3.
	/// </summary>
	internal static TextWrapMode ToWrapMode(EntryMode value)
	{
		switch (value)
		{
			case (EntryMode)0:
				return (TextWrapMode)0;
			case (EntryMode)1:
				return (TextWrapMode)0;
			case (EntryMode)2:
				return (TextWrapMode)0;
			case (EntryMode)3:
				return (TextWrapMode)2;
			case (EntryMode)4:
				return (TextWrapMode)4;
			case (EntryMode)5:
				return (TextWrapMode)5;
			case (EntryMode)6:
				return (TextWrapMode)6;
			case (EntryMode)8:
				return (TextWrapMode)8;
			// Input 7 is also the fallback, so unmatched EntryMode values give the same result as
			// 7.
			case (EntryMode)7:
			default:
				return (TextWrapMode)7;
		}
	}

	/// <summary>
	/// BrushStyle3 1 to 3 keep their numbers; 0 and unknown values become TextAlignKind 0.
	/// </summary>
	internal static TextAlignKind ToTextAlign(BrushStyle3 value)
	{
		switch (value)
		{
			case (BrushStyle3)3:
				return (TextAlignKind)3;
			case (BrushStyle3)1:
				return (TextAlignKind)1;
			case (BrushStyle3)2:
				return (TextAlignKind)2;
			default:
				return (TextAlignKind)0;
		}
	}

	/// <summary>
	/// Keeps PictureTransformInfo 1 and 2 as ChoiceKind 1 and 2; everything else becomes 0.
	/// </summary>
	internal static ChoiceKind ToChoice(PictureTransformInfo value)
	{
		if (value == (PictureTransformInfo)1)
		{
			return (ChoiceKind)1;
		}
		if (value == (PictureTransformInfo)2)
		{
			return (ChoiceKind)2;
		}
		return (ChoiceKind)0;
	}

	/// <summary>
	/// Shifts StateKind up by one for 0 to 3 (0 → 1, 3 → 4). CollapseMode 0 is left for unmatched
	/// input only.
	/// </summary>
	internal static CollapseMode ToPenAlignment(StateKind value)
	{
		switch (value)
		{
			case (StateKind)3:
				return (CollapseMode)4;
			case (StateKind)2:
				return (CollapseMode)3;
			case (StateKind)0:
				return (CollapseMode)1;
			case (StateKind)1:
				return (CollapseMode)2;
			default:
				return (CollapseMode)0;
		}
	}

	/// <summary>
	/// Turns each of the single CellKind3 powers of two (1, 2, 4, 8, 16, 32) into a DataType from 0
	/// to 5. ToBorderEdgeFlags is its exact inverse on those six values, for example 8 → 5 → 8.
	/// </summary>
	internal static DataType ToBorderEdges(CellKind3 value)
	{
		switch (value)
		{
			case (CellKind3)4:
				return (DataType)1;
			case (CellKind3)1:
				return (DataType)3;
			case (CellKind3)2:
				return (DataType)4;
			case (CellKind3)8:
				return (DataType)5;
			case (CellKind3)16:
				return (DataType)0;
			case (CellKind3)32:
				return (DataType)2;
			// Zero, combined values such as 3 (1 and 2 together) and anything else map to DataType
			// 6. ToBorderEdgeFlags turns 6 into CellKind3 0, so combinations are lost on a round
			// trip.
			default:
				return (DataType)6;
		}
	}

	/// <summary>
	/// Inverse of ToBorderEdges for DataType 0 to 5. The two tables must be edited together to keep
	/// round trips intact; unmatched DataType values give CellKind3 0.
	/// </summary>
	internal static CellKind3 ToBorderEdgeFlags(DataType value)
	{
		switch (value)
		{
			case (DataType)0:
				return (CellKind3)16;
			case (DataType)1:
				return (CellKind3)4;
			case (DataType)2:
				return (CellKind3)32;
			case (DataType)3:
				return (CellKind3)1;
			case (DataType)4:
				return (CellKind3)2;
			case (DataType)5:
				return (CellKind3)8;
			default:
				return (CellKind3)0;
		}
	}

	/// <summary>
	/// Side 0 to 3 keep their numbers; unknown values share Direction2 3 with input 3.
	/// </summary>
	internal static Direction2 ToDirection(Side value)
	{
		switch (value)
		{
			case (Side)3:
				return (Direction2)3;
			case (Side)0:
				return (Direction2)0;
			case (Side)1:
				return (Direction2)1;
			case (Side)2:
				return (Direction2)2;
			default:
				return (Direction2)3;
		}
	}
}

/// <summary>
/// Adapts BlockCipherEngine to IBlockTransform. Each instance owns one engine, fixed at
/// construction to one direction, with both block sizes read once up front.
/// </summary>
internal sealed class BlockCipherTransform : IBlockTransform
{
	/// <summary>
	/// Created and initialized once in the constructor and reused by every TransformBlock call, so
	/// the direction chosen there applies for the life of the object.
	/// </summary>
	private BlockCipherEngine cipher;
	private readonly int inputBlockSize;
	private readonly int outputBlockSize;

	/// <summary>
	/// forEncryption selects the direction. Init runs before the block sizes are read, so the
	/// cached sizes are taken from the already initialized engine.
	/// </summary>
	public BlockCipherTransform(bool forEncryption, ConnectorEnds parameters)
	{
		cipher = new BlockCipherEngine();
		cipher.Init(forEncryption, parameters);
		inputBlockSize = cipher.GetInputBlockSize();
		outputBlockSize = cipher.GetOutputBlockSize();
	}

	/// <summary>
	/// Both size properties return the values captured in the constructor and do not query the
	/// engine again.
	/// </summary>
	public int InputBlockSize
	{
		get { return inputBlockSize; }
	}

	public int OutputBlockSize
	{
		get { return outputBlockSize; }
	}

	/// <summary>
	/// Handles one block per call in three steps. LoadBlock receives input, inputOffset and
	/// inputCount; ProcessBlock runs the engine on that block; StoreBlock writes the result into
	/// output at outputOffset, and its return value is this method's result.
	/// </summary>
	public int TransformBlock(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset, System.Security.Cryptography.RandomNumberGenerator random)
	{
		CipherBlock block = cipher.LoadBlock(input, inputOffset, inputCount);
		CipherBlock result = cipher.ProcessBlock(block);
		return cipher.StoreBlock(result, output, outputOffset);
	}
}
