/*
 * Converts between unsigned 32-bit raster operation codes and RasterOperationCode enum members in
 * both directions, and sorts operations into two groups with a fixed list. A static constructor
 * fills two dictionaries with the same 256 pairs: one is keyed by code and one is keyed by enum
 * member. After that, the shown code only reads them. TryGetOperation decodes a code and reports a
 * miss through its return value instead of throwing. GetCode encodes a member and throws on a
 * miss. UsesPattern answers from a switch and never touches either dictionary, and the runtime
 * runs the constructor before the first member is used, so no call order is required.
 */
using System.Collections.Generic;

/// <summary>
/// The class is static and internal, so it has no per-instance state. Both lookup tables are shared
/// by every caller and built exactly once. The fields are private and only the static constructor
/// writes them, so every public member is a pure lookup: for a given argument it returns the same
/// result for the life of the type.
/// </summary>
internal static class RasterOperationTable
{
	/// <summary>
	/// Forward table from numeric code to enum member, read only by TryGetOperation. It must hold
	/// exactly the same pairs as codesByOperation with key and value swapped. If a code is added
	/// here but not there, decoding that code succeeds while GetCode then throws for the member it
	/// produced.
	/// </summary>
	private static Dictionary<uint, RasterOperationCode> operationsByCode;

	/// <summary>
	/// Reverse table from enum member to numeric code, read only by GetCode through its indexer.
	/// Dictionary.Add rejects duplicate keys, so listing the same member twice here, or the same
	/// code twice in operationsByCode, makes the static constructor throw rather than silently
	/// keeping one of the two values.
	/// </summary>
	private static Dictionary<RasterOperationCode, uint> codesByOperation;

	/// <summary>
	/// The runtime runs this once, before the first access to any member of the class. If any Add
	/// throws because of a duplicate key, the exception surfaces as a TypeInitializationException,
	/// and every later use of the class fails the same way. A typo in either list therefore
	/// disables all three public methods, not just one lookup.
	/// </summary>
	static RasterOperationTable()
	{
		// Both fields are assigned here and never replaced or modified afterwards in the shown
		// code. As a result, every later access is a read, and Dictionary supports several
		// concurrent readers as long as nothing writes to it at the same time.
		operationsByCode = new Dictionary<uint, RasterOperationCode>();
		// The reverse dictionary is created before either list is filled. It stays empty until the
		// second block of Add calls, so both objects exist before any Add can throw.
		codesByOperation = new Dictionary<RasterOperationCode, uint>();
		// The forward list adds 256 pairs. Its smallest code is 66 (BLACKNESS) and its largest is
		// 16711778 (WHITENESS), so any code above 16711778 is never found. Codes are also sparse
		// inside that range: for example, 67 and 66184 are absent and TryGetOperation returns
		// false for them.
		operationsByCode.Add(66u, RasterOperationCode.BLACKNESS);
		operationsByCode.Add(66185u, RasterOperationCode.DPSOON);
		operationsByCode.Add(134281u, RasterOperationCode.DPSONA);
		operationsByCode.Add(196778u, RasterOperationCode.PSON);
		operationsByCode.Add(265352u, RasterOperationCode.SDPONA);
		operationsByCode.Add(327849u, RasterOperationCode.DPON);
		operationsByCode.Add(395365u, RasterOperationCode.PDSXNON);
		operationsByCode.Add(459461u, RasterOperationCode.PDSAON);
		operationsByCode.Add(528136u, RasterOperationCode.SDPNAA);
		operationsByCode.Add(590405u, RasterOperationCode.PDSXON);
		operationsByCode.Add(656169u, RasterOperationCode.DPNA);
		operationsByCode.Add(723754u, RasterOperationCode.PSDNAON);
		operationsByCode.Add(787236u, RasterOperationCode.SPNA);
		operationsByCode.Add(854821u, RasterOperationCode.PDSNAON);
		operationsByCode.Add(919717u, RasterOperationCode.PDSONON);
		operationsByCode.Add(983041u, RasterOperationCode.PN);
		operationsByCode.Add(1051781u, RasterOperationCode.PDSONA);
		operationsByCode.Add(1114278u, RasterOperationCode.NOTSRCERASE);
		operationsByCode.Add(1181800u, RasterOperationCode.SDPXNON);
		operationsByCode.Add(1245896u, RasterOperationCode.SDPAON);
		operationsByCode.Add(1312873u, RasterOperationCode.DPSXNON);
		operationsByCode.Add(1376969u, RasterOperationCode.DPSAON);
		operationsByCode.Add(1465546u, RasterOperationCode.PSDPSANAXX);
		operationsByCode.Add(1514836u, RasterOperationCode.SSPXDSXAXN);
		operationsByCode.Add(1576281u, RasterOperationCode.SPXPDXA);
		operationsByCode.Add(1645768u, RasterOperationCode.SDPSANAXN);
		operationsByCode.Add(1705669u, RasterOperationCode.PDSPAOX);
		operationsByCode.Add(1771368u, RasterOperationCode.SDPSXAXN);
		operationsByCode.Add(1836746u, RasterOperationCode.PSDPAOX);
		operationsByCode.Add(1902438u, RasterOperationCode.DSPDXAXN);
		operationsByCode.Add(1966501u, RasterOperationCode.PDSOX);
		operationsByCode.Add(2032517u, RasterOperationCode.PDSOAN);
		operationsByCode.Add(2101001u, RasterOperationCode.DPSNAA);
		operationsByCode.Add(2163272u, RasterOperationCode.SDPXON);
		operationsByCode.Add(2229030u, RasterOperationCode.DSNA);
		operationsByCode.Add(2296612u, RasterOperationCode.SPDNAON);
		operationsByCode.Add(2362709u, RasterOperationCode.SPXDSXA);
		operationsByCode.Add(2432197u, RasterOperationCode.PDSPANAXN);
		operationsByCode.Add(2492104u, RasterOperationCode.SDPSAOX);
		operationsByCode.Add(2562152u, RasterOperationCode.SDPSXNOX);
		operationsByCode.Add(2622313u, RasterOperationCode.DPSXA);
		operationsByCode.Add(2692810u, RasterOperationCode.PSDPSAOXXN);
		operationsByCode.Add(2755785u, RasterOperationCode.DPSANA);
		operationsByCode.Add(2825560u, RasterOperationCode.SSPXPDXAXN);
		operationsByCode.Add(2885508u, RasterOperationCode.SPDSOAX);
		operationsByCode.Add(2950666u, RasterOperationCode.PSDNOX);
		operationsByCode.Add(3016266u, RasterOperationCode.PSDPXOX);
		operationsByCode.Add(3083818u, RasterOperationCode.PSDNOAN);
		operationsByCode.Add(3146538u, RasterOperationCode.PSNA);
		operationsByCode.Add(3214120u, RasterOperationCode.SDPNAON);
		operationsByCode.Add(3278472u, RasterOperationCode.SDPSOOX);
		// NOTSRCCOPY maps to 3342344 and is one of the sixteen members that UsesPattern's switch
		// lists, so UsesPattern(NOTSRCCOPY) returns false. Its neighbour SPDSAOX is not listed and
		// returns true.
		operationsByCode.Add(3342344u, RasterOperationCode.NOTSRCCOPY);
		operationsByCode.Add(3409604u, RasterOperationCode.SPDSAOX);
		operationsByCode.Add(3479652u, RasterOperationCode.SPDSXNOX);
		operationsByCode.Add(3539368u, RasterOperationCode.SDPOX);
		operationsByCode.Add(3605384u, RasterOperationCode.SDPOAN);
		operationsByCode.Add(3671946u, RasterOperationCode.PSDPOAX);
		operationsByCode.Add(3737092u, RasterOperationCode.SPDNOX);
		operationsByCode.Add(3802692u, RasterOperationCode.SPDSXOX);
		operationsByCode.Add(3870244u, RasterOperationCode.SPDNOAN);
		operationsByCode.Add(3932234u, RasterOperationCode.PSX);
		operationsByCode.Add(4004004u, RasterOperationCode.SPDSONOX);
		operationsByCode.Add(4070180u, RasterOperationCode.SPDSNAOX);
		operationsByCode.Add(4129002u, RasterOperationCode.PSAN);
		operationsByCode.Add(4198154u, RasterOperationCode.PSDNAA);
		operationsByCode.Add(4260425u, RasterOperationCode.DPSXON);
		operationsByCode.Add(4328797u, RasterOperationCode.SDXPDXA);
		operationsByCode.Add(4398276u, RasterOperationCode.SPDSANAXN);
		operationsByCode.Add(4457256u, RasterOperationCode.SRCERASE);
		operationsByCode.Add(4524841u, RasterOperationCode.DPSNAON);
		operationsByCode.Add(4589254u, RasterOperationCode.DSPDAOX);
		operationsByCode.Add(4654954u, RasterOperationCode.PSDPXAXN);
		operationsByCode.Add(4719464u, RasterOperationCode.SDPXA);
		operationsByCode.Add(4789957u, RasterOperationCode.PDSPDAOXXN);
		operationsByCode.Add(4851593u, RasterOperationCode.DPSDOAX);
		operationsByCode.Add(4916741u, RasterOperationCode.PDSNOX);
		operationsByCode.Add(4984008u, RasterOperationCode.SDPANA);
		operationsByCode.Add(5052756u, RasterOperationCode.SSPXDSXOXN);
		operationsByCode.Add(5113413u, RasterOperationCode.PDSPXOX);
		operationsByCode.Add(5180965u, RasterOperationCode.PDSNOAN);
		operationsByCode.Add(5243685u, RasterOperationCode.PDNA);
		operationsByCode.Add(5311270u, RasterOperationCode.DSPNAON);
		operationsByCode.Add(5375689u, RasterOperationCode.DPSDAOX);
		operationsByCode.Add(5441380u, RasterOperationCode.SPDSXAXN);
		operationsByCode.Add(5507241u, RasterOperationCode.DPSONON);
		operationsByCode.Add(5570569u, RasterOperationCode.DSTINVERT);
		operationsByCode.Add(5636521u, RasterOperationCode.DPSOX);
		operationsByCode.Add(5702537u, RasterOperationCode.DPSOAN);
		operationsByCode.Add(5769093u, RasterOperationCode.PDSPOAX);
		operationsByCode.Add(5834249u, RasterOperationCode.DPSNOX);
		// PATINVERT maps to 5898313. It is absent from UsesPattern's switch, so
		// UsesPattern(PATINVERT) falls through to the default and returns true. DSTINVERT, added
		// just before with 5570569, is listed and returns false.
		operationsByCode.Add(5898313u, RasterOperationCode.PATINVERT);
		operationsByCode.Add(5970089u, RasterOperationCode.DPSDONOX);
		operationsByCode.Add(6030921u, RasterOperationCode.DPSDXOX);
		operationsByCode.Add(6098473u, RasterOperationCode.DPSNOAN);
		operationsByCode.Add(6167337u, RasterOperationCode.DPSDNAOX);
		operationsByCode.Add(6226153u, RasterOperationCode.DPAN);
		operationsByCode.Add(6292325u, RasterOperationCode.PDSXA);
		operationsByCode.Add(6362822u, RasterOperationCode.DSPDSAOXXN);
		operationsByCode.Add(6424454u, RasterOperationCode.DSPDOAX);
		operationsByCode.Add(6489608u, RasterOperationCode.SDPNOX);
		operationsByCode.Add(6555528u, RasterOperationCode.SDPSOAX);
		operationsByCode.Add(6620678u, RasterOperationCode.DSPNOX);
		operationsByCode.Add(6684742u, RasterOperationCode.SRCINVERT);
		operationsByCode.Add(6756520u, RasterOperationCode.SDPSONOX);
		operationsByCode.Add(6838438u, RasterOperationCode.DSPDSONOXXN);
		operationsByCode.Add(6881605u, RasterOperationCode.PDSXXN);
		operationsByCode.Add(6947305u, RasterOperationCode.DPSAX);
		operationsByCode.Add(7018378u, RasterOperationCode.PSDPSOAXXN);
		operationsByCode.Add(7078376u, RasterOperationCode.SDPAX);
		operationsByCode.Add(7149445u, RasterOperationCode.PDSPDOAXXN);
		operationsByCode.Add(7216680u, RasterOperationCode.SDPSNOAX);
		operationsByCode.Add(7277669u, RasterOperationCode.PDSxnan);
		operationsByCode.Add(7343301u, RasterOperationCode.PDSANA);
		operationsByCode.Add(7413084u, RasterOperationCode.SSDXPDXAXN);
		operationsByCode.Add(7472712u, RasterOperationCode.SDPSXOX);
		operationsByCode.Add(7540264u, RasterOperationCode.SDPNOAN);
		operationsByCode.Add(7603782u, RasterOperationCode.DSPDXOX);
		operationsByCode.Add(7671334u, RasterOperationCode.DSPNOAN);
		operationsByCode.Add(7740200u, RasterOperationCode.SDPSNAOX);
		operationsByCode.Add(7799014u, RasterOperationCode.DSAN);
		operationsByCode.Add(7864805u, RasterOperationCode.PDSAX);
		operationsByCode.Add(7935878u, RasterOperationCode.DSPDSOAXXN);
		operationsByCode.Add(8003113u, RasterOperationCode.DPSDNOAX);
		operationsByCode.Add(8064104u, RasterOperationCode.SDPXNAN);
		operationsByCode.Add(8134180u, RasterOperationCode.SPDSNOAX);
		operationsByCode.Add(8195177u, RasterOperationCode.DPSXNAN);
		operationsByCode.Add(8259925u, RasterOperationCode.SPXDSXO);
		operationsByCode.Add(8324041u, RasterOperationCode.DPSAAN);
		operationsByCode.Add(8389609u, RasterOperationCode.DPSAA);
		operationsByCode.Add(8456565u, RasterOperationCode.SPXDSXON);
		operationsByCode.Add(8522825u, RasterOperationCode.DPSXNA);
		operationsByCode.Add(8592900u, RasterOperationCode.SPDSNOAXN);
		operationsByCode.Add(8653896u, RasterOperationCode.SDPXNA);
		operationsByCode.Add(8723973u, RasterOperationCode.PDSPNOAXN);
		operationsByCode.Add(8787878u, RasterOperationCode.DSPDSOAXX);
		operationsByCode.Add(8847813u, RasterOperationCode.PDSAXN);
		// SRCAND maps to 8913094 and appears in UsesPattern's switch. Decoding 8913094 yields
		// SRCAND, and UsesPattern on that result returns false.
		operationsByCode.Add(8913094u, RasterOperationCode.SRCAND);
		operationsByCode.Add(8985352u, RasterOperationCode.SDPSNAOXN);
		operationsByCode.Add(9047558u, RasterOperationCode.DSPNOA);
		operationsByCode.Add(9111142u, RasterOperationCode.DSPDXOXN);
		operationsByCode.Add(9178632u, RasterOperationCode.SDPNOA);
		operationsByCode.Add(9242216u, RasterOperationCode.SDPSXOXN);
		operationsByCode.Add(9313660u, RasterOperationCode.SSDXPDXAX);
		operationsByCode.Add(9374949u, RasterOperationCode.PDSANAN);
		operationsByCode.Add(9440325u, RasterOperationCode.PDSXNA);
		operationsByCode.Add(9510408u, RasterOperationCode.SDPSNOAXN);
		operationsByCode.Add(9574313u, RasterOperationCode.DPSDPOAXX);
		operationsByCode.Add(9634244u, RasterOperationCode.SPDAXN);
		operationsByCode.Add(9705386u, RasterOperationCode.PSDPSOAXX);
		operationsByCode.Add(9765321u, RasterOperationCode.DPSAXN);
		operationsByCode.Add(9830761u, RasterOperationCode.DPSXX);
		operationsByCode.Add(9918602u, RasterOperationCode.PSDPSONOXX);
		operationsByCode.Add(9967752u, RasterOperationCode.SDPSONOXN);
		operationsByCode.Add(10027110u, RasterOperationCode.DSXN);
		operationsByCode.Add(10094345u, RasterOperationCode.DPSNAX);
		operationsByCode.Add(10160040u, RasterOperationCode.SDPSOAXN);
		operationsByCode.Add(10225412u, RasterOperationCode.SPDNAX);
		operationsByCode.Add(10291110u, RasterOperationCode.DSPDOAXN);
		operationsByCode.Add(10360550u, RasterOperationCode.DSPDSAOXX);
		operationsByCode.Add(10421061u, RasterOperationCode.PDSXAN);
		operationsByCode.Add(10485961u, RasterOperationCode.DPA);
		operationsByCode.Add(10558213u, RasterOperationCode.PDSPNAOXN);
		operationsByCode.Add(10620425u, RasterOperationCode.DPSNOA);
		operationsByCode.Add(10684009u, RasterOperationCode.DPSDXOXN);
		operationsByCode.Add(10754181u, RasterOperationCode.PDSPONOXN);
		operationsByCode.Add(10813541u, RasterOperationCode.PDXN);
		operationsByCode.Add(10880774u, RasterOperationCode.DSPNAX);
		operationsByCode.Add(10946469u, RasterOperationCode.PDSPOAXN);
		operationsByCode.Add(11010985u, RasterOperationCode.DPSOA);
		operationsByCode.Add(11075977u, RasterOperationCode.DPSOXN);
		// The member named D maps to 11141161 in both tables. It is one of the sixteen operations
		// for which UsesPattern returns false.
		operationsByCode.Add(11141161u, RasterOperationCode.D);
		operationsByCode.Add(11208841u, RasterOperationCode.DPSONO);
		operationsByCode.Add(11274052u, RasterOperationCode.SPDSXAX);
		operationsByCode.Add(11339497u, RasterOperationCode.DPSDAOXN);
		operationsByCode.Add(11406086u, RasterOperationCode.DSPNAO);
		operationsByCode.Add(11469353u, RasterOperationCode.DPNO);
		operationsByCode.Add(11537925u, RasterOperationCode.PDSNOA);
		operationsByCode.Add(11601509u, RasterOperationCode.PDSPXOXN);
		operationsByCode.Add(11671924u, RasterOperationCode.SSPXDSXOX);
		operationsByCode.Add(11734248u, RasterOperationCode.SDPANAN);
		operationsByCode.Add(11798282u, RasterOperationCode.PSDNAX);
		operationsByCode.Add(11863977u, RasterOperationCode.DPSDOAXN);
		operationsByCode.Add(11933417u, RasterOperationCode.DPSDPAOXX);
		operationsByCode.Add(11993928u, RasterOperationCode.SDPXAN);
		operationsByCode.Add(12060490u, RasterOperationCode.PSDPXAX);
		operationsByCode.Add(12125926u, RasterOperationCode.DSPDAOXN);
		operationsByCode.Add(12192521u, RasterOperationCode.DPSNAO);
		operationsByCode.Add(12255782u, RasterOperationCode.MERGEPAINT);
		operationsByCode.Add(12328164u, RasterOperationCode.SPDSANAX);
		operationsByCode.Add(12389757u, RasterOperationCode.SDXPDXAN);
		operationsByCode.Add(12452457u, RasterOperationCode.DPSXO);
		operationsByCode.Add(12519625u, RasterOperationCode.DPSANO);
		operationsByCode.Add(12583114u, RasterOperationCode.MERGECOPY);
		operationsByCode.Add(12655364u, RasterOperationCode.SPDSNAOXN);
		operationsByCode.Add(12720260u, RasterOperationCode.SPDSONOXN);
		operationsByCode.Add(12779626u, RasterOperationCode.PSXN);
		operationsByCode.Add(12848644u, RasterOperationCode.SPDNOA);
		operationsByCode.Add(12912228u, RasterOperationCode.SPDSXOXN);
		operationsByCode.Add(12977928u, RasterOperationCode.SDPNAX);
		operationsByCode.Add(13043626u, RasterOperationCode.PSDPOAXN);
		operationsByCode.Add(13108136u, RasterOperationCode.SDPOA);
		operationsByCode.Add(13173124u, RasterOperationCode.SPDOXN);
		operationsByCode.Add(13240137u, RasterOperationCode.DPSDXAX);
		operationsByCode.Add(13305572u, RasterOperationCode.SPDSAOXN);
		// Worked round trip: TryGetOperation with code 13369376 sets the ref argument to SRCCOPY
		// and returns true. GetCode(SRCCOPY) then returns 13369376 from the matching entry in the
		// reverse list.
		operationsByCode.Add(13369376u, RasterOperationCode.SRCCOPY);
		operationsByCode.Add(13437064u, RasterOperationCode.SDPONO);
		operationsByCode.Add(13503240u, RasterOperationCode.SDPNAO);
		operationsByCode.Add(13566500u, RasterOperationCode.SPNO);
		operationsByCode.Add(13635082u, RasterOperationCode.PSDNOA);
		operationsByCode.Add(13698666u, RasterOperationCode.PSDPXOXN);
		operationsByCode.Add(13764357u, RasterOperationCode.PDSNAX);
		operationsByCode.Add(13830052u, RasterOperationCode.SPDSOAXN);
		operationsByCode.Add(13901176u, RasterOperationCode.SSPXPDXAX);
		operationsByCode.Add(13962473u, RasterOperationCode.DPSANAN);
		operationsByCode.Add(14030570u, RasterOperationCode.PSDPSAOXX);
		operationsByCode.Add(14091081u, RasterOperationCode.DPSXAN);
		operationsByCode.Add(14157637u, RasterOperationCode.PDSPXAX);
		operationsByCode.Add(14223080u, RasterOperationCode.SDPSAOXN);
		operationsByCode.Add(14294249u, RasterOperationCode.DPSDANAX);
		operationsByCode.Add(14355829u, RasterOperationCode.SPXDSXAN);
		operationsByCode.Add(14420740u, RasterOperationCode.SPDNAO);
		operationsByCode.Add(14484008u, RasterOperationCode.SDNO);
		operationsByCode.Add(14549608u, RasterOperationCode.SDPXO);
		operationsByCode.Add(14616776u, RasterOperationCode.SDPANO);
		operationsByCode.Add(14680997u, RasterOperationCode.PDSOA);
		operationsByCode.Add(14745989u, RasterOperationCode.PDSOXN);
		operationsByCode.Add(14812998u, RasterOperationCode.DSPDXAX);
		operationsByCode.Add(14878442u, RasterOperationCode.PSDPAOXN);
		operationsByCode.Add(14944072u, RasterOperationCode.SDPSXAX);
		operationsByCode.Add(15009509u, RasterOperationCode.PDSPAOXN);
		operationsByCode.Add(15080680u, RasterOperationCode.SDPSANAX);
		operationsByCode.Add(15142265u, RasterOperationCode.SPXPDXAN);
		operationsByCode.Add(15211892u, RasterOperationCode.SSPXDSXAX);
		operationsByCode.Add(15293670u, RasterOperationCode.DSPDSANAXXN);
		operationsByCode.Add(15336169u, RasterOperationCode.DPSAO);
		operationsByCode.Add(15403081u, RasterOperationCode.DPSXNO);
		operationsByCode.Add(15467240u, RasterOperationCode.SDPAO);
		operationsByCode.Add(15534152u, RasterOperationCode.SDPXNO);
		operationsByCode.Add(15597702u, RasterOperationCode.SRCPAINT);
		operationsByCode.Add(15665672u, RasterOperationCode.SDPNOO);
		// PATCOPY maps to 15728673 and is missing from UsesPattern's switch, so
		// UsesPattern(PATCOPY) returns true. SRCPAINT, added just above with 15597702, is listed
		// and returns false.
		operationsByCode.Add(15728673u, RasterOperationCode.PATCOPY);
		operationsByCode.Add(15796357u, RasterOperationCode.PDSONO);
		operationsByCode.Add(15862533u, RasterOperationCode.PDSNAO);
		operationsByCode.Add(15925802u, RasterOperationCode.PSNO);
		operationsByCode.Add(15993610u, RasterOperationCode.PSDNAO);
		operationsByCode.Add(16056869u, RasterOperationCode.PDNO);
		operationsByCode.Add(16122469u, RasterOperationCode.PDSXO);
		operationsByCode.Add(16189637u, RasterOperationCode.PDSANO);
		operationsByCode.Add(16253669u, RasterOperationCode.PDSAO);
		operationsByCode.Add(16320581u, RasterOperationCode.PDSXNO);
		operationsByCode.Add(16384137u, RasterOperationCode.DPO);
		operationsByCode.Add(16452105u, RasterOperationCode.PATPAINT);
		operationsByCode.Add(16515210u, RasterOperationCode.PSO);
		operationsByCode.Add(16583178u, RasterOperationCode.PSDNOO);
		operationsByCode.Add(16646825u, RasterOperationCode.DPSOO);
		// WHITENESS is the last and largest forward key. The reverse list that follows must end up
		// with the same 256 pairs; the order in which entries are added has no effect on
		// Dictionary lookups.
		operationsByCode.Add(16711778u, RasterOperationCode.WHITENESS);
		// The reverse list repeats every forward pair with key and value swapped. If a code is
		// changed in one list but not the other, GetCode returns a code that TryGetOperation no
		// longer maps back to the same member. Edits must therefore be made in both places.
		codesByOperation.Add(RasterOperationCode.BLACKNESS, 66u);
		codesByOperation.Add(RasterOperationCode.DPSOON, 66185u);
		codesByOperation.Add(RasterOperationCode.DPSONA, 134281u);
		codesByOperation.Add(RasterOperationCode.PSON, 196778u);
		codesByOperation.Add(RasterOperationCode.SDPONA, 265352u);
		codesByOperation.Add(RasterOperationCode.DPON, 327849u);
		codesByOperation.Add(RasterOperationCode.PDSXNON, 395365u);
		codesByOperation.Add(RasterOperationCode.PDSAON, 459461u);
		codesByOperation.Add(RasterOperationCode.SDPNAA, 528136u);
		codesByOperation.Add(RasterOperationCode.PDSXON, 590405u);
		codesByOperation.Add(RasterOperationCode.DPNA, 656169u);
		codesByOperation.Add(RasterOperationCode.PSDNAON, 723754u);
		codesByOperation.Add(RasterOperationCode.SPNA, 787236u);
		codesByOperation.Add(RasterOperationCode.PDSNAON, 854821u);
		codesByOperation.Add(RasterOperationCode.PDSONON, 919717u);
		codesByOperation.Add(RasterOperationCode.PN, 983041u);
		codesByOperation.Add(RasterOperationCode.PDSONA, 1051781u);
		codesByOperation.Add(RasterOperationCode.NOTSRCERASE, 1114278u);
		codesByOperation.Add(RasterOperationCode.SDPXNON, 1181800u);
		codesByOperation.Add(RasterOperationCode.SDPAON, 1245896u);
		codesByOperation.Add(RasterOperationCode.DPSXNON, 1312873u);
		codesByOperation.Add(RasterOperationCode.DPSAON, 1376969u);
		codesByOperation.Add(RasterOperationCode.PSDPSANAXX, 1465546u);
		codesByOperation.Add(RasterOperationCode.SSPXDSXAXN, 1514836u);
		codesByOperation.Add(RasterOperationCode.SPXPDXA, 1576281u);
		codesByOperation.Add(RasterOperationCode.SDPSANAXN, 1645768u);
		codesByOperation.Add(RasterOperationCode.PDSPAOX, 1705669u);
		codesByOperation.Add(RasterOperationCode.SDPSXAXN, 1771368u);
		codesByOperation.Add(RasterOperationCode.PSDPAOX, 1836746u);
		codesByOperation.Add(RasterOperationCode.DSPDXAXN, 1902438u);
		codesByOperation.Add(RasterOperationCode.PDSOX, 1966501u);
		codesByOperation.Add(RasterOperationCode.PDSOAN, 2032517u);
		codesByOperation.Add(RasterOperationCode.DPSNAA, 2101001u);
		codesByOperation.Add(RasterOperationCode.SDPXON, 2163272u);
		codesByOperation.Add(RasterOperationCode.DSNA, 2229030u);
		codesByOperation.Add(RasterOperationCode.SPDNAON, 2296612u);
		codesByOperation.Add(RasterOperationCode.SPXDSXA, 2362709u);
		codesByOperation.Add(RasterOperationCode.PDSPANAXN, 2432197u);
		codesByOperation.Add(RasterOperationCode.SDPSAOX, 2492104u);
		codesByOperation.Add(RasterOperationCode.SDPSXNOX, 2562152u);
		codesByOperation.Add(RasterOperationCode.DPSXA, 2622313u);
		codesByOperation.Add(RasterOperationCode.PSDPSAOXXN, 2692810u);
		codesByOperation.Add(RasterOperationCode.DPSANA, 2755785u);
		codesByOperation.Add(RasterOperationCode.SSPXPDXAXN, 2825560u);
		codesByOperation.Add(RasterOperationCode.SPDSOAX, 2885508u);
		codesByOperation.Add(RasterOperationCode.PSDNOX, 2950666u);
		codesByOperation.Add(RasterOperationCode.PSDPXOX, 3016266u);
		codesByOperation.Add(RasterOperationCode.PSDNOAN, 3083818u);
		codesByOperation.Add(RasterOperationCode.PSNA, 3146538u);
		codesByOperation.Add(RasterOperationCode.SDPNAON, 3214120u);
		codesByOperation.Add(RasterOperationCode.SDPSOOX, 3278472u);
		// SPDSAOX is added before NOTSRCCOPY here, which is the opposite of the forward list. This
		// makes no difference, because lookups depend only on keys, not on insertion order.
		codesByOperation.Add(RasterOperationCode.SPDSAOX, 3409604u);
		codesByOperation.Add(RasterOperationCode.NOTSRCCOPY, 3342344u);
		codesByOperation.Add(RasterOperationCode.SPDSXNOX, 3479652u);
		codesByOperation.Add(RasterOperationCode.SDPOX, 3539368u);
		codesByOperation.Add(RasterOperationCode.SDPOAN, 3605384u);
		codesByOperation.Add(RasterOperationCode.PSDPOAX, 3671946u);
		codesByOperation.Add(RasterOperationCode.SPDNOX, 3737092u);
		codesByOperation.Add(RasterOperationCode.SPDSXOX, 3802692u);
		codesByOperation.Add(RasterOperationCode.SPDNOAN, 3870244u);
		codesByOperation.Add(RasterOperationCode.PSX, 3932234u);
		codesByOperation.Add(RasterOperationCode.SPDSONOX, 4004004u);
		codesByOperation.Add(RasterOperationCode.SPDSNAOX, 4070180u);
		codesByOperation.Add(RasterOperationCode.PSAN, 4129002u);
		codesByOperation.Add(RasterOperationCode.PSDNAA, 4198154u);
		codesByOperation.Add(RasterOperationCode.DPSXON, 4260425u);
		codesByOperation.Add(RasterOperationCode.SDXPDXA, 4328797u);
		codesByOperation.Add(RasterOperationCode.SPDSANAXN, 4398276u);
		codesByOperation.Add(RasterOperationCode.SRCERASE, 4457256u);
		codesByOperation.Add(RasterOperationCode.DPSNAON, 4524841u);
		codesByOperation.Add(RasterOperationCode.DSPDAOX, 4589254u);
		codesByOperation.Add(RasterOperationCode.PSDPXAXN, 4654954u);
		codesByOperation.Add(RasterOperationCode.SDPXA, 4719464u);
		codesByOperation.Add(RasterOperationCode.PDSPDAOXXN, 4789957u);
		codesByOperation.Add(RasterOperationCode.DPSDOAX, 4851593u);
		codesByOperation.Add(RasterOperationCode.PDSNOX, 4916741u);
		codesByOperation.Add(RasterOperationCode.SDPANA, 4984008u);
		codesByOperation.Add(RasterOperationCode.SSPXDSXOXN, 5052756u);
		codesByOperation.Add(RasterOperationCode.PDSPXOX, 5113413u);
		codesByOperation.Add(RasterOperationCode.PDSNOAN, 5180965u);
		codesByOperation.Add(RasterOperationCode.PDNA, 5243685u);
		codesByOperation.Add(RasterOperationCode.DSPNAON, 5311270u);
		codesByOperation.Add(RasterOperationCode.DPSDAOX, 5375689u);
		codesByOperation.Add(RasterOperationCode.SPDSXAXN, 5441380u);
		codesByOperation.Add(RasterOperationCode.DPSONON, 5507241u);
		codesByOperation.Add(RasterOperationCode.DSTINVERT, 5570569u);
		codesByOperation.Add(RasterOperationCode.DPSOX, 5636521u);
		codesByOperation.Add(RasterOperationCode.DPSOAN, 5702537u);
		codesByOperation.Add(RasterOperationCode.PDSPOAX, 5769093u);
		codesByOperation.Add(RasterOperationCode.DPSNOX, 5834249u);
		codesByOperation.Add(RasterOperationCode.PATINVERT, 5898313u);
		codesByOperation.Add(RasterOperationCode.DPSDONOX, 5970089u);
		codesByOperation.Add(RasterOperationCode.DPSDXOX, 6030921u);
		codesByOperation.Add(RasterOperationCode.DPSNOAN, 6098473u);
		codesByOperation.Add(RasterOperationCode.DPSDNAOX, 6167337u);
		codesByOperation.Add(RasterOperationCode.DPAN, 6226153u);
		codesByOperation.Add(RasterOperationCode.PDSXA, 6292325u);
		codesByOperation.Add(RasterOperationCode.DSPDSAOXXN, 6362822u);
		codesByOperation.Add(RasterOperationCode.DSPDOAX, 6424454u);
		codesByOperation.Add(RasterOperationCode.SDPNOX, 6489608u);
		codesByOperation.Add(RasterOperationCode.SDPSOAX, 6555528u);
		codesByOperation.Add(RasterOperationCode.DSPNOX, 6620678u);
		codesByOperation.Add(RasterOperationCode.SRCINVERT, 6684742u);
		codesByOperation.Add(RasterOperationCode.SDPSONOX, 6756520u);
		codesByOperation.Add(RasterOperationCode.DSPDSONOXXN, 6838438u);
		codesByOperation.Add(RasterOperationCode.PDSXXN, 6881605u);
		codesByOperation.Add(RasterOperationCode.DPSAX, 6947305u);
		codesByOperation.Add(RasterOperationCode.PSDPSOAXXN, 7018378u);
		codesByOperation.Add(RasterOperationCode.SDPAX, 7078376u);
		codesByOperation.Add(RasterOperationCode.PDSPDOAXXN, 7149445u);
		codesByOperation.Add(RasterOperationCode.SDPSNOAX, 7216680u);
		codesByOperation.Add(RasterOperationCode.PDSxnan, 7277669u);
		codesByOperation.Add(RasterOperationCode.PDSANA, 7343301u);
		codesByOperation.Add(RasterOperationCode.SSDXPDXAXN, 7413084u);
		codesByOperation.Add(RasterOperationCode.SDPSXOX, 7472712u);
		codesByOperation.Add(RasterOperationCode.SDPNOAN, 7540264u);
		codesByOperation.Add(RasterOperationCode.DSPDXOX, 7603782u);
		codesByOperation.Add(RasterOperationCode.DSPNOAN, 7671334u);
		codesByOperation.Add(RasterOperationCode.SDPSNAOX, 7740200u);
		codesByOperation.Add(RasterOperationCode.DSAN, 7799014u);
		codesByOperation.Add(RasterOperationCode.PDSAX, 7864805u);
		codesByOperation.Add(RasterOperationCode.DSPDSOAXXN, 7935878u);
		codesByOperation.Add(RasterOperationCode.DPSDNOAX, 8003113u);
		codesByOperation.Add(RasterOperationCode.SDPXNAN, 8064104u);
		codesByOperation.Add(RasterOperationCode.SPDSNOAX, 8134180u);
		codesByOperation.Add(RasterOperationCode.DPSXNAN, 8195177u);
		codesByOperation.Add(RasterOperationCode.SPXDSXO, 8259925u);
		codesByOperation.Add(RasterOperationCode.DPSAAN, 8324041u);
		codesByOperation.Add(RasterOperationCode.DPSAA, 8389609u);
		codesByOperation.Add(RasterOperationCode.SPXDSXON, 8456565u);
		codesByOperation.Add(RasterOperationCode.DPSXNA, 8522825u);
		codesByOperation.Add(RasterOperationCode.SPDSNOAXN, 8592900u);
		codesByOperation.Add(RasterOperationCode.SDPXNA, 8653896u);
		codesByOperation.Add(RasterOperationCode.PDSPNOAXN, 8723973u);
		codesByOperation.Add(RasterOperationCode.DSPDSOAXX, 8787878u);
		codesByOperation.Add(RasterOperationCode.PDSAXN, 8847813u);
		codesByOperation.Add(RasterOperationCode.SRCAND, 8913094u);
		codesByOperation.Add(RasterOperationCode.SDPSNAOXN, 8985352u);
		codesByOperation.Add(RasterOperationCode.DSPNOA, 9047558u);
		codesByOperation.Add(RasterOperationCode.DSPDXOXN, 9111142u);
		codesByOperation.Add(RasterOperationCode.SDPNOA, 9178632u);
		codesByOperation.Add(RasterOperationCode.SDPSXOXN, 9242216u);
		codesByOperation.Add(RasterOperationCode.SSDXPDXAX, 9313660u);
		codesByOperation.Add(RasterOperationCode.PDSANAN, 9374949u);
		codesByOperation.Add(RasterOperationCode.PDSXNA, 9440325u);
		codesByOperation.Add(RasterOperationCode.SDPSNOAXN, 9510408u);
		codesByOperation.Add(RasterOperationCode.DPSDPOAXX, 9574313u);
		codesByOperation.Add(RasterOperationCode.SPDAXN, 9634244u);
		codesByOperation.Add(RasterOperationCode.PSDPSOAXX, 9705386u);
		codesByOperation.Add(RasterOperationCode.DPSAXN, 9765321u);
		codesByOperation.Add(RasterOperationCode.DPSXX, 9830761u);
		codesByOperation.Add(RasterOperationCode.PSDPSONOXX, 9918602u);
		codesByOperation.Add(RasterOperationCode.SDPSONOXN, 9967752u);
		codesByOperation.Add(RasterOperationCode.DSXN, 10027110u);
		codesByOperation.Add(RasterOperationCode.DPSNAX, 10094345u);
		codesByOperation.Add(RasterOperationCode.SDPSOAXN, 10160040u);
		codesByOperation.Add(RasterOperationCode.SPDNAX, 10225412u);
		codesByOperation.Add(RasterOperationCode.DSPDOAXN, 10291110u);
		codesByOperation.Add(RasterOperationCode.DSPDSAOXX, 10360550u);
		codesByOperation.Add(RasterOperationCode.PDSXAN, 10421061u);
		codesByOperation.Add(RasterOperationCode.DPA, 10485961u);
		codesByOperation.Add(RasterOperationCode.PDSPNAOXN, 10558213u);
		codesByOperation.Add(RasterOperationCode.DPSNOA, 10620425u);
		codesByOperation.Add(RasterOperationCode.DPSDXOXN, 10684009u);
		codesByOperation.Add(RasterOperationCode.PDSPONOXN, 10754181u);
		codesByOperation.Add(RasterOperationCode.PDXN, 10813541u);
		codesByOperation.Add(RasterOperationCode.DSPNAX, 10880774u);
		codesByOperation.Add(RasterOperationCode.PDSPOAXN, 10946469u);
		codesByOperation.Add(RasterOperationCode.DPSOA, 11010985u);
		codesByOperation.Add(RasterOperationCode.DPSOXN, 11075977u);
		codesByOperation.Add(RasterOperationCode.D, 11141161u);
		codesByOperation.Add(RasterOperationCode.DPSONO, 11208841u);
		codesByOperation.Add(RasterOperationCode.SPDSXAX, 11274052u);
		codesByOperation.Add(RasterOperationCode.DPSDAOXN, 11339497u);
		codesByOperation.Add(RasterOperationCode.DSPNAO, 11406086u);
		codesByOperation.Add(RasterOperationCode.DPNO, 11469353u);
		codesByOperation.Add(RasterOperationCode.PDSNOA, 11537925u);
		codesByOperation.Add(RasterOperationCode.PDSPXOXN, 11601509u);
		codesByOperation.Add(RasterOperationCode.SSPXDSXOX, 11671924u);
		codesByOperation.Add(RasterOperationCode.SDPANAN, 11734248u);
		codesByOperation.Add(RasterOperationCode.PSDNAX, 11798282u);
		codesByOperation.Add(RasterOperationCode.DPSDOAXN, 11863977u);
		codesByOperation.Add(RasterOperationCode.DPSDPAOXX, 11933417u);
		codesByOperation.Add(RasterOperationCode.SDPXAN, 11993928u);
		codesByOperation.Add(RasterOperationCode.PSDPXAX, 12060490u);
		codesByOperation.Add(RasterOperationCode.DSPDAOXN, 12125926u);
		codesByOperation.Add(RasterOperationCode.DPSNAO, 12192521u);
		codesByOperation.Add(RasterOperationCode.MERGEPAINT, 12255782u);
		codesByOperation.Add(RasterOperationCode.SPDSANAX, 12328164u);
		codesByOperation.Add(RasterOperationCode.SDXPDXAN, 12389757u);
		codesByOperation.Add(RasterOperationCode.DPSXO, 12452457u);
		codesByOperation.Add(RasterOperationCode.DPSANO, 12519625u);
		codesByOperation.Add(RasterOperationCode.MERGECOPY, 12583114u);
		codesByOperation.Add(RasterOperationCode.SPDSNAOXN, 12655364u);
		codesByOperation.Add(RasterOperationCode.SPDSONOXN, 12720260u);
		codesByOperation.Add(RasterOperationCode.PSXN, 12779626u);
		codesByOperation.Add(RasterOperationCode.SPDNOA, 12848644u);
		codesByOperation.Add(RasterOperationCode.SPDSXOXN, 12912228u);
		codesByOperation.Add(RasterOperationCode.SDPNAX, 12977928u);
		codesByOperation.Add(RasterOperationCode.PSDPOAXN, 13043626u);
		codesByOperation.Add(RasterOperationCode.SDPOA, 13108136u);
		codesByOperation.Add(RasterOperationCode.SPDOXN, 13173124u);
		codesByOperation.Add(RasterOperationCode.DPSDXAX, 13240137u);
		codesByOperation.Add(RasterOperationCode.SPDSAOXN, 13305572u);
		codesByOperation.Add(RasterOperationCode.SRCCOPY, 13369376u);
		codesByOperation.Add(RasterOperationCode.SDPONO, 13437064u);
		codesByOperation.Add(RasterOperationCode.SDPNAO, 13503240u);
		codesByOperation.Add(RasterOperationCode.SPNO, 13566500u);
		codesByOperation.Add(RasterOperationCode.PSDNOA, 13635082u);
		codesByOperation.Add(RasterOperationCode.PSDPXOXN, 13698666u);
		codesByOperation.Add(RasterOperationCode.PDSNAX, 13764357u);
		codesByOperation.Add(RasterOperationCode.SPDSOAXN, 13830052u);
		codesByOperation.Add(RasterOperationCode.SSPXPDXAX, 13901176u);
		codesByOperation.Add(RasterOperationCode.DPSANAN, 13962473u);
		codesByOperation.Add(RasterOperationCode.PSDPSAOXX, 14030570u);
		codesByOperation.Add(RasterOperationCode.DPSXAN, 14091081u);
		codesByOperation.Add(RasterOperationCode.PDSPXAX, 14157637u);
		codesByOperation.Add(RasterOperationCode.SDPSAOXN, 14223080u);
		codesByOperation.Add(RasterOperationCode.DPSDANAX, 14294249u);
		codesByOperation.Add(RasterOperationCode.SPXDSXAN, 14355829u);
		codesByOperation.Add(RasterOperationCode.SPDNAO, 14420740u);
		codesByOperation.Add(RasterOperationCode.SDNO, 14484008u);
		codesByOperation.Add(RasterOperationCode.SDPXO, 14549608u);
		codesByOperation.Add(RasterOperationCode.SDPANO, 14616776u);
		codesByOperation.Add(RasterOperationCode.PDSOA, 14680997u);
		codesByOperation.Add(RasterOperationCode.PDSOXN, 14745989u);
		codesByOperation.Add(RasterOperationCode.DSPDXAX, 14812998u);
		codesByOperation.Add(RasterOperationCode.PSDPAOXN, 14878442u);
		codesByOperation.Add(RasterOperationCode.SDPSXAX, 14944072u);
		codesByOperation.Add(RasterOperationCode.PDSPAOXN, 15009509u);
		codesByOperation.Add(RasterOperationCode.SDPSANAX, 15080680u);
		codesByOperation.Add(RasterOperationCode.SPXPDXAN, 15142265u);
		codesByOperation.Add(RasterOperationCode.SSPXDSXAX, 15211892u);
		codesByOperation.Add(RasterOperationCode.DSPDSANAXXN, 15293670u);
		codesByOperation.Add(RasterOperationCode.DPSAO, 15336169u);
		codesByOperation.Add(RasterOperationCode.DPSXNO, 15403081u);
		codesByOperation.Add(RasterOperationCode.SDPAO, 15467240u);
		codesByOperation.Add(RasterOperationCode.SDPXNO, 15534152u);
		codesByOperation.Add(RasterOperationCode.SRCPAINT, 15597702u);
		codesByOperation.Add(RasterOperationCode.SDPNOO, 15665672u);
		codesByOperation.Add(RasterOperationCode.PATCOPY, 15728673u);
		codesByOperation.Add(RasterOperationCode.PDSONO, 15796357u);
		codesByOperation.Add(RasterOperationCode.PDSNAO, 15862533u);
		codesByOperation.Add(RasterOperationCode.PSNO, 15925802u);
		codesByOperation.Add(RasterOperationCode.PSDNAO, 15993610u);
		codesByOperation.Add(RasterOperationCode.PDNO, 16056869u);
		codesByOperation.Add(RasterOperationCode.PDSXO, 16122469u);
		codesByOperation.Add(RasterOperationCode.PDSANO, 16189637u);
		codesByOperation.Add(RasterOperationCode.PDSAO, 16253669u);
		codesByOperation.Add(RasterOperationCode.PDSXNO, 16320581u);
		codesByOperation.Add(RasterOperationCode.DPO, 16384137u);
		codesByOperation.Add(RasterOperationCode.PATPAINT, 16452105u);
		codesByOperation.Add(RasterOperationCode.PSO, 16515210u);
		codesByOperation.Add(RasterOperationCode.PSDNOO, 16583178u);
		codesByOperation.Add(RasterOperationCode.DPSOO, 16646825u);
		// Last reverse pair. When the constructor returns, both dictionaries hold 256 entries
		// each, since a duplicate in either list would have thrown before this point.
		codesByOperation.Add(RasterOperationCode.WHITENESS, 16711778u);
	}

	/// <summary>
	/// Decodes a raw code into an enum member. On a hit, it overwrites the ref argument and returns
	/// true. On a miss, it returns false and leaves the argument exactly as passed, so a value set
	/// before the call acts as a fallback. Example: code 13369376 yields SRCCOPY and true, while
	/// code 1 yields false with the argument unchanged. Because the parameter is ref rather than
	/// out, the caller must assign the variable before the call.
	/// </summary>
	public static bool TryGetOperation(ref RasterOperationCode operation, uint code)
	{
		// ContainsKey followed by the indexer costs two hash lookups on a hit. The check is what
		// keeps the indexer from throwing KeyNotFoundException for a code outside the table.
		if (RasterOperationTable.operationsByCode.ContainsKey(code))
		{
			// This is reached only for a key confirmed just above, and the dictionary is never
			// modified after construction, so this indexer cannot throw here.
			operation = RasterOperationTable.operationsByCode[code];
			// True is returned only after the assignment, so a caller that sees true can rely on
			// the argument holding the decoded member.
			return true;
		}
		// Miss path: operation is never assigned, so whatever the caller stored in it before the
		// call survives unchanged.
		return false;
	}

	/// <summary>
	/// Encodes an enum member back to its numeric code, the inverse of TryGetOperation. Unlike the
	/// decoder, it has no way to report failure. A RasterOperationCode value with no entry, such as
	/// an integer cast to the enum that matches none of the 256 listed members, makes the indexer
	/// throw KeyNotFoundException.
	/// </summary>
	public static uint GetCode(RasterOperationCode operation)
	{
		// A single indexer lookup with no fallback value. A caller that may hold an unlisted
		// member has to check or catch on its own side, because nothing here distinguishes a
		// missing entry.
		return codesByOperation[operation];
	}

	/// <summary>
	/// Sorts an operation using a fixed list: the sixteen members named in the switch give false,
	/// and every other value gives true. It never consults either dictionary, so it also answers
	/// for values that have no code. A member that should report false has to be named here as well
	/// as being added to the tables.
	/// </summary>
	public static bool UsesPattern(RasterOperationCode operation)
	{
		// Starting from true means anything not explicitly listed gets true, including enum values
		// outside the tables.
		bool result = true;
		// No default branch is needed, because an unmatched value simply keeps the initial true.
		switch (operation)
		{
		// The sixteen case labels share one body, because C# lets empty case labels stack onto the
		// next statement list. Example: UsesPattern(SRCCOPY) and UsesPattern(WHITENESS) return
		// false, while UsesPattern(PATINVERT) returns true because it is not among them.
		case RasterOperationCode.BLACKNESS:
		case RasterOperationCode.NOTSRCERASE:
		case RasterOperationCode.DSNA:
		case RasterOperationCode.NOTSRCCOPY:
		case RasterOperationCode.SRCERASE:
		case RasterOperationCode.DSTINVERT:
		case RasterOperationCode.SRCINVERT:
		case RasterOperationCode.DSAN:
		case RasterOperationCode.SRCAND:
		case RasterOperationCode.DSXN:
		case RasterOperationCode.D:
		case RasterOperationCode.MERGEPAINT:
		case RasterOperationCode.SRCCOPY:
		case RasterOperationCode.SDNO:
		case RasterOperationCode.SRCPAINT:
		case RasterOperationCode.WHITENESS:
			// Reached only through one of the sixteen stacked labels above; it is the only place
			// the result changes from its initial value.
			result = false;
			break;
		}
		// A single exit returns either the default true or the false set by the shared case body.
		return result;
	}
}
