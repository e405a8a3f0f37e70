/*
 * Converts spreadsheet enum values to and from text names and integer codes, mostly in pairs where
 * one method writes a value and a partner reads it back. Every name is fetched with
 * StringPool.Lookup using a fixed key, so a writer and its reader agree only when they use the
 * same key for the same value. Readers differ on input they cannot match: some return a fallback
 * (Unknown, Special, General, preset 11), while the pattern, option, value-kind and category
 * readers throw a FormulaException with ErrorKind.InvalidData. Several readers switch on the
 * string's length, and sometimes on one character, to pick a candidate key before the full
 * equality test decides.
 */
using System;

internal sealed partial class ColorCodec : object
{
	/// <summary>
	/// Maps a BuiltinKind to its source text. Unknown, and any value named neither by the switch
	/// nor by the Scenario test, gives null, so callers must handle a null result.
	/// </summary>
	internal static string ToSourceText(BuiltinKind a)
	{
		switch(a)
		{
			case BuiltinKind.Sheet:
				return StringPool.Lookup(-187843298);
			case BuiltinKind.Consolidation:
				return StringPool.Lookup(-187993942);
			case BuiltinKind.External:
				return StringPool.Lookup(-187993912);
			case BuiltinKind.Unknown:
				return null;
		}
		// Scenario is tested after the switch instead of as a case, with the same effect as a
		// case.
		if(a == BuiltinKind.Scenario) return StringPool.Lookup(-187989931);
		return null;
	}
	/// <summary>
	/// Reads text written by ToSourceText, using the same four keys. Null or any unmatched string
	/// gives Unknown instead of throwing, so ParseSourceKind(ToSourceText(Unknown)) gives Unknown
	/// again.
	/// </summary>
	internal static BuiltinKind ParseSourceKind(string a)
	{
		if(a == StringPool.Lookup(-187843298)) return BuiltinKind.Sheet;
		if(a == StringPool.Lookup(-187993942)) return BuiltinKind.Consolidation;
		if(a == StringPool.Lookup(-187993912)) return BuiltinKind.External;
		if(a == StringPool.Lookup(-187989931)) return BuiltinKind.Scenario;
		return BuiltinKind.Unknown;
	}
	/// <summary>
	/// Maps a ChartType3 to a fixed integer code between 4096 and 4117; each named value has its
	/// own code except Special and Date0, which share one.
	/// </summary>
	internal static int ToNativeCode(ChartType3 a)
	{
		switch(a)
		{
			// default shares the body of Special and Date0, so a member with no case of its own
			// maps to 4117 without any error.
			default: //catch all
			case ChartType3.Special:
			case ChartType3.Date0:
				return 4117;
			case ChartType3.Normal:
				return 4096;
			case ChartType3.Percent:
				return 4097;
			case ChartType3.Number2Dec:
				return 4098;
			case ChartType3.Float2Dec:
				return 4099;
			case ChartType3.NumberSep:
				return 4100;
			case ChartType3.FloatSep:
				return 4101;
			case ChartType3.Money:
				return 4102;
			case ChartType3.Money2Dec:
				return 4103;
			case ChartType3.Scientific:
				return 4104;
			case ChartType3.Text:
				return 4105;
			case ChartType3.Percent2Dec:
				return 4106;
			case ChartType3.D_DD_MMM_YY:
				return 4107;
			case ChartType3.D_DD_MMM:
				return 4108;
			case ChartType3.D_DD:
				return 4109;
			case ChartType3.D_MM_YY:
				return 4110;
			case ChartType3.D_M_D_YY:
				return 4111;
			case ChartType3.D_M_D:
				return 4112;
			case ChartType3.D_MM_YY_HH_MM:
				return 4113;
			case ChartType3.TimeHH_MM_SS:
				return 4114;
			case ChartType3.TimeHH_MM:
				return 4115;
		}
	}
	/// <summary>
	/// Reads codes written by ToNativeCode. 4116, 4117 and every unlisted integer give Special, so
	/// Date0 does not round-trip: ToNativeCode(Date0) is 4117, and FromNativeCode(4117) is Special.
	/// </summary>
	internal static ChartType3 FromNativeCode(int a)
	{
		switch(a)
		{
			default: //catch all
			case 4116:
			case 4117:
				return ChartType3.Special;
			case 4096:
				return ChartType3.Normal;
			case 4097:
				return ChartType3.Percent;
			case 4098:
				return ChartType3.Number2Dec;
			case 4099:
				return ChartType3.Float2Dec;
			case 4100:
				return ChartType3.NumberSep;
			case 4101:
				return ChartType3.FloatSep;
			case 4102:
				return ChartType3.Money;
			case 4103:
				return ChartType3.Money2Dec;
			case 4104:
				return ChartType3.Scientific;
			case 4105:
				return ChartType3.Text;
			case 4106:
				return ChartType3.Percent2Dec;
			case 4107:
				return ChartType3.D_DD_MMM_YY;
			case 4108:
				return ChartType3.D_DD_MMM;
			case 4109:
				return ChartType3.D_DD;
			case 4110:
				return ChartType3.D_MM_YY;
			case 4111:
				return ChartType3.D_M_D_YY;
			case 4112:
				return ChartType3.D_M_D;
			case 4113:
				return ChartType3.D_MM_YY_HH_MM;
			case 4114:
				return ChartType3.TimeHH_MM_SS;
			case 4115:
				return ChartType3.TimeHH_MM;
		}
	}
	/// <summary>
	/// Only Cells, Rows, Columns and CellsSource have a name; the listed others and any unlisted
	/// value fall to null through the shared default.
	/// </summary>
	internal static string ToPatternName(LayoutMode a)
	{
		switch(a)
		{
			case LayoutMode.Cells:
				return StringPool.Lookup(-187992065);
			case LayoutMode.Rows:
				return StringPool.Lookup(-187992116);
			case LayoutMode.Columns:
				return StringPool.Lookup(-187992087);
			case LayoutMode.CellsSource:
				return StringPool.Lookup(-187992110);
			default:
			case LayoutMode.Unknown:
			case LayoutMode.Functions:
			case LayoutMode.Symbols:
			case LayoutMode.Predefined:
			case LayoutMode.Reserved:
				return null;
		}
	}
	/// <summary>
	/// Accepts only the four names ToPatternName can write, using the same keys; any other string
	/// throws a FormulaException with InvalidData instead of returning a fallback.
	/// </summary>
	internal static LayoutMode ParsePatternName(string a)
	{
		if(a == StringPool.Lookup(-187992065)) return LayoutMode.Cells;
		if(a == StringPool.Lookup(-187992116)) return LayoutMode.Rows;
		if(a == StringPool.Lookup(-187992087)) return LayoutMode.Columns;
		if(a == StringPool.Lookup(-187992110)) return LayoutMode.CellsSource;
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188077562));
	}
	/// <summary>
	/// Splits on the enum's underlying value: values up to Inside are looked up in the first branch
	/// and larger values in the second. Each branch returns null for any value it does not name.
	/// </summary>
	internal static string ToOptionName(BranchFlag a)
	{
		if(a <= BranchFlag.Inside)
		{
			switch(a)
			{
				case BranchFlag.Bottom:
					return StringPool.Lookup(-187909238);
				case BranchFlag.Right:
					return StringPool.Lookup(-187909248);
				case BranchFlag.Top:
					return StringPool.Lookup(-187855197);
				case BranchFlag.Horizontal:
					return StringPool.Lookup(-187711328);
				case BranchFlag.Vertical:
					return StringPool.Lookup(-187711318);
			}
			// Left and Inside are tested after the switch; Inside is also the upper bound that
			// chose this branch.
			if(a == BranchFlag.Left) return StringPool.Lookup(-188077343);
			if(a == BranchFlag.Inside) return StringPool.Lookup(-187909198);
			return null;
		}
		else
		{
			switch(a)
			{
				case BranchFlag.DiagonalDown:
					return StringPool.Lookup(-188077333);
				case BranchFlag.DiagonalUp:
					return StringPool.Lookup(-187982241);
				case BranchFlag.InsideHorizontal:
					return StringPool.Lookup(-188077314);
			}
			if(a == BranchFlag.InsideVertical) return StringPool.Lookup(-187745620);
			if(a == BranchFlag.Outline) return StringPool.Lookup(-188077364);
			return null;
		}
	}
	/// <summary>
	/// Reads option names back to a BranchFlag. The length switch and the inner character switch
	/// only choose which key to compare against; the full equality test still decides, so a string
	/// that passes the character check but differs elsewhere falls through to the throw.
	/// </summary>
	internal static BranchFlag ParseOptionName(string a)
	{
		// A null name skips the switch and goes straight to the throw at the end.
		if(null != a)
			switch(a.Length)
			{
				case 3:
					switch(a[2])
					{
						case 'g':
							if(a == StringPool.Lookup(-188077343)) return BranchFlag.Left;
							break;
						case 'x':
							if(a == StringPool.Lookup(-187711328)) return BranchFlag.Horizontal;
							break;
						case 'r':
							if(a == StringPool.Lookup(-187745620)) return BranchFlag.InsideVertical;
							break;
						case 'n':
							if(a == StringPool.Lookup(-187711318)) return BranchFlag.Vertical;
							break;
						case 'm':
							if(a == StringPool.Lookup(-187909248)) return BranchFlag.Right;
							break;
					}
					break;
				case 5:
					switch(a[0])
					{
						case 'b':
							// Four different keys, here and in the length 4 and 7 branches, all
							// give Top. ToOptionName writes only the key in the length 7 branch,
							// so Top accepts more spellings than it produces.
							if(a == StringPool.Lookup(-187869779)) return BranchFlag.Top;
							break;
						case 'g':
							if(a == StringPool.Lookup(-187960597)) return BranchFlag.Top;
							break;
						case 'c':
							if(a == StringPool.Lookup(-187909238)) return BranchFlag.Bottom;
							break;
					}
					break;

				case 6:
					switch(a[0])
					{
						case 'c':
							if(a == StringPool.Lookup(-188077333)) return BranchFlag.DiagonalDown;
							break;
						case 's':
							if(a == StringPool.Lookup(-187982241)) return BranchFlag.DiagonalUp;
							break;
					}
					break;

				case 7:
					switch(a[0])
					{
						case 'd':
							if(a == StringPool.Lookup(-187855197)) return BranchFlag.Top;
							break;
						case 'p':
							if(a == StringPool.Lookup(-187909198)) return BranchFlag.Inside;
							break;
						case 's':
							if(a == StringPool.Lookup(-188077314)) return BranchFlag.InsideHorizontal;
							break;
					}
					break;
				case 4:
					switch(a[0])
					{
						case 'v':
							if(a == StringPool.Lookup(-188077364)) return BranchFlag.Outline;
							break;
						case 'd':
							if(a == StringPool.Lookup(-187752251)) return BranchFlag.Top;
							break;
					}
					break;
			}
		// Reached for null, for a length with no case, or when the chosen candidate did not match.
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188077359));
	}
	/// <summary>
	/// Maps a ColumnInfo to a name. FilterColumn and External share one key, so that string reads
	/// back as FilterColumn and External does not round-trip. Unknown uses the same key that
	/// ToOptionName writes for Right.
	/// </summary>
	internal static string ToValueKindName(ColumnInfo a)
	{
		switch(a)
		{
			case ColumnInfo.Explicit:
				return StringPool.Lookup(-187909204);
			case ColumnInfo.FilterColumn:
				return StringPool.Lookup(-187909238);
			case ColumnInfo.RightBelow:
				return StringPool.Lookup(-188077384);
			case ColumnInfo.LeftBelow:
				return StringPool.Lookup(-187711328);
			case ColumnInfo.RightAbove:
				return StringPool.Lookup(-187711318);
			case ColumnInfo.LeftAbove:
				return StringPool.Lookup(-187909198);
			case ColumnInfo.Top:
				return StringPool.Lookup(-187982241);
			case ColumnInfo.Left:
				return StringPool.Lookup(-188077432);
			case ColumnInfo.Right:
				return StringPool.Lookup(-187745620);
			case ColumnInfo.Bottom:
				return StringPool.Lookup(-187909567);
			case ColumnInfo.External:
				return StringPool.Lookup(-187909238);
			// default falls into the Unknown case, so an unlisted value is written with the
			// Unknown key and ParseValueKind reads it back as Unknown.
			default:
			case ColumnInfo.Unknown:
				return StringPool.Lookup(-187909248);
		}
	}
	/// <summary>
	/// Reads names written by ToValueKindName using the same keys, narrowed by length and, for
	/// lengths 3 and 7, by one character. Null or unmatched strings throw a FormulaException with
	/// InvalidData.
	/// </summary>
	internal static ColumnInfo ParseValueKind(string a)
	{
		if(null != a)
			switch(a.Length)
			{
				case 7:
					switch(a[0])
					{
						case 'a':
							if(a == StringPool.Lookup(-187909204)) return ColumnInfo.Explicit;
							break;
						case 'p':
							if(a == StringPool.Lookup(-187909198)) return ColumnInfo.LeftAbove;
							break;
						case 's':
							if(a == StringPool.Lookup(-188077432)) return ColumnInfo.Left;
							break;
					}
					break;
				case 3:
					switch(a[2])
					{
						case 'm':
							if(a == StringPool.Lookup(-187909248)) return ColumnInfo.Unknown;
							break;
						case 'n':
							if(a == StringPool.Lookup(-187711318)) return ColumnInfo.RightAbove;
							break;
						case 'r':
							if(a == StringPool.Lookup(-187745620)) return ColumnInfo.Right;
							break;
						case 'x':
							if(a == StringPool.Lookup(-187711328)) return ColumnInfo.LeftBelow;
							break;
					}
					break;
				case 5:
					// External is written with this same key, so both FilterColumn and External
					// read back as FilterColumn.
					if(a == StringPool.Lookup(-187909238)) return ColumnInfo.FilterColumn;
					break;
				case 9:
					if(a == StringPool.Lookup(-188077384)) return ColumnInfo.RightBelow;
					break;
				case 6:
					if(a == StringPool.Lookup(-187982241)) return ColumnInfo.Top;
					break;
				case 4:
					if(a == StringPool.Lookup(-187909567)) return ColumnInfo.Bottom;
					break;
			}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188077410));
	}
	/// <summary>
	/// Maps a Range state to a name; any value without a case falls through to the key used for
	/// Uninitialized.
	/// </summary>
	internal static string ToCategoryName(Range a)
	{
		switch(a)
		{
			case Range.UpToDate:
				return StringPool.Lookup(-188076730);
			case Range.StaleDimensions:
				return StringPool.Lookup(-187836420);
			case Range.Uninitialized:
				return StringPool.Lookup(-187848371);
			case Range.AccurateRowHeights:
				return StringPool.Lookup(-188076719);
			case Range.StaleSizeRow:
				return StringPool.Lookup(-187870743);
			case Range.StaleSizeCol:
				return StringPool.Lookup(-188076765);
			case Range.StaleSizeRowAndCol:
				return StringPool.Lookup(-188076740);
			case Range.StaleRowHeights:
				return StringPool.Lookup(-188076791);
			case Range.NoColWidths:
				return StringPool.Lookup(-188076572);
			case Range.StaleColWidths:
				return StringPool.Lookup(-188076555);
			case Range.StaleRowCount:
				return StringPool.Lookup(-188076596);
			case Range.StaleColCount:
				return StringPool.Lookup(-188076633);
			case Range.StaleMergeCells:
				return StringPool.Lookup(-188076611);
			case Range.StaleDirtyBounds:
				return StringPool.Lookup(-188076663);
			case Range.ViewportAdjusted:
				return StringPool.Lookup(-188076956);
		}
		// Because this is the Uninitialized key, ParseCategory reads any unlisted value back as
		// Uninitialized.
		return StringPool.Lookup(-187848371);
	}
	/// <summary>
	/// Reads names written by ToCategoryName. When two keys share a length, one character separates
	/// them: index 9 for length 12, index 0 for length 14 and index 15 for length 18. Every other
	/// length has a single candidate, and null or unmatched strings throw.
	/// </summary>
	internal static Range ParseCategory(string a)
	{
		if(null != a)
			switch(a.Length)
			{
				case 12:
					switch(a[9])
					{
						case 'C':
							if(a == StringPool.Lookup(-188076765)) return Range.StaleSizeCol;
							break;
						case 'R':
							if(a == StringPool.Lookup(-188076740)) return Range.StaleSizeRowAndCol;
							break;
					}
					break;
				case 14:
					switch(a[0])
					{
						case 'p':
							if(a == StringPool.Lookup(-188076791)) return Range.StaleRowHeights;
							break;
						case 'r':
							if(a == StringPool.Lookup(-188076663)) return Range.StaleDirtyBounds;
							break;
					}
					break;
				case 18:
					switch(a[15])
					{
						case 'C':
							if(a == StringPool.Lookup(-188076596)) return Range.StaleRowCount;
							break;
						case 'R':
							if(a == StringPool.Lookup(-188076555)) return Range.StaleColWidths;
							break;
					}
					break;
				case 10:
					if(a == StringPool.Lookup(-188076730)) return Range.UpToDate;
					break;
				case 5:
					if(a == StringPool.Lookup(-187836420)) return Range.StaleDimensions;
					break;
				case 6:
					if(a == StringPool.Lookup(-187848371)) return Range.Uninitialized;
					break;
				case 11:
					if(a == StringPool.Lookup(-188076719)) return Range.AccurateRowHeights;
					break;
				case 7:
					if(a == StringPool.Lookup(-187870743)) return Range.StaleSizeRow;
					break;
				case 8:
					if(a == StringPool.Lookup(-188076572)) return Range.NoColWidths;
					break;
				case 15:
					if(a == StringPool.Lookup(-188076633)) return Range.StaleColCount;
					break;
				case 13:
					if(a == StringPool.Lookup(-188076611)) return Range.StaleMergeCells;
					break;
				case 21:
					if(a == StringPool.Lookup(-188076956)) return Range.ViewportAdjusted;
					break;
			}
		throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188076936));
	}
	/// <summary>
	/// Fill, CenterAcross and General have no name and give null, as does any value without a case.
	/// </summary>
	internal static string ToAlignmentName(Alignment8 a)
	{
		switch(a)
		{
			case Alignment8.Fill:
			case Alignment8.CenterAcross:
			case Alignment8.General:
				return null;
			case Alignment8.Center:
				return StringPool.Lookup(-187872055);
			case Alignment8.Justify:
				return StringPool.Lookup(-188077010);
			case Alignment8.Distributed:
				return StringPool.Lookup(-187998609);
			case Alignment8.Right:
				return StringPool.Lookup(-187872036);
			case Alignment8.Top:
				return StringPool.Lookup(-187873905);
			case Alignment8.Bottom:
				return StringPool.Lookup(-188076996);
			case Alignment8.Left:
				return StringPool.Lookup(-187872060);
		}
		return null;
	}
	/// <summary>
	/// Lower-cases the input with the invariant culture before comparing, so matching ignores case.
	/// It compares against its own keys, not the ones ToAlignmentName writes. A null argument
	/// throws NullReferenceException from ToLowerInvariant, and an unmatched string gives General.
	/// </summary>
	internal static Alignment8 ParseAlignment2(string a)
	{
		string b = a.ToLowerInvariant();
		if(b == StringPool.Lookup(-187710533)) return Alignment8.Center;
		if(b == StringPool.Lookup(-187748207)) return Alignment8.Right;
		if(b == StringPool.Lookup(-187773972)) return Alignment8.Justify;
		if(b == StringPool.Lookup(-187867416)) return Alignment8.Distributed;
		if(b == StringPool.Lookup(-187748209)) return Alignment8.Top;
		if(b == StringPool.Lookup(-187747483)) return Alignment8.Bottom;
		if(b == StringPool.Lookup(-187748166)) return Alignment8.Left;
		return Alignment8.General;
	}
	/// <summary>
	/// Maps a preset name to its index. The result starts at 11, which is also what null, a length
	/// with no case, and any unmatched string return.
	/// </summary>
	internal static int GetPresetIndex(string a)
	{
		int code = 11;
		if(a!= null)
		switch(a.Length)
		{
			case 3:
				switch(a[0])
				{
					// Under the three-character cases, two different first-character branches each
					// lead to 0 and 2 (or 1 and 3), so indexes 0 to 3 each accept two keys.
					// GetPresetName writes the 'l'-branch key for 0 and 2 and the 'd'-branch key
					// for 1 and 3.
					case 'l':
						if(a == StringPool.Lookup(-187701076)) code = 0;
						else if(a == StringPool.Lookup(-187905860)) code = 2;
						break;
					case 'b':
						if(a == StringPool.Lookup(-187972108)) code = 0;
						else if(a == StringPool.Lookup(-187972098)) code = 2;
						break;
					case 't':
						if(a == StringPool.Lookup(-187972328)) code = 1;
						else if(a == StringPool.Lookup(-187972126)) code = 3;
						break;
					case 'd': 
						if(a == StringPool.Lookup(-187720669)) code = 1;
						else if(a == StringPool.Lookup(-187905914)) code = 3;
						break;
				}
				break;
			case 5:
				switch(a[0])
				{
					case 'h':
						if(a == StringPool.Lookup(-187905244)) code = 10;
						break;
					case 'p':
						if(a == StringPool.Lookup(-188077053)) code = 15;
						break;
				}
				break;
			case 7:
				// Seven-character names are told apart by their last character, one of '1' to '6',
				// which selects indexes 4 to 9.
				switch(a[6])
				{
					case '1':
						if(a == StringPool.Lookup(-187905912)) code = 4;
						break;
					case '2':
						if(a == StringPool.Lookup(-187905890)) code = 5;
						break;
					case '3':
						if(a == StringPool.Lookup(-187905172)) code = 6;
						break;
					case '4':
						if(a == StringPool.Lookup(-187905166)) code = 7;
						break;
					case '5':
						if(a == StringPool.Lookup(-187905216)) code = 8;
						break;
					case '6':
						if(a == StringPool.Lookup(-187905194)) code = 9;
						break;
				}
				break;
			case 8:
				// A match here leaves code at 11, the same result an unmatched string gets.
				if(a == StringPool.Lookup(-187905240)) code = 11;
				break;
		}
		return code;
	}
	/// <summary>
	/// Reverses GetPresetIndex for 0 to 11 and 15. Any other index, including 12 to 14 and
	/// negatives, gives the name for 0, which GetPresetIndex reads back as 0.
	/// </summary>
	internal static string GetPresetName(int a)
	{
		switch(a)
		{
			case 0:
				return StringPool.Lookup(-187701076);
			case 1:
				return StringPool.Lookup(-187720669);
			case 2:
				return StringPool.Lookup(-187905860);
			case 3:
				return StringPool.Lookup(-187905914);
			case 4:
				return StringPool.Lookup(-187905912);
			case 5:
				return StringPool.Lookup(-187905890);
			case 6:
				return StringPool.Lookup(-187905172);
			case 7:
				return StringPool.Lookup(-187905166);
			case 8:
				return StringPool.Lookup(-187905216);
			case 9:
				return StringPool.Lookup(-187905194);
			case 10:
				return StringPool.Lookup(-187905244);
			case 11:
				return StringPool.Lookup(-187905240);
			case 15:
				return StringPool.Lookup(-188077053);
			default:
				return StringPool.Lookup(-187701076);

		}
	}
	/// <summary>
	/// Returns true when the first or last character is a space, tab, line feed or carriage return;
	/// other Unicode whitespace is not checked. Null and empty give false. For " a" the first test
	/// fires, and for "a b" neither end qualifies, so the result is false. A one-character string
	/// is tested twice at the same index.
	/// </summary>
	internal static bool StartsOrEndsWithWhitespace(string a)
	{
		if(a == null) return false;
		if(a.Length == 0) return false;
		char c = a[0];
		if(c == ' ' ||  c == '\t' ||  c == '\n' ||  c == '\r') return true;
		c = a[a.Length -1];
		if(c == ' ' ||   c == '\t' ||   c == '\n' ||   c == '\r') return true; 
		return false;
	}
	/// <summary>
	/// Maps an Operation to a name. Values without a case fall through to the key used for
	/// ReadonlyInterpret, so that name alone does not identify a single operation.
	/// </summary>
	internal static string ToOperationName(Operation a)
	{
		switch(a)
		{
			case Operation.Noop:
				return StringPool.Lookup(-187982223);
			case Operation.DoubleClick:
				return StringPool.Lookup(-188077033);
			case Operation.BindArtifacts:
				return StringPool.Lookup(-187927426);
			case Operation.Cut:
				return StringPool.Lookup(-188076832);
			case Operation.Copy:
				return StringPool.Lookup(-187927474);
			case Operation.Paste:
				return StringPool.Lookup(-187927354);
			case Operation.CopyPaste:
				return StringPool.Lookup(-188076814);
			case Operation.Remove:
				return StringPool.Lookup(-188076859);
			case Operation.ClearText:
				return StringPool.Lookup(-188076852);
			case Operation.Insert:
				return StringPool.Lookup(-188076841);
			case Operation.InsertRows:
				return StringPool.Lookup(-188076834);
			case Operation.InsertColumns:
				return StringPool.Lookup(-188076895);
			case Operation.InsertCells:
				return StringPool.Lookup(-188076888);
			case Operation.Delete:
				return StringPool.Lookup(-188076877);
			case Operation.DeleteRows:
				return StringPool.Lookup(-188076870);
			case Operation.DeleteColumns:
				return StringPool.Lookup(-188076915);
			case Operation.DeleteCells:
				return StringPool.Lookup(-188076905);
			case Operation.OpenURL:
				return StringPool.Lookup(-188076903);
			case Operation.OpenFile:
				return StringPool.Lookup(-187927457);
			case Operation.Custom:
				return StringPool.Lookup(-188076189);
			case Operation.HazardMask:
				return StringPool.Lookup(-187927505);
			case Operation.RiskInterpret:
				return StringPool.Lookup(-187927388);
			case Operation.ReadonlyInterpret:
				return StringPool.Lookup(-187763071);
			case Operation.RiskSrc:
				return StringPool.Lookup(-188076163);
			case Operation.RiskCopy:
				return StringPool.Lookup(-188076220);
			case Operation.RiskPaste:
				return StringPool.Lookup(-188076209);
			case Operation.RiskCopyPaste:
				return StringPool.Lookup(-188076202);
			case Operation.RiskRemove:
				return StringPool.Lookup(-187927492);
			case Operation.RiskInsert:
				return StringPool.Lookup(-188076199);
			case Operation.RiskInsertRows:
				return StringPool.Lookup(-187927540);
			case Operation.RiskInsertColumns:
				return StringPool.Lookup(-187927337);
			case Operation.RiskInsertCells:
				return StringPool.Lookup(-187927523);
			case Operation.RiskDelete:
				return StringPool.Lookup(-187927327);
			case Operation.RiskDeleteRows:
				return StringPool.Lookup(-188076245);
			case Operation.RiskDeleteColums:
				return StringPool.Lookup(-187927306);
		}
		return StringPool.Lookup(-187763071);
	}
}
