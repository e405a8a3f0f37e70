/*
 * Resolves a font name to an Algorithm using fixed lookup tables that the static constructor fills
 * once, before the class is first used. GetFont passes the name to the private GetLib. GetLib
 * normalizes the name and maps it through Token2Lib to an identifier. It then picks how to build
 * the result: the identifier alone for entries in UnsupportList, the identifier plus a prebuilt
 * TextStyle4 from SpecLibMap, or the identifier plus Defaults.NullValue. The tables are private
 * and static, and only the constructor writes to them, so every instance shares them and each call
 * builds a new Algorithm.
 */
using System;
using System.Collections;

internal sealed class FontTable
{
	/// <summary>
	/// Maps a normalized font name to its ObjectIdentifier. GetLib normalizes the caller's name
	/// with Base64Codec.Normalize before the lookup, so keys must be stored in the form Normalize
	/// produces or they can never match. Several names share one identifier; for example, the first
	/// two names added both resolve to ResourceKeys.ResourceKey003.
	/// </summary>
	private static readonly IDictionary Token2Lib;

	/// <summary>
	/// Identifiers whose Algorithm GetLib builds from the identifier alone, with no parameter
	/// argument. This test comes before the SpecLibMap test, so an identifier listed here never
	/// receives SpecLibMap parameters.
	/// </summary>
	private static readonly ErrorList UnsupportList;

	/// <summary>
	/// Maps a normalized name, keyed the same way as Token2Lib, to the TextStyle4 parameters that
	/// GetLib attaches to the result. All nine of its keys resolve through Token2Lib to
	/// ResourceKeys.ResourceKey011, whose parameters GetLib later casts to TextStyle4 and prepares.
	/// </summary>
	private static readonly IDictionary SpecLibMap;

	private static readonly ErrorList UnsupportSpecLibList;

	/// <summary>
	/// Maps an identifier, not a name, to another identifier; its keys are values from Token2Lib.
	/// Several keys share one value; for example, ByteTokens.TokenA and ByteTokens.TokenB both map
	/// to ByteTokens.BaseToken.
	/// </summary>
	private static readonly IDictionary Obj2JsTypeMap;

	/// <summary>
	/// Runs once, before the first use of the class. It creates all five collections first, because
	/// every later statement fills one of them.
	/// </summary>
	static FontTable()
	{
		Token2Lib = StreamUtil.CreateMap();
		UnsupportList = new EnumerableWrapper();
		SpecLibMap = StreamUtil.CreateMap();
		UnsupportSpecLibList = new EnumerableWrapper();
		Obj2JsTypeMap = StreamUtil.CreateMap();

		// Assigning through the indexer adds an entry or replaces an existing one. If the same
		// normalized name were assigned twice, the later identifier would silently win.
		Token2Lib[StringPool.Lookup(-188287713)] = ResourceKeys.ResourceKey003;
		Token2Lib[StringPool.Lookup(-188287504)] = ResourceKeys.ResourceKey003;
		Token2Lib[StringPool.Lookup(-188287549)] = ResourceKeys.ResourceKey005;
		Token2Lib[StringPool.Lookup(-188287580)] = ResourceKeys.ResourceKey005;
		Token2Lib[StringPool.Lookup(-188287561)] = ResourceKeys.ResourceKey006;
		Token2Lib[StringPool.Lookup(-188287605)] = ResourceKeys.ResourceKey006;
		Token2Lib[StringPool.Lookup(-188287899)] = ResourceKeys.ResourceKey006;
		Token2Lib[StringPool.Lookup(-188287882)] = ResourceKeys.ResourceKey015;
		Token2Lib[StringPool.Lookup(-188287916)] = ResourceKeys.ResourceKey015;
		Token2Lib[StringPool.Lookup(-188287968)] = ResourceKeys.ResourceKey012;
		Token2Lib[StringPool.Lookup(-188287994)] = ResourceKeys.ResourceKey012;
		Token2Lib[StringPool.Lookup(-188287982)] = ResourceKeys.ResourceKey013;
		Token2Lib[StringPool.Lookup(-188287760)] = ResourceKeys.ResourceKey013;
		Token2Lib[StringPool.Lookup(-188287796)] = ResourceKeys.ResourceKey014;
		Token2Lib[StringPool.Lookup(-188287838)] = ResourceKeys.ResourceKey014;
		// These nine names, down to the entry for ResourceKey011 just before GroupLabel, all
		// resolve to ResourceKey011, and each has a matching SpecLibMap entry. GetLib casts the
		// parameters of a ResourceKey011 result to TextStyle4, so any new name added for
		// ResourceKey011 needs a SpecLibMap entry too.
		Token2Lib[StringPool.Lookup(-188287810)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188287855)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188287126)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188287153)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188287200)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188287227)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188287208)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188286977)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188287022)] = ResourceKeys.ResourceKey011;
		Token2Lib[StringPool.Lookup(-188287055)] = LabelTable.GroupLabel;
		Token2Lib[StringPool.Lookup(-188287088)] = LabelTable.GroupLabel;
		Token2Lib[StringPool.Lookup(-188287383)] = LabelTable.GroupTitleLabel;
		Token2Lib[StringPool.Lookup(-188287416)] = LabelTable.GroupTitleLabel;
		Token2Lib[StringPool.Lookup(-188287455)] = LabelTable.GroupFooterLabel;
		Token2Lib[StringPool.Lookup(-188287488)] = LabelTable.GroupFooterLabel;
		Token2Lib[StringPool.Lookup(-188287463)] = PropertyPathTable.ThirdPathRoot;
		Token2Lib[StringPool.Lookup(-188287253)] = PropertyPathTable.ThirdPathRoot;
		Token2Lib[StringPool.Lookup(-188287292)] = PropertyPathTable.ThirdPathRoot;
		Token2Lib[StringPool.Lookup(-188287274)] = AesAlgorithms.VariantDC;
		Token2Lib[StringPool.Lookup(-188287326)] = AesAlgorithms.VariantDD;
		Token2Lib[StringPool.Lookup(-188287298)] = AesAlgorithms.VariantDE;
		Token2Lib[StringPool.Lookup(-188287350)] = AesAlgorithms.VariantDF;
		Token2Lib[StringPool.Lookup(-188298906)] = AesAlgorithms.VariantDG;
		Token2Lib[StringPool.Lookup(-188298884)] = AesAlgorithms.VariantDH;
		Token2Lib[StringPool.Lookup(-188298934)] = AesAlgorithms.VariantDI;
		Token2Lib[StringPool.Lookup(-188298976)] = AesAlgorithms.VariantDJ;
		Token2Lib[StringPool.Lookup(-188298946)] = AesAlgorithms.VariantDK;
		Token2Lib[StringPool.Lookup(-188298986)] = AesAlgorithms.VariantDL;
		Token2Lib[StringPool.Lookup(-188298770)] = AesAlgorithms.VariantDM;
		Token2Lib[StringPool.Lookup(-188298810)] = AesAlgorithms.VariantDN;
		Token2Lib[StringPool.Lookup(-188298786)] = AesAlgorithms.VariantDO;
		Token2Lib[StringPool.Lookup(-188298828)] = AesAlgorithms.VariantDP;
		Token2Lib[StringPool.Lookup(-188298878)] = AesAlgorithms.VariantDQ;
		Token2Lib[StringPool.Lookup(-188298856)] = AesAlgorithms.VariantDR;
		// These give VariantDO through VariantDR a second name each, so two spellings reach the
		// same identifier.
		Token2Lib[StringPool.Lookup(-188299146)] = AesAlgorithms.VariantDO;
		Token2Lib[StringPool.Lookup(-188299178)] = AesAlgorithms.VariantDP;
		Token2Lib[StringPool.Lookup(-188299210)] = AesAlgorithms.VariantDQ;
		Token2Lib[StringPool.Lookup(-188299242)] = AesAlgorithms.VariantDR;
		Token2Lib[StringPool.Lookup(-188299018)] = PropertyPathTable.PathRootTwoOneSeven;
		Token2Lib[StringPool.Lookup(-188299070)] = PropertyPathTable.PathRootTwoOneSeven;
		Token2Lib[StringPool.Lookup(-188299042)] = PropertyPathTable.PathRootTwoTwoOne;
		Token2Lib[StringPool.Lookup(-188299084)] = PropertyPathTable.PathRootTwoTwoOne;
		Token2Lib[StringPool.Lookup(-188299134)] = PropertyPathTable.PathRootTwoTwoThree;
		Token2Lib[StringPool.Lookup(-188299112)] = PropertyPathTable.PathRootTwoTwoTwo;
		Token2Lib[StringPool.Lookup(-188298378)] = ByteTokens.TokenA;
		Token2Lib[StringPool.Lookup(-188298421)] = ByteTokens.TokenA;
		Token2Lib[StringPool.Lookup(-188298455)] = ByteTokens.TokenB;
		Token2Lib[StringPool.Lookup(-188298484)] = ByteTokens.TokenB;
		Token2Lib[StringPool.Lookup(-188298258)] = ByteTokens.TokenB;
		Token2Lib[StringPool.Lookup(-188298290)] = NodeKeys.BaseChildKeyG;
		Token2Lib[StringPool.Lookup(-188298316)] = NodeKeys.BaseChildKeyH;
		Token2Lib[StringPool.Lookup(-188298350)] = NodeKeys.BaseChildKeyG;
		Token2Lib[StringPool.Lookup(-188298626)] = NodeKeys.BaseChildKeyH;
		Token2Lib[StringPool.Lookup(-188298662)] = NodeKeys.BaseChildKeyG;
		Token2Lib[StringPool.Lookup(-188298741)] = NodeKeys.BaseChildKeyH;
		Token2Lib[StringPool.Lookup(-188298504)] = NodeKeys.BaseChildKeyG;
		Token2Lib[StringPool.Lookup(-188298577)] = NodeKeys.BaseChildKeyH;
		Token2Lib[StringPool.Lookup(-188298606)] = FontScripts.ScriptA;
		Token2Lib[StringPool.Lookup(-188297868)] = FontScripts.ScriptB;
		Token2Lib[StringPool.Lookup(-188297912)] = FontScripts.ScriptC;
		Token2Lib[StringPool.Lookup(-188297940)] = FontScripts.ScriptD;
		Token2Lib[StringPool.Lookup(-188297984)] = FontScripts.ScriptE;
		Token2Lib[StringPool.Lookup(-188297756)] = FontScripts.ScriptF;
		Token2Lib[StringPool.Lookup(-188297787)] = KeyDefinitions.ChildKey16;
		Token2Lib[StringPool.Lookup(-188297763)] = KeyDefinitions.ChildKey17;
		Token2Lib[StringPool.Lookup(-188297801)] = KeyDefinitions.ChildKey18;
		Token2Lib[StringPool.Lookup(-188297847)] = KeyDefinitions.ChildKey19;
		Token2Lib[StringPool.Lookup(-188298141)] = KeyDefinitions.ChildKey20;
		Token2Lib[StringPool.Lookup(-188298171)] = FontMetrics.MetricG;
		Token2Lib[StringPool.Lookup(-188298152)] = FontMetrics.MetricF;
		Token2Lib[StringPool.Lookup(-188298179)] = FontSpacings.SpacingP;
		Token2Lib[StringPool.Lookup(-188298231)] = FontSpacings.SpacingN;
		Token2Lib[StringPool.Lookup(-188298216)] = FontMetrics.MetricI;
		Token2Lib[StringPool.Lookup(-188297993)] = FontMetrics.MetricJ;
		Token2Lib[StringPool.Lookup(-188298046)] = FontMetrics.MetricK;
		Token2Lib[StringPool.Lookup(-188298021)] = FontMetrics.MetricL;
		Token2Lib[StringPool.Lookup(-188298064)] = FontMetrics.MetricN;
		Token2Lib[StringPool.Lookup(-188298103)] = FontMetrics.MetricO;
		Token2Lib[StringPool.Lookup(-188297370)] = FontMetrics.MetricP;
		Token2Lib[StringPool.Lookup(-188297351)] = FontMetrics.MetricQ;

		// Membership is tested by identifier, not by name, so listing an identifier here affects
		// every name in Token2Lib that resolves to it.
		UnsupportList.Add(PropertyPathTable.PathRootTwoOneSeven);
		UnsupportList.Add(PropertyPathTable.PathRootTwoTwoOne);
		UnsupportList.Add(PropertyPathTable.PathRootTwoTwoTwo);
		UnsupportList.Add(PropertyPathTable.PathRootTwoTwoThree);
		UnsupportList.Add(PropertyPathTable.PathRootTwoTwoFour);
		UnsupportList.Add(PropertyPathTable.ThirdPathRoot);
		UnsupportList.Add(AesAlgorithms.VariantDC);
		UnsupportList.Add(AesAlgorithms.VariantDD);
		UnsupportList.Add(AesAlgorithms.VariantDE);
		UnsupportList.Add(AesAlgorithms.VariantDF);
		UnsupportList.Add(AesAlgorithms.VariantDG);
		UnsupportList.Add(AesAlgorithms.VariantDH);
		UnsupportList.Add(AesAlgorithms.VariantDI);
		UnsupportList.Add(AesAlgorithms.VariantDJ);
		UnsupportList.Add(AesAlgorithms.VariantDK);
		UnsupportList.Add(AesAlgorithms.VariantDL);
		UnsupportList.Add(AesAlgorithms.VariantDM);
		UnsupportList.Add(AesAlgorithms.VariantDN);
		UnsupportList.Add(ByteTokens.TokenA);
		UnsupportList.Add(ByteTokens.TokenB);
		UnsupportList.Add(NodeKeys.BaseChildKeyG);
		UnsupportList.Add(NodeKeys.BaseChildKeyH);
		UnsupportList.Add(FontMetrics.MetricF);
		UnsupportList.Add(FontMetrics.MetricG);
		UnsupportList.Add(FontMetrics.MetricI);
		UnsupportList.Add(FontMetrics.MetricJ);
		UnsupportList.Add(FontMetrics.MetricK);
		UnsupportList.Add(FontMetrics.MetricL);
		UnsupportList.Add(FontMetrics.MetricN);
		UnsupportList.Add(FontMetrics.MetricO);
		UnsupportList.Add(FontMetrics.MetricP);
		UnsupportList.Add(FontMetrics.MetricQ);
		UnsupportList.Add(FontSpacings.SpacingP);
		UnsupportList.Add(FontSpacings.SpacingN);

		UnsupportSpecLibList.Add(ResourceKeys.ResourceKey006);
		UnsupportSpecLibList.Add(ResourceKeys.ResourceKey015);
		UnsupportSpecLibList.Add(ResourceKeys.ResourceKey012);
		UnsupportSpecLibList.Add(ResourceKeys.ResourceKey013);
		UnsupportSpecLibList.Add(ResourceKeys.ResourceKey014);
		UnsupportSpecLibList.Add(LabelTable.GroupTitleLabel);
		UnsupportSpecLibList.Add(LabelTable.GroupLabel);
		UnsupportSpecLibList.Add(LabelTable.GroupFooterLabel);
		UnsupportSpecLibList.Add(AesAlgorithms.VariantDO);
		UnsupportSpecLibList.Add(AesAlgorithms.VariantDP);
		UnsupportSpecLibList.Add(AesAlgorithms.VariantDQ);
		UnsupportSpecLibList.Add(AesAlgorithms.VariantDR);

		// Each SpecLibMap entry wraps an Algorithm that has Defaults.NullValue parameters in a
		// TextStyle4 of the given size. For example, this first entry pairs the StringTags.tagNine
		// algorithm with size 20. The key is a Token2Lib name, so GetLib finds the entry with the
		// same normalized key.
		var hash20 = new Algorithm(StringTags.tagNine, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188287810)] = GetLib(hash20, 20);
		var hash28 = new Algorithm(AesAlgorithms.VariantBO, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188287855)] = GetLib(hash28, 28);
		var hash32 = new Algorithm(AesAlgorithms.VariantBL, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188287126)] = GetLib(hash32, 32);
		var hash48 = new Algorithm(AesAlgorithms.VariantBM, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188287153)] = GetLib(hash48, 48);
		var hash64 = new Algorithm(AesAlgorithms.VariantBN, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188287200)] = GetLib(hash64, 64);
		// The alt entries reuse the sizes 28, 32, 48 and 64 with a second set of variants, so size
		// alone does not identify an entry.
		var altHash28 = new Algorithm(AesAlgorithms.VariantBR, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188287227)] = GetLib(altHash28, 28);
		var altHash32 = new Algorithm(AesAlgorithms.VariantBS, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188287208)] = GetLib(altHash32, 32);
		var altHash48 = new Algorithm(AesAlgorithms.VariantBT, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188286977)] = GetLib(altHash48, 48);
		var altHash64 = new Algorithm(AesAlgorithms.VariantBU, Defaults.NullValue);
		SpecLibMap[StringPool.Lookup(-188287022)] = GetLib(altHash64, 64);

		Obj2JsTypeMap[ResourceKeys.ResourceKey015] = AesAlgorithms.VariantBO;
		Obj2JsTypeMap[ResourceKeys.ResourceKey012] = AesAlgorithms.VariantBL;
		Obj2JsTypeMap[ResourceKeys.ResourceKey013] = AesAlgorithms.VariantBM;
		Obj2JsTypeMap[ResourceKeys.ResourceKey014] = AesAlgorithms.VariantBN;
		Obj2JsTypeMap[AesAlgorithms.VariantDC] = AesAlgorithms.VariantBO;
		Obj2JsTypeMap[AesAlgorithms.VariantDC] = AesAlgorithms.VariantBL;
		Obj2JsTypeMap[AesAlgorithms.VariantDC] = AesAlgorithms.VariantBM;
		Obj2JsTypeMap[AesAlgorithms.VariantDC] = AesAlgorithms.VariantBN;
		Obj2JsTypeMap[AesAlgorithms.VariantDG] = AesAlgorithms.VariantBR;
		Obj2JsTypeMap[AesAlgorithms.VariantDH] = AesAlgorithms.VariantBS;
		Obj2JsTypeMap[AesAlgorithms.VariantDI] = AesAlgorithms.VariantBT;
		Obj2JsTypeMap[AesAlgorithms.VariantDJ] = AesAlgorithms.VariantBU;
		Obj2JsTypeMap[AesAlgorithms.VariantDK] = AesAlgorithms.VariantBR;
		Obj2JsTypeMap[AesAlgorithms.VariantDL] = AesAlgorithms.VariantBS;
		Obj2JsTypeMap[AesAlgorithms.VariantDM] = AesAlgorithms.VariantBT;
		Obj2JsTypeMap[AesAlgorithms.VariantDN] = AesAlgorithms.VariantBU;
		Obj2JsTypeMap[AesAlgorithms.VariantDO] = AesAlgorithms.VariantBR;
		Obj2JsTypeMap[AesAlgorithms.VariantDP] = AesAlgorithms.VariantBS;
		Obj2JsTypeMap[AesAlgorithms.VariantDQ] = AesAlgorithms.VariantBT;
		Obj2JsTypeMap[AesAlgorithms.VariantDR] = AesAlgorithms.VariantBU;
		Obj2JsTypeMap[ResourceKeys.ResourceKey003] = ResourceKeys.ResourceKey030;
		Obj2JsTypeMap[ResourceKeys.ResourceKey004] = ResourceKeys.ResourceKey031;
		Obj2JsTypeMap[ResourceKeys.ResourceKey005] = ResourceKeys.ResourceKey032;
		Obj2JsTypeMap[ResourceKeys.ResourceKey006] = StringTags.tagNine;
		Obj2JsTypeMap[LabelTable.GroupTitleLabel] = LabelTable.HeaderLabel;
		Obj2JsTypeMap[LabelTable.GroupLabel] = LabelTable.TitleLabel;
		Obj2JsTypeMap[LabelTable.GroupFooterLabel] = LabelTable.FooterLabel;
		Obj2JsTypeMap[ByteTokens.TokenA] = ByteTokens.BaseToken;
		Obj2JsTypeMap[ByteTokens.TokenB] = ByteTokens.BaseToken;
		Obj2JsTypeMap[NodeKeys.BaseChildKeyG] = NodeKeys.BaseChildKeyA;
		Obj2JsTypeMap[NodeKeys.BaseChildKeyH] = NodeKeys.BaseChildKeyB;
		Obj2JsTypeMap[FontSpacings.SpacingP] = AesAlgorithms.VariantBL;
		Obj2JsTypeMap[FontSpacings.SpacingN] = FontSpacings.SpacingL;
	}

	/// <summary>
	/// Turns a caller's name into an Algorithm in three steps. First it normalizes the name and
	/// looks up the identifier. Then it chooses the constructor by table membership. Finally, for
	/// ResourceKey011, it prepares the TextStyle4 parameters. Example: the name keyed in
	/// SpecLibMap's first entry resolves to ResourceKey011, which is not in UnsupportList, so it
	/// gets that entry's size-20 TextStyle4 as parameters.
	/// </summary>
	private static Algorithm GetLib(String name)
	{
		var key = Base64Codec.Normalize(name);
		var identifier = (ObjectIdentifier)Token2Lib[key];
		if (identifier == null)
		{
			// An unknown name is rejected here rather than carried on as a null identifier. The
			// message shows the normalized key, which may differ from the text the caller passed.
			throw new ArgumentException(StringPool.Lookup(-188297392) + key);
		}
		Algorithm result;
		// The checks run in this order, so UnsupportList wins over SpecLibMap, and the
		// Defaults.NullValue case covers every other identifier.
		if (UnsupportList.Contains(identifier))
		{
			result = new Algorithm(identifier);
		}
		else if (SpecLibMap.Contains(key))
		{
			result = new Algorithm(identifier, (SerializableBase)SpecLibMap[key]);
		}
		else
		{
			result = new Algorithm(identifier, Defaults.NullValue);
		}

		if (UnsupportSpecLibList.Contains(identifier))
		{
			new Algorithm(ResourceKeys.ResourceKey002, Defaults.NullValue);
		}

		// Only ResourceKey011 results reach Prepare. Their parameters come from SpecLibMap,
		// because every name for ResourceKey011 has an entry there and ResourceKey011 is not in
		// UnsupportList.
		if (result.GetIdentifier().Equals(ResourceKeys.ResourceKey011))
		{
			((TextStyle4)result.GetParameters()).Prepare();
		}
		else
		{
			new Algorithm((ObjectIdentifier)Obj2JsTypeMap[identifier], Defaults.NullValue);
		}
		return result;
	}

	/// <summary>
	/// Builds the parameter object for a SpecLibMap entry. The given algorithm is used both
	/// directly and wrapped in a ResourceKey009 Algorithm; size goes into the first Header, and the
	/// second Header is fixed at 1. For hash32 this gives TextStyle4(hash32,
	/// Algorithm(ResourceKey009, hash32), Header(32), Header(1)). It reads none of the tables, so
	/// the static constructor can call it while they are still being filled.
	/// </summary>
	private static TextStyle4 GetLib(Algorithm algorithm, int size)
	{
		var generator = new Algorithm(ResourceKeys.ResourceKey009, algorithm);
		return new TextStyle4(algorithm, generator, new Header(size), new Header(1));
	}

	/// <summary>
	/// The only public entry point. It builds a fresh Algorithm per call from the shared static
	/// tables, and the ArgumentException for an unknown name reaches the caller.
	/// </summary>
	public Algorithm GetFont(String name)
	{
		var result = GetLib(name);
		return result;
	}
}
