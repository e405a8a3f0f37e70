/*
 * Converts between text names and enum values through one SymbolTable per kind, all filled once by
 * the static constructor from paired name and id arrays. Each Parse method looks the name up and
 * falls back to a default id chosen for that kind. Each Format method returns the value's name, or
 * an empty string. The Has methods tell whether a name is in the table at all. Helpers also split
 * and join space-separated lists of flags, integers and kinds, and turn identifier text into a
 * TokenId or GuidKey. Some kinds have only a parser.
 */
using System;
using System.Text;

internal static class EnumTables
{
	private static readonly SymbolTable ModeKinds;

	private static readonly SymbolTable StyleKinds;

	private static readonly SymbolTable LevelKinds;

	private static readonly SymbolTable ColorKinds;

	private static readonly SymbolTable CodeKinds;

	private static readonly SymbolTable ChannelKinds;

	private static readonly SymbolTable ShapeKinds;

	private static readonly SymbolTable AlignKinds;

	private static readonly SymbolTable FormatKinds;

	private static readonly SymbolTable OrderKinds;

	private static readonly SymbolTable TypeKinds;

	private static readonly SymbolTable UnitKinds;

	private static readonly SymbolTable ZoneKinds;

	private static readonly SymbolTable PhaseKinds;

	private static readonly SymbolTable SourceKinds;

	private static readonly SymbolTable SlotKinds;

	private static readonly SymbolTable WeightKinds;

	private static readonly SymbolTable RoundKinds;

	private static readonly SymbolTable PriorityKinds;

	private static readonly SymbolTable GroupKinds;

	private static readonly SymbolTable SideKinds;

	private static readonly SymbolTable TierKinds;

	private static readonly SymbolTable LayoutKinds;

	private static readonly SymbolTable ScaleKinds;

	private static readonly SymbolTable StanceKinds;

	private static readonly SymbolTable FlagKinds;

	private static readonly SymbolTable PlanKinds;

	private static readonly SymbolTable TrackKinds;

	private static readonly SymbolTable CaseKinds;

	private static readonly SymbolTable LaneKinds;

	private static readonly SymbolTable SpanKinds;

	private static readonly SymbolTable RegionKinds;

	private static readonly SymbolTable CueKinds;

	private static readonly SymbolTable HueKinds;

	private static readonly SymbolTable StepKinds;

	private static readonly SymbolTable BandKinds;

	/// <summary>
	/// Splits on single spaces only, so doubled spaces yield empty tokens and an empty string
	/// yields one empty token; each token goes to BoolParser.aava. A null string throws.
	/// </summary>
	internal static bool[] ParseBoolArray(string str)
	{
		string[] array = str.Split(' ');
		bool[] array2 = new bool[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = BoolParser.aava(array[i]);
		}
		return array2;
	}

	/// <summary>
	/// Appends one of two table strings and a space per flag, then Trim removes the trailing space;
	/// an empty array gives an empty string.
	/// </summary>
	internal static string FormatBoolArray(bool[] flags)
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (bool flag in flags)
		{
			stringBuilder.Append(flag ? StringTable.cgza(1247031850) : StringTable.cgza(1247031870));
			stringBuilder.Append(' ');
		}
		return stringBuilder.ToString().Trim();
	}

	/// <summary>
	/// Same splitting rules as ParseBoolArray, with each token read by FormatHelper.ParseInt.
	/// </summary>
	internal static int[] ParseIntArray(string str)
	{
		string[] array = str.Split(' ');
		int[] array2 = new int[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = FormatHelper.ParseInt(array[i]);
		}
		return array2;
	}

	/// <summary>
	/// Example: {1, -2, 30} builds "1 -2 30 ", and Trim returns "1 -2 30", which splits back on
	/// single spaces as ParseIntArray expects.
	/// </summary>
	internal static string FormatIntArray(int[] anums)
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (int value in anums)
		{
			stringBuilder.Append(value);
			stringBuilder.Append(' ');
		}
		return stringBuilder.ToString().Trim();
	}

	/// <summary>
	/// Text rejected by StringHelper.dwlf gives null. Text that ParseIntOrMin reads as an integer
	/// becomes a TokenId. Any other text goes to the Guid constructor, which throws FormatException
	/// when the text is not in a GUID format.
	/// </summary>
	internal static RecordBase ParseIdentifier(string text)
	{
		if (!StringHelper.dwlf(text))
		{
			return null;
		}
		int num = FormatHelper.ParseIntOrMin(text);
		if (num == int.MinValue)
		{
			return new GuidKey(new Guid(text));
		}
		return new TokenId(num);
	}

	/// <summary>
	/// A TokenId uses its own ToString, and a GuidKey is upper-cased and placed between two table
	/// strings. Null or any other record type gives an empty string.
	/// </summary>
	internal static string FormatIdentifier(RecordBase record)
	{
		if (record is TokenId token)
		{
			return token.ToString();
		}
		if (record is GuidKey guidKey)
		{
			return StringTable.cgza(1247209827) + guidKey.ToString().ToUpper() + StringTable.cgza(1247157112);
		}
		return string.Empty;
	}

	/// <summary>
	/// The second argument of GetIdOrDefault is the id returned for a name not in the table; here
	/// it is 0, the id of the first name.
	/// </summary>
	internal static ModeKind2 ParseModeKind(string str)
	{
		return (ModeKind2)ModeKinds.GetIdOrDefault(str, 0);
	}

	/// <summary>
	/// A value with no entry in the table formats as an empty string instead of throwing.
	/// </summary>
	internal static string FormatModeKind(ModeKind2 value)
	{
		return ModeKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 2, which is the id paired with the first name in the table.
	/// </summary>
	internal static StyleKind ParseStyleKind(string str)
	{
		return (StyleKind)StyleKinds.GetIdOrDefault(str, 2);
	}

	internal static string FormatStyleKind(StyleKind value)
	{
		return StyleKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static LevelKind3 ParseLevelKind(string str)
	{
		return (LevelKind3)LevelKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatLevelKind(LevelKind3 value)
	{
		return LevelKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static ColorKind2 ParseColorKind(string str)
	{
		return (ColorKind2)ColorKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatColorKind(ColorKind2 value)
	{
		return ColorKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 7, the id paired with the eighth name.
	/// </summary>
	internal static CodeKind ParseCodeKind(string str)
	{
		return (CodeKind)CodeKinds.GetIdOrDefault(str, 7);
	}

	internal static string FormatCodeKind(CodeKind value)
	{
		return CodeKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Each token goes through ParseCodeKind, so an unknown token becomes the default 7 rather than
	/// failing the whole list.
	/// </summary>
	internal static CodeKind[] ParseCodeKinds(string str)
	{
		string[] array = str.Split(' ');
		CodeKind[] array2 = new CodeKind[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = ParseCodeKind(array[i]);
		}
		return array2;
	}

	/// <summary>
	/// A value with no name adds only a space, which leaves a double space inside the result; Trim
	/// clears spaces only at the ends.
	/// </summary>
	internal static string FormatCodeKinds(CodeKind[] modes)
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (CodeKind code in modes)
		{
			stringBuilder.Append(FormatCodeKind(code));
			stringBuilder.Append(' ');
		}
		return stringBuilder.ToString().Trim();
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static ChannelKind ParseChannelKind(string str)
	{
		return (ChannelKind)ChannelKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatChannelKind(ChannelKind value)
	{
		return ChannelKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Same token rules as ParseCodeKinds, with unknown tokens becoming 0.
	/// </summary>
	internal static ChannelKind[] ParseChannelKinds(string str)
	{
		string[] array = str.Split(' ');
		ChannelKind[] array2 = new ChannelKind[array.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array2[i] = ParseChannelKind(array[i]);
		}
		return array2;
	}

	internal static string FormatChannelKinds(ChannelKind[] modes)
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (ChannelKind channel in modes)
		{
			stringBuilder.Append(FormatChannelKind(channel));
			stringBuilder.Append(' ');
		}
		return stringBuilder.ToString().Trim();
	}

	/// <summary>
	/// Unknown names give 0, which the table pairs with the last of its four names.
	/// </summary>
	internal static ShapeKind2 ParseShapeKind(string str)
	{
		return (ShapeKind2)ShapeKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatShapeKind(ShapeKind2 value)
	{
		return ShapeKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 2, the third name's id.
	/// </summary>
	internal static AlignKind ParseAlignKind(string str)
	{
		return (AlignKind)AlignKinds.GetIdOrDefault(str, 2);
	}

	internal static string FormatAlignKind(AlignKind value)
	{
		return AlignKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static FormatKind2 ParseFormatKind(string str)
	{
		return (FormatKind2)FormatKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatFormatKind(FormatKind2 value)
	{
		return FormatKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unlike ParseFormatKind, this reports a miss instead of substituting the default, so callers
	/// can tell an unknown name from one that maps to id 0.
	/// </summary>
	internal static bool HasFormatKindName(string str)
	{
		return SymbolTable.IsMissing(FormatKinds.FindId(str)) == false;
	}

	/// <summary>
	/// Unknown names give 3, which the table pairs with its fifth name.
	/// </summary>
	internal static OrderKind ParseOrderKind(string str)
	{
		return (OrderKind)OrderKinds.GetIdOrDefault(str, 3);
	}

	internal static string FormatOrderKind(OrderKind value)
	{
		return OrderKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// True only for names in the table, even though ParseOrderKind maps any other name to 3.
	/// </summary>
	internal static bool HasOrderKindName(string str)
	{
		return SymbolTable.IsMissing(OrderKinds.FindId(str)) == false;
	}

	/// <summary>
	/// Unknown names give 1, which the table pairs with its third name.
	/// </summary>
	internal static ChannelState ParseTypeKind(string str)
	{
		return (ChannelState)TypeKinds.GetIdOrDefault(str, 1);
	}

	internal static string FormatTypeKind(ChannelState value)
	{
		return TypeKinds.GetNameOrDefault((int)value, string.Empty);
	}

	internal static bool HasTypeKindName(string str)
	{
		return SymbolTable.IsMissing(TypeKinds.FindId(str)) == false;
	}

	/// <summary>
	/// Unknown names give 0, which the table pairs with its third name.
	/// </summary>
	internal static ModeKind3 ParseUnitKind(string str)
	{
		return (ModeKind3)UnitKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatUnitKind(ModeKind3 value)
	{
		return UnitKinds.GetNameOrDefault((int)value, string.Empty);
	}

	internal static bool HasUnitKindName(string str)
	{
		return SymbolTable.IsMissing(UnitKinds.FindId(str)) == false;
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static ZoneKind ParseZoneKind(string str)
	{
		return (ZoneKind)ZoneKinds.GetIdOrDefault(str, 1);
	}

	internal static string FormatZoneKind(ZoneKind value)
	{
		return ZoneKinds.GetNameOrDefault((int)value, string.Empty);
	}

	internal static bool HasZoneKindName(string str)
	{
		return SymbolTable.IsMissing(ZoneKinds.FindId(str)) == false;
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static OperandKind2 ParsePhaseKind(string str)
	{
		return (OperandKind2)PhaseKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatPhaseKind(OperandKind2 value)
	{
		return PhaseKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 0, which the table pairs with its eighth name.
	/// </summary>
	internal static EvalContext2 ParseSourceKind(string str)
	{
		return (EvalContext2)SourceKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatSourceKind(EvalContext2 value)
	{
		return SourceKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static CompareOp ParseSlotKind(string str)
	{
		return (CompareOp)SlotKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatSlotKind(CompareOp value)
	{
		return SlotKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 2, the third name's id.
	/// </summary>
	internal static WeightKind3 ParseWeightKind(string str)
	{
		return (WeightKind3)WeightKinds.GetIdOrDefault(str, 2);
	}

	internal static string FormatWeightKind(WeightKind3 value)
	{
		return WeightKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 1, which the table pairs with its first name.
	/// </summary>
	internal static RoundKind ParseRoundKind(string str)
	{
		return (RoundKind)RoundKinds.GetIdOrDefault(str, 1);
	}

	internal static string FormatRoundKind(RoundKind value)
	{
		return RoundKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static HorizontalAlignment2 ParsePriorityKind(string str)
	{
		return (HorizontalAlignment2)PriorityKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatPriorityKind(HorizontalAlignment2 value)
	{
		return PriorityKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static AlignmentContext ParseGroupKind(string str)
	{
		return (AlignmentContext)GroupKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatGroupKind(AlignmentContext value)
	{
		return GroupKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static SideKind ParseSideKind(string str)
	{
		return (SideKind)SideKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatSideKind(SideKind value)
	{
		return SideKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 2, the third name's id.
	/// </summary>
	internal static HorizontalAlignment3 ParseTierKind(string str)
	{
		return (HorizontalAlignment3)TierKinds.GetIdOrDefault(str, 2);
	}

	internal static string FormatTierKind(HorizontalAlignment3 value)
	{
		return TierKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 2, the third name's id.
	/// </summary>
	public static LayoutKind4 ParseLayoutKind(string str)
	{
		return (LayoutKind4)LayoutKinds.GetIdOrDefault(str, 2);
	}

	internal static string FormatLayoutKind(LayoutKind4 value)
	{
		return LayoutKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static ScaleKind2 ParseScaleKind(string str)
	{
		return (ScaleKind2)ScaleKinds.GetIdOrDefault(str, 1);
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static LayoutOptions5 ParseStanceKind(string str)
	{
		return (LayoutOptions5)StanceKinds.GetIdOrDefault(str, 1);
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static FlagKind2 ParseFlagKind(string str)
	{
		return (FlagKind2)FlagKinds.GetIdOrDefault(str, 1);
	}

	/// <summary>
	/// Unknown names give 2, which the table pairs with its second name.
	/// </summary>
	internal static PageOrientation ParsePlanKind(string str)
	{
		return (PageOrientation)PlanKinds.GetIdOrDefault(str, 2);
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static AlignmentCode2 ParseTrackKind(string str)
	{
		return (AlignmentCode2)TrackKinds.GetIdOrDefault(str, 1);
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static CaseKind ParseCaseKind(string str)
	{
		return (CaseKind)CaseKinds.GetIdOrDefault(str, 1);
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static LaneKind ParseLaneKind(string str)
	{
		return (LaneKind)LaneKinds.GetIdOrDefault(str, 1);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static OrientationCode ParseSpanKind(string str)
	{
		return (OrientationCode)SpanKinds.GetIdOrDefault(str, 0);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static FormatCode ParseRegionKind(string str)
	{
		return (FormatCode)RegionKinds.GetIdOrDefault(str, 0);
	}

	internal static string FormatRegionKind(FormatCode value)
	{
		return RegionKinds.GetNameOrDefault((int)value, string.Empty);
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static CueKind ParseCueKind(string str)
	{
		return (CueKind)CueKinds.GetIdOrDefault(str, 1);
	}

	/// <summary>
	/// Unknown names give 0, the first name's id.
	/// </summary>
	internal static HueKind ParseHueKind(string str)
	{
		return (HueKind)HueKinds.GetIdOrDefault(str, 0);
	}

	/// <summary>
	/// Unknown names give 1, the second name's id.
	/// </summary>
	internal static StepKind ParseStepKind(string str)
	{
		return (StepKind)StepKinds.GetIdOrDefault(str, 1);
	}

	/// <summary>
	/// Unknown names give 3, the fourth name's id.
	/// </summary>
	internal static BandKind ParseBandKind(string str)
	{
		return (BandKind)BandKinds.GetIdOrDefault(str, 3);
	}

	/// <summary>
	/// Each cyzq call pairs names and ids by position, so names[i] maps to ids[i]. Several tables
	/// list ids out of order, and one string key can map to different ids in different tables, as
	/// in StyleKinds and ChannelKinds. When adding a name, append its id at the same index.
	/// </summary>
	static EnumTables()
	{
		ModeKinds = MapFactory.cyzq(new string[4] { StringTable.cgza(1247158895), StringTable.cgza(1247158875), StringTable.cgza(1247158870), StringTable.cgza(1247158854) }, new int[4] { 0, 1, 2, 3 });
		// The ids run 2, 0, 1, 4, 3, 5, so the first name is id 2, the same id ParseStyleKind uses
		// as its default.
		StyleKinds = MapFactory.cyzq(new string[6] { StringTable.cgza(1247158828), StringTable.cgza(1247158809), StringTable.cgza(1247034153), StringTable.cgza(1247158806), StringTable.cgza(1247158787), StringTable.cgza(1247158780) }, new int[6] { 2, 0, 1, 4, 3, 5 });
		LevelKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247037710), StringTable.cgza(1247024145) }, new int[2] { 0, 1 });
		ColorKinds = MapFactory.cyzq(new string[10]
		{
			StringTable.cgza(1247158765), StringTable.cgza(1247161228), StringTable.cgza(1247158749), StringTable.cgza(1247158729), StringTable.cgza(1247158713),
			StringTable.cgza(1247158698), StringTable.cgza(1247158688), StringTable.cgza(1247158685), StringTable.cgza(1247158665), StringTable.cgza(1247158656)
		}, new int[10] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
		CodeKinds = MapFactory.cyzq(new string[13]
		{
			StringTable.cgza(1247158655), StringTable.cgza(1247158635), StringTable.cgza(1247158617), StringTable.cgza(1247158608), StringTable.cgza(1247158606),
			StringTable.cgza(1247158590), StringTable.cgza(1247158569), StringTable.cgza(1247103498), StringTable.cgza(1247158553), StringTable.cgza(1247158551),
			StringTable.cgza(1247158530), StringTable.cgza(1247158514), StringTable.cgza(1247158511)
		}, new int[13]
		{
			0, 1, 2, 3, 4, 5, 6, 7, 8, 9,
			10, 11, 12
		});
		ChannelKinds = MapFactory.cyzq(new string[10]
		{
			StringTable.cgza(1247103659), StringTable.cgza(1247158809), StringTable.cgza(1247034153), StringTable.cgza(1247158828), StringTable.cgza(1247158500),
			StringTable.cgza(1247158486), StringTable.cgza(1247158464), StringTable.cgza(1247158787), StringTable.cgza(1247158806), StringTable.cgza(1247158780)
		}, new int[10] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 });
		// The ids run 1, 2, 3, 0, so the last name holds id 0, the default of ParseShapeKind.
		ShapeKinds = MapFactory.cyzq(new string[4] { StringTable.cgza(1247158461), StringTable.cgza(1247158443), StringTable.cgza(1247158433), StringTable.cgza(1247103498) }, new int[4] { 1, 2, 3, 0 });
		AlignKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247158617), StringTable.cgza(1247158608), StringTable.cgza(1247158511) }, new int[3] { 0, 1, 2 });
		FormatKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247158464), StringTable.cgza(1247158431) }, new int[2] { 0, 1 });
		// The ids run 2, 4, 0, 1, 3, so the fifth name is id 3, the default of ParseOrderKind.
		OrderKinds = MapFactory.cyzq(new string[5] { StringTable.cgza(1247158421), StringTable.cgza(1247158402), StringTable.cgza(1247024209), StringTable.cgza(1247024161), StringTable.cgza(1247158399) }, new int[5] { 2, 4, 0, 1, 3 });
		// The ids run 2, 0, 1, so the third name is id 1, the default of ParseTypeKind.
		TypeKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247158389), StringTable.cgza(1247103498), StringTable.cgza(1247024749) }, new int[3] { 2, 0, 1 });
		// The ids run in reverse, so the third name is id 0, the default of ParseUnitKind.
		UnitKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247158368), StringTable.cgza(1247158366), StringTable.cgza(1247103498) }, new int[3] { 2, 1, 0 });
		ZoneKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247158356), StringTable.cgza(1247103717) }, new int[2] { 0, 1 });
		PhaseKinds = MapFactory.cyzq(new string[8]
		{
			StringTable.cgza(1247158336), StringTable.cgza(1247158334), StringTable.cgza(1247158314), StringTable.cgza(1247158299),
			StringTable.cgza(1247158289), StringTable.cgza(1247158275), StringTable.cgza(1247160318), StringTable.cgza(1247186055)
		}, new int[8] { 0, 1, 2, 3, 4, 5, 6, 7 });
		// The eighth name holds id 0, and the names around it take ids 1 through 9 in order.
		SourceKinds = MapFactory.cyzq(new string[10]
		{
			StringTable.cgza(1247160297), StringTable.cgza(1247160283), StringTable.cgza(1247160277), StringTable.cgza(1247160260), StringTable.cgza(1247160240),
			StringTable.cgza(1247079222), StringTable.cgza(1247160227), StringTable.cgza(1247103498), StringTable.cgza(1247160210), StringTable.cgza(1247160195)
		}, new int[10] { 1, 2, 3, 4, 5, 6, 7, 0, 8, 9 });
		SlotKinds = MapFactory.cyzq(new string[6] { StringTable.cgza(1247158461), StringTable.cgza(1247160183), StringTable.cgza(1247158443), StringTable.cgza(1247134168), StringTable.cgza(1247158433), StringTable.cgza(1247160174) }, new int[6] { 0, 1, 2, 3, 4, 5 });
		WeightKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247158749), StringTable.cgza(1247210752), StringTable.cgza(1247103157) }, new int[3] { 0, 1, 2 });
		// The ids are reversed, so the first name is id 1, the default of ParseRoundKind.
		RoundKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247160164), StringTable.cgza(1247160147) }, new int[2] { 1, 0 });
		PriorityKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247158368), StringTable.cgza(1247024209), StringTable.cgza(1247024161) }, new int[3] { 0, 1, 2 });
		GroupKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247037710), StringTable.cgza(1247160137), StringTable.cgza(1247024145) }, new int[3] { 0, 1, 2 });
		SideKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247160135), StringTable.cgza(1247160126) }, new int[2] { 0, 1 });
		TierKinds = MapFactory.cyzq(new string[4] { StringTable.cgza(1247158368), StringTable.cgza(1247024209), StringTable.cgza(1247103498), StringTable.cgza(1247024161) }, new int[4] { 0, 1, 2, 3 });
		LayoutKinds = MapFactory.cyzq(new string[4] { StringTable.cgza(1247037710), StringTable.cgza(1247160137), StringTable.cgza(1247103498), StringTable.cgza(1247024145) }, new int[4] { 0, 1, 2, 3 });
		ScaleKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247160117), StringTable.cgza(1247160099), StringTable.cgza(1247160094) }, new int[3] { 0, 1, 2 });
		StanceKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247158368), StringTable.cgza(1247160370) }, new int[2] { 0, 1 });
		FlagKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247160074), StringTable.cgza(1247160069) }, new int[2] { 0, 1 });
		// The ids run 0, 2, 1, so the second name is id 2, the default of ParsePlanKind.
		PlanKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247103498), StringTable.cgza(1247160055), StringTable.cgza(1247160045) }, new int[3] { 0, 2, 1 });
		TrackKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247024209), StringTable.cgza(1247158368), StringTable.cgza(1247024161) }, new int[3] { 0, 1, 2 });
		CaseKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247158368), StringTable.cgza(1247103498) }, new int[2] { 0, 1 });
		LaneKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247037710), StringTable.cgza(1247160137), StringTable.cgza(1247024145) }, new int[3] { 0, 1, 2 });
		SpanKinds = MapFactory.cyzq(new string[2] { StringTable.cgza(1247186104), StringTable.cgza(1247160026) }, new int[2] { 0, 1 });
		// The ids follow the positions except in four runs: positions 2 to 5 hold 3, 5, 4, 2;
		// positions 8 to 12 hold 9 to 12 and then 8; positions 22 to 26 hold 24, 25, 26, 22, 23;
		// and positions 28 and 29 are swapped. Each id from 0 to 63 appears exactly once.
		RegionKinds = MapFactory.cyzq(new string[64]
		{
			StringTable.cgza(1247103498), StringTable.cgza(1247160023), StringTable.cgza(1247160000), StringTable.cgza(1247159986), StringTable.cgza(1247159971),
			StringTable.cgza(1247037710), StringTable.cgza(1247159966), StringTable.cgza(1247159946), StringTable.cgza(1247159943), StringTable.cgza(1247159932),
			StringTable.cgza(1247159918), StringTable.cgza(1247159899), StringTable.cgza(1247159893), StringTable.cgza(1247159878), StringTable.cgza(1247159859),
			StringTable.cgza(1247159853), StringTable.cgza(1247024233), StringTable.cgza(1247159832), StringTable.cgza(1247159829), StringTable.cgza(1247024209),
			StringTable.cgza(1247159810), StringTable.cgza(1247159806), StringTable.cgza(1247024161), StringTable.cgza(1247159787), StringTable.cgza(1247159783),
			StringTable.cgza(1247159772), StringTable.cgza(1247159747), StringTable.cgza(1247159735), StringTable.cgza(1247159719), StringTable.cgza(1247159699),
			StringTable.cgza(1247158665), StringTable.cgza(1247159692), StringTable.cgza(1247024145), StringTable.cgza(1247159676), StringTable.cgza(1247159656),
			StringTable.cgza(1247159653), StringTable.cgza(1247159633), StringTable.cgza(1247159629), StringTable.cgza(1247159609), StringTable.cgza(1247159605),
			StringTable.cgza(1247159585), StringTable.cgza(1247159581), StringTable.cgza(1247159561), StringTable.cgza(1247159557), StringTable.cgza(1247159537),
			StringTable.cgza(1247159533), StringTable.cgza(1247159513), StringTable.cgza(1247159509), StringTable.cgza(1247159489), StringTable.cgza(1247159485),
			StringTable.cgza(1247159465), StringTable.cgza(1247159461), StringTable.cgza(1247159441), StringTable.cgza(1247159437), StringTable.cgza(1247159417),
			StringTable.cgza(1247159413), StringTable.cgza(1247159393), StringTable.cgza(1247159389), StringTable.cgza(1247159369), StringTable.cgza(1247159365),
			StringTable.cgza(1247159345), StringTable.cgza(1247022073), StringTable.cgza(1247159341), StringTable.cgza(1247159322)
		}, new int[64]
		{
			0, 1, 3, 5, 4, 2, 6, 7, 9, 10,
			11, 12, 8, 13, 14, 15, 16, 17, 18, 19,
			20, 21, 24, 25, 26, 22, 23, 27, 29, 28,
			30, 31, 32, 33, 34, 35, 36, 37, 38, 39,
			40, 41, 42, 43, 44, 45, 46, 47, 48, 49,
			50, 51, 52, 53, 54, 55, 56, 57, 58, 59,
			60, 61, 62, 63
		});
		CueKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247160135), StringTable.cgza(1247160126), StringTable.cgza(1247159319) }, new int[3] { 0, 1, 2 });
		HueKinds = MapFactory.cyzq(new string[11]
		{
			StringTable.cgza(1247159308), StringTable.cgza(1247157241), StringTable.cgza(1247160469), StringTable.cgza(1247160460), StringTable.cgza(1247158368),
			StringTable.cgza(1247157238), StringTable.cgza(1247157219), StringTable.cgza(1247157208), StringTable.cgza(1247157195), StringTable.cgza(1247160487),
			StringTable.cgza(1247160478)
		}, new int[11]
		{
			0, 1, 2, 3, 4, 5, 6, 7, 8, 9,
			10
		});
		StepKinds = MapFactory.cyzq(new string[3] { StringTable.cgza(1247157184), StringTable.cgza(1247159308), StringTable.cgza(1247157182) }, new int[3] { 0, 1, 2 });
		BandKinds = MapFactory.cyzq(new string[4] { StringTable.cgza(1247157162), StringTable.cgza(1247157159), StringTable.cgza(1247157139), StringTable.cgza(1247157123) }, new int[4] { 0, 1, 2, 3 });
	}
}
