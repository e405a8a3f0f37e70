/*
 * Converts between unsigned 32-bit raster operation codes and RasterOperation enum values in both
 * directions, and sorts operations into two groups with a fixed switch. A static constructor fills
 * two private dictionaries once, before the class is first used: one keyed by code and one keyed
 * by operation. TryGetOperation reads only the code-keyed table and GetCode reads only the
 * operation-keyed table. The two blocks of Add calls must therefore list the same pairs, or a
 * round trip from code to operation and back returns something else. UsesPattern reads neither
 * table; it returns false for a listed set of operations and true for every other value.
 */
using System.Collections.Generic;

/// <summary>
/// Static class, so there are no instances and all state lives in the two tables. Every public
/// method is a pure lookup or switch over that state, and no shown member writes to the tables
/// after construction.
/// </summary>
internal static class RasterOpCodes
{
	/// <summary>
	/// Maps a raster operation code to its enum value; TryGetOperation reads it. The readonly
	/// modifier stops the reference from being replaced outside the static constructor, but the
	/// dictionary itself stays mutable, and only the constructor fills it.
	/// </summary>
	private static readonly Dictionary<uint, RasterOperation> operationsByCode;

	/// <summary>
	/// Reverse map from enum value to code, read only by GetCode. It is filled separately from
	/// operationsByCode, so nothing in the code keeps the two in step except matching pairs in both
	/// blocks below.
	/// </summary>
	private static readonly Dictionary<RasterOperation, uint> codesByOperation;

	/// <summary>
	/// Runs once, before the first access to any member of the class. Dictionary.Add throws
	/// ArgumentException on a duplicate key. An exception escaping a static constructor leaves the
	/// type unusable, and every later call to any member then throws TypeInitializationException. A
	/// new pair therefore needs a key that is not already in its table, in each of the two blocks.
	/// </summary>
	static RasterOpCodes()
	{
		// Both tables are created before any Add call, because the Add calls below would otherwise
		// dereference null. The default equality comparers for uint and for the enum are used, so
		// keys match only on exact value.
		operationsByCode = new Dictionary<uint, RasterOperation>();
		codesByOperation = new Dictionary<RasterOperation, uint>();
		// This first block makes 256 Add calls, with codes in ascending order from 66 for
		// BLACKNESS up to 16711778 for WHITENESS. Every code is below 16777216 (2 to the 24th), so
		// a uint with any bit above bit 23 set never matches an entry. The ascending order only
		// makes a code easier to find by eye, because a Dictionary ignores insertion order.
		operationsByCode.Add(66u, RasterOperation.BLACKNESS);
		operationsByCode.Add(66185u, RasterOperation.DPSOON);
		// Each value in this block has to be distinct. Two lines with the same code would make the
		// second Add throw and break the whole class on first use.
		operationsByCode.Add(134281u, RasterOperation.DPSONA);
		operationsByCode.Add(196778u, RasterOperation.PSON);
		operationsByCode.Add(265352u, RasterOperation.SDPONA);
		operationsByCode.Add(327849u, RasterOperation.DPON);
		operationsByCode.Add(395365u, RasterOperation.PDSXNON);
		operationsByCode.Add(459461u, RasterOperation.PDSAON);
		operationsByCode.Add(528136u, RasterOperation.SDPNAA);
		operationsByCode.Add(590405u, RasterOperation.PDSXON);
		operationsByCode.Add(656169u, RasterOperation.DPNA);
		operationsByCode.Add(723754u, RasterOperation.PSDNAON);
		operationsByCode.Add(787236u, RasterOperation.SPNA);
		operationsByCode.Add(854821u, RasterOperation.PDSNAON);
		operationsByCode.Add(919717u, RasterOperation.PDSONON);
		operationsByCode.Add(983041u, RasterOperation.PN);
		operationsByCode.Add(1051781u, RasterOperation.PDSONA);
		operationsByCode.Add(1114278u, RasterOperation.NOTSRCERASE);
		operationsByCode.Add(1181800u, RasterOperation.SDPXNON);
		operationsByCode.Add(1245896u, RasterOperation.SDPAON);
		operationsByCode.Add(1312873u, RasterOperation.DPSXNON);
		operationsByCode.Add(1376969u, RasterOperation.DPSAON);
		operationsByCode.Add(1465546u, RasterOperation.PSDPSANAXX);
		operationsByCode.Add(1514836u, RasterOperation.SSPXDSXAXN);
		operationsByCode.Add(1576281u, RasterOperation.SPXPDXA);
		operationsByCode.Add(1645768u, RasterOperation.SDPSANAXN);
		operationsByCode.Add(1705669u, RasterOperation.PDSPAOX);
		operationsByCode.Add(1771368u, RasterOperation.SDPSXAXN);
		operationsByCode.Add(1836746u, RasterOperation.PSDPAOX);
		operationsByCode.Add(1902438u, RasterOperation.DSPDXAXN);
		operationsByCode.Add(1966501u, RasterOperation.PDSOX);
		operationsByCode.Add(2032517u, RasterOperation.PDSOAN);
		operationsByCode.Add(2101001u, RasterOperation.DPSNAA);
		operationsByCode.Add(2163272u, RasterOperation.SDPXON);
		operationsByCode.Add(2229030u, RasterOperation.DSNA);
		operationsByCode.Add(2296612u, RasterOperation.SPDNAON);
		operationsByCode.Add(2362709u, RasterOperation.SPXDSXA);
		operationsByCode.Add(2432197u, RasterOperation.PDSPANAXN);
		operationsByCode.Add(2492104u, RasterOperation.SDPSAOX);
		operationsByCode.Add(2562152u, RasterOperation.SDPSXNOX);
		operationsByCode.Add(2622313u, RasterOperation.DPSXA);
		operationsByCode.Add(2692810u, RasterOperation.PSDPSAOXXN);
		operationsByCode.Add(2755785u, RasterOperation.DPSANA);
		operationsByCode.Add(2825560u, RasterOperation.SSPXPDXAXN);
		operationsByCode.Add(2885508u, RasterOperation.SPDSOAX);
		operationsByCode.Add(2950666u, RasterOperation.PSDNOX);
		operationsByCode.Add(3016266u, RasterOperation.PSDPXOX);
		operationsByCode.Add(3083818u, RasterOperation.PSDNOAN);
		operationsByCode.Add(3146538u, RasterOperation.PSNA);
		operationsByCode.Add(3214120u, RasterOperation.SDPNAON);
		operationsByCode.Add(3278472u, RasterOperation.SDPSOOX);
		// In this block NOTSRCCOPY comes before SPDSAOX, while the reverse block adds them the
		// other way round. Dictionary lookups depend only on key equality, so the swapped order
		// changes no result.
		operationsByCode.Add(3342344u, RasterOperation.NOTSRCCOPY);
		operationsByCode.Add(3409604u, RasterOperation.SPDSAOX);
		operationsByCode.Add(3479652u, RasterOperation.SPDSXNOX);
		operationsByCode.Add(3539368u, RasterOperation.SDPOX);
		operationsByCode.Add(3605384u, RasterOperation.SDPOAN);
		operationsByCode.Add(3671946u, RasterOperation.PSDPOAX);
		operationsByCode.Add(3737092u, RasterOperation.SPDNOX);
		operationsByCode.Add(3802692u, RasterOperation.SPDSXOX);
		operationsByCode.Add(3870244u, RasterOperation.SPDNOAN);
		operationsByCode.Add(3932234u, RasterOperation.PSX);
		operationsByCode.Add(4004004u, RasterOperation.SPDSONOX);
		operationsByCode.Add(4070180u, RasterOperation.SPDSNAOX);
		operationsByCode.Add(4129002u, RasterOperation.PSAN);
		operationsByCode.Add(4198154u, RasterOperation.PSDNAA);
		operationsByCode.Add(4260425u, RasterOperation.DPSXON);
		operationsByCode.Add(4328797u, RasterOperation.SDXPDXA);
		operationsByCode.Add(4398276u, RasterOperation.SPDSANAXN);
		operationsByCode.Add(4457256u, RasterOperation.SRCERASE);
		operationsByCode.Add(4524841u, RasterOperation.DPSNAON);
		operationsByCode.Add(4589254u, RasterOperation.DSPDAOX);
		operationsByCode.Add(4654954u, RasterOperation.PSDPXAXN);
		operationsByCode.Add(4719464u, RasterOperation.SDPXA);
		operationsByCode.Add(4789957u, RasterOperation.PDSPDAOXXN);
		operationsByCode.Add(4851593u, RasterOperation.DPSDOAX);
		operationsByCode.Add(4916741u, RasterOperation.PDSNOX);
		operationsByCode.Add(4984008u, RasterOperation.SDPANA);
		operationsByCode.Add(5052756u, RasterOperation.SSPXDSXOXN);
		operationsByCode.Add(5113413u, RasterOperation.PDSPXOX);
		operationsByCode.Add(5180965u, RasterOperation.PDSNOAN);
		operationsByCode.Add(5243685u, RasterOperation.PDNA);
		operationsByCode.Add(5311270u, RasterOperation.DSPNAON);
		operationsByCode.Add(5375689u, RasterOperation.DPSDAOX);
		operationsByCode.Add(5441380u, RasterOperation.SPDSXAXN);
		operationsByCode.Add(5507241u, RasterOperation.DPSONON);
		operationsByCode.Add(5570569u, RasterOperation.DSTINVERT);
		operationsByCode.Add(5636521u, RasterOperation.DPSOX);
		operationsByCode.Add(5702537u, RasterOperation.DPSOAN);
		operationsByCode.Add(5769093u, RasterOperation.PDSPOAX);
		operationsByCode.Add(5834249u, RasterOperation.DPSNOX);
		operationsByCode.Add(5898313u, RasterOperation.PATINVERT);
		operationsByCode.Add(5970089u, RasterOperation.DPSDONOX);
		operationsByCode.Add(6030921u, RasterOperation.DPSDXOX);
		operationsByCode.Add(6098473u, RasterOperation.DPSNOAN);
		operationsByCode.Add(6167337u, RasterOperation.DPSDNAOX);
		operationsByCode.Add(6226153u, RasterOperation.DPAN);
		operationsByCode.Add(6292325u, RasterOperation.PDSXA);
		operationsByCode.Add(6362822u, RasterOperation.DSPDSAOXXN);
		operationsByCode.Add(6424454u, RasterOperation.DSPDOAX);
		operationsByCode.Add(6489608u, RasterOperation.SDPNOX);
		operationsByCode.Add(6555528u, RasterOperation.SDPSOAX);
		operationsByCode.Add(6620678u, RasterOperation.DSPNOX);
		operationsByCode.Add(6684742u, RasterOperation.SRCINVERT);
		operationsByCode.Add(6756520u, RasterOperation.SDPSONOX);
		operationsByCode.Add(6838438u, RasterOperation.DSPDSONOXXN);
		operationsByCode.Add(6881605u, RasterOperation.PDSXXN);
		operationsByCode.Add(6947305u, RasterOperation.DPSAX);
		operationsByCode.Add(7018378u, RasterOperation.PSDPSOAXXN);
		operationsByCode.Add(7078376u, RasterOperation.SDPAX);
		operationsByCode.Add(7149445u, RasterOperation.PDSPDOAXXN);
		operationsByCode.Add(7216680u, RasterOperation.SDPSNOAX);
		operationsByCode.Add(7277669u, RasterOperation.PDSxnan);
		operationsByCode.Add(7343301u, RasterOperation.PDSANA);
		operationsByCode.Add(7413084u, RasterOperation.SSDXPDXAXN);
		operationsByCode.Add(7472712u, RasterOperation.SDPSXOX);
		operationsByCode.Add(7540264u, RasterOperation.SDPNOAN);
		operationsByCode.Add(7603782u, RasterOperation.DSPDXOX);
		operationsByCode.Add(7671334u, RasterOperation.DSPNOAN);
		operationsByCode.Add(7740200u, RasterOperation.SDPSNAOX);
		operationsByCode.Add(7799014u, RasterOperation.DSAN);
		operationsByCode.Add(7864805u, RasterOperation.PDSAX);
		operationsByCode.Add(7935878u, RasterOperation.DSPDSOAXXN);
		operationsByCode.Add(8003113u, RasterOperation.DPSDNOAX);
		operationsByCode.Add(8064104u, RasterOperation.SDPXNAN);
		operationsByCode.Add(8134180u, RasterOperation.SPDSNOAX);
		operationsByCode.Add(8195177u, RasterOperation.DPSXNAN);
		operationsByCode.Add(8259925u, RasterOperation.SPXDSXO);
		operationsByCode.Add(8324041u, RasterOperation.DPSAAN);
		operationsByCode.Add(8389609u, RasterOperation.DPSAA);
		operationsByCode.Add(8456565u, RasterOperation.SPXDSXON);
		operationsByCode.Add(8522825u, RasterOperation.DPSXNA);
		operationsByCode.Add(8592900u, RasterOperation.SPDSNOAXN);
		operationsByCode.Add(8653896u, RasterOperation.SDPXNA);
		operationsByCode.Add(8723973u, RasterOperation.PDSPNOAXN);
		operationsByCode.Add(8787878u, RasterOperation.DSPDSOAXX);
		operationsByCode.Add(8847813u, RasterOperation.PDSAXN);
		// SRCAND at 8913094 is one of the operations that UsesPattern answers false for. Being
		// present here does not affect that answer, because UsesPattern never reads this table.
		operationsByCode.Add(8913094u, RasterOperation.SRCAND);
		operationsByCode.Add(8985352u, RasterOperation.SDPSNAOXN);
		operationsByCode.Add(9047558u, RasterOperation.DSPNOA);
		operationsByCode.Add(9111142u, RasterOperation.DSPDXOXN);
		operationsByCode.Add(9178632u, RasterOperation.SDPNOA);
		operationsByCode.Add(9242216u, RasterOperation.SDPSXOXN);
		operationsByCode.Add(9313660u, RasterOperation.SSDXPDXAX);
		operationsByCode.Add(9374949u, RasterOperation.PDSANAN);
		operationsByCode.Add(9440325u, RasterOperation.PDSXNA);
		operationsByCode.Add(9510408u, RasterOperation.SDPSNOAXN);
		operationsByCode.Add(9574313u, RasterOperation.DPSDPOAXX);
		operationsByCode.Add(9634244u, RasterOperation.SPDAXN);
		operationsByCode.Add(9705386u, RasterOperation.PSDPSOAXX);
		operationsByCode.Add(9765321u, RasterOperation.DPSAXN);
		operationsByCode.Add(9830761u, RasterOperation.DPSXX);
		operationsByCode.Add(9918602u, RasterOperation.PSDPSONOXX);
		operationsByCode.Add(9967752u, RasterOperation.SDPSONOXN);
		operationsByCode.Add(10027110u, RasterOperation.DSXN);
		operationsByCode.Add(10094345u, RasterOperation.DPSNAX);
		operationsByCode.Add(10160040u, RasterOperation.SDPSOAXN);
		operationsByCode.Add(10225412u, RasterOperation.SPDNAX);
		operationsByCode.Add(10291110u, RasterOperation.DSPDOAXN);
		operationsByCode.Add(10360550u, RasterOperation.DSPDSAOXX);
		operationsByCode.Add(10421061u, RasterOperation.PDSXAN);
		operationsByCode.Add(10485961u, RasterOperation.DPA);
		operationsByCode.Add(10558213u, RasterOperation.PDSPNAOXN);
		operationsByCode.Add(10620425u, RasterOperation.DPSNOA);
		operationsByCode.Add(10684009u, RasterOperation.DPSDXOXN);
		operationsByCode.Add(10754181u, RasterOperation.PDSPONOXN);
		operationsByCode.Add(10813541u, RasterOperation.PDXN);
		operationsByCode.Add(10880774u, RasterOperation.DSPNAX);
		operationsByCode.Add(10946469u, RasterOperation.PDSPOAXN);
		operationsByCode.Add(11010985u, RasterOperation.DPSOA);
		operationsByCode.Add(11075977u, RasterOperation.DPSOXN);
		operationsByCode.Add(11141161u, RasterOperation.D);
		operationsByCode.Add(11208841u, RasterOperation.DPSONO);
		operationsByCode.Add(11274052u, RasterOperation.SPDSXAX);
		operationsByCode.Add(11339497u, RasterOperation.DPSDAOXN);
		operationsByCode.Add(11406086u, RasterOperation.DSPNAO);
		operationsByCode.Add(11469353u, RasterOperation.DPNO);
		operationsByCode.Add(11537925u, RasterOperation.PDSNOA);
		operationsByCode.Add(11601509u, RasterOperation.PDSPXOXN);
		operationsByCode.Add(11671924u, RasterOperation.SSPXDSXOX);
		operationsByCode.Add(11734248u, RasterOperation.SDPANAN);
		operationsByCode.Add(11798282u, RasterOperation.PSDNAX);
		operationsByCode.Add(11863977u, RasterOperation.DPSDOAXN);
		operationsByCode.Add(11933417u, RasterOperation.DPSDPAOXX);
		operationsByCode.Add(11993928u, RasterOperation.SDPXAN);
		operationsByCode.Add(12060490u, RasterOperation.PSDPXAX);
		operationsByCode.Add(12125926u, RasterOperation.DSPDAOXN);
		operationsByCode.Add(12192521u, RasterOperation.DPSNAO);
		operationsByCode.Add(12255782u, RasterOperation.MERGEPAINT);
		operationsByCode.Add(12328164u, RasterOperation.SPDSANAX);
		operationsByCode.Add(12389757u, RasterOperation.SDXPDXAN);
		operationsByCode.Add(12452457u, RasterOperation.DPSXO);
		operationsByCode.Add(12519625u, RasterOperation.DPSANO);
		operationsByCode.Add(12583114u, RasterOperation.MERGECOPY);
		operationsByCode.Add(12655364u, RasterOperation.SPDSNAOXN);
		operationsByCode.Add(12720260u, RasterOperation.SPDSONOXN);
		operationsByCode.Add(12779626u, RasterOperation.PSXN);
		operationsByCode.Add(12848644u, RasterOperation.SPDNOA);
		operationsByCode.Add(12912228u, RasterOperation.SPDSXOXN);
		operationsByCode.Add(12977928u, RasterOperation.SDPNAX);
		operationsByCode.Add(13043626u, RasterOperation.PSDPOAXN);
		operationsByCode.Add(13108136u, RasterOperation.SDPOA);
		operationsByCode.Add(13173124u, RasterOperation.SPDOXN);
		operationsByCode.Add(13240137u, RasterOperation.DPSDXAX);
		operationsByCode.Add(13305572u, RasterOperation.SPDSAOXN);
		// SRCCOPY at 13369376 is a convenient worked case. TryGetOperation with this code sets the
		// operation to SRCCOPY and returns true, and the reverse block pairs SRCCOPY with 13369376
		// again, so GetCode returns the same number.
		operationsByCode.Add(13369376u, RasterOperation.SRCCOPY);
		operationsByCode.Add(13437064u, RasterOperation.SDPONO);
		operationsByCode.Add(13503240u, RasterOperation.SDPNAO);
		operationsByCode.Add(13566500u, RasterOperation.SPNO);
		operationsByCode.Add(13635082u, RasterOperation.PSDNOA);
		operationsByCode.Add(13698666u, RasterOperation.PSDPXOXN);
		operationsByCode.Add(13764357u, RasterOperation.PDSNAX);
		operationsByCode.Add(13830052u, RasterOperation.SPDSOAXN);
		operationsByCode.Add(13901176u, RasterOperation.SSPXPDXAX);
		operationsByCode.Add(13962473u, RasterOperation.DPSANAN);
		operationsByCode.Add(14030570u, RasterOperation.PSDPSAOXX);
		operationsByCode.Add(14091081u, RasterOperation.DPSXAN);
		operationsByCode.Add(14157637u, RasterOperation.PDSPXAX);
		operationsByCode.Add(14223080u, RasterOperation.SDPSAOXN);
		operationsByCode.Add(14294249u, RasterOperation.DPSDANAX);
		operationsByCode.Add(14355829u, RasterOperation.SPXDSXAN);
		operationsByCode.Add(14420740u, RasterOperation.SPDNAO);
		operationsByCode.Add(14484008u, RasterOperation.SDNO);
		operationsByCode.Add(14549608u, RasterOperation.SDPXO);
		operationsByCode.Add(14616776u, RasterOperation.SDPANO);
		operationsByCode.Add(14680997u, RasterOperation.PDSOA);
		operationsByCode.Add(14745989u, RasterOperation.PDSOXN);
		operationsByCode.Add(14812998u, RasterOperation.DSPDXAX);
		operationsByCode.Add(14878442u, RasterOperation.PSDPAOXN);
		operationsByCode.Add(14944072u, RasterOperation.SDPSXAX);
		operationsByCode.Add(15009509u, RasterOperation.PDSPAOXN);
		operationsByCode.Add(15080680u, RasterOperation.SDPSANAX);
		operationsByCode.Add(15142265u, RasterOperation.SPXPDXAN);
		operationsByCode.Add(15211892u, RasterOperation.SSPXDSXAX);
		operationsByCode.Add(15293670u, RasterOperation.DSPDSANAXXN);
		operationsByCode.Add(15336169u, RasterOperation.DPSAO);
		operationsByCode.Add(15403081u, RasterOperation.DPSXNO);
		operationsByCode.Add(15467240u, RasterOperation.SDPAO);
		operationsByCode.Add(15534152u, RasterOperation.SDPXNO);
		operationsByCode.Add(15597702u, RasterOperation.SRCPAINT);
		operationsByCode.Add(15665672u, RasterOperation.SDPNOO);
		// PATCOPY at 15728673 is not in the UsesPattern switch, so UsesPattern returns true for it
		// through its default branch.
		operationsByCode.Add(15728673u, RasterOperation.PATCOPY);
		operationsByCode.Add(15796357u, RasterOperation.PDSONO);
		operationsByCode.Add(15862533u, RasterOperation.PDSNAO);
		operationsByCode.Add(15925802u, RasterOperation.PSNO);
		operationsByCode.Add(15993610u, RasterOperation.PSDNAO);
		operationsByCode.Add(16056869u, RasterOperation.PDNO);
		operationsByCode.Add(16122469u, RasterOperation.PDSXO);
		operationsByCode.Add(16189637u, RasterOperation.PDSANO);
		operationsByCode.Add(16253669u, RasterOperation.PDSAO);
		operationsByCode.Add(16320581u, RasterOperation.PDSXNO);
		operationsByCode.Add(16384137u, RasterOperation.DPO);
		operationsByCode.Add(16452105u, RasterOperation.PATPAINT);
		operationsByCode.Add(16515210u, RasterOperation.PSO);
		operationsByCode.Add(16583178u, RasterOperation.PSDNOO);
		operationsByCode.Add(16646825u, RasterOperation.DPSOO);
		// WHITENESS carries the largest code in the table. Any code above 16711778 is absent, and
		// TryGetOperation returns false for it.
		operationsByCode.Add(16711778u, RasterOperation.WHITENESS);
		// Second block: the same 256 operations, this time keyed by enum value. Enum keys compare
		// by their underlying integer, so two enum members that share an underlying value would
		// collide here and make the constructor throw, even if their codes differ.
		codesByOperation.Add(RasterOperation.BLACKNESS, 66u);
		codesByOperation.Add(RasterOperation.DPSOON, 66185u);
		codesByOperation.Add(RasterOperation.DPSONA, 134281u);
		codesByOperation.Add(RasterOperation.PSON, 196778u);
		codesByOperation.Add(RasterOperation.SDPONA, 265352u);
		codesByOperation.Add(RasterOperation.DPON, 327849u);
		codesByOperation.Add(RasterOperation.PDSXNON, 395365u);
		codesByOperation.Add(RasterOperation.PDSAON, 459461u);
		codesByOperation.Add(RasterOperation.SDPNAA, 528136u);
		codesByOperation.Add(RasterOperation.PDSXON, 590405u);
		codesByOperation.Add(RasterOperation.DPNA, 656169u);
		codesByOperation.Add(RasterOperation.PSDNAON, 723754u);
		codesByOperation.Add(RasterOperation.SPNA, 787236u);
		codesByOperation.Add(RasterOperation.PDSNAON, 854821u);
		codesByOperation.Add(RasterOperation.PDSONON, 919717u);
		codesByOperation.Add(RasterOperation.PN, 983041u);
		codesByOperation.Add(RasterOperation.PDSONA, 1051781u);
		codesByOperation.Add(RasterOperation.NOTSRCERASE, 1114278u);
		codesByOperation.Add(RasterOperation.SDPXNON, 1181800u);
		codesByOperation.Add(RasterOperation.SDPAON, 1245896u);
		codesByOperation.Add(RasterOperation.DPSXNON, 1312873u);
		codesByOperation.Add(RasterOperation.DPSAON, 1376969u);
		codesByOperation.Add(RasterOperation.PSDPSANAXX, 1465546u);
		codesByOperation.Add(RasterOperation.SSPXDSXAXN, 1514836u);
		codesByOperation.Add(RasterOperation.SPXPDXA, 1576281u);
		codesByOperation.Add(RasterOperation.SDPSANAXN, 1645768u);
		codesByOperation.Add(RasterOperation.PDSPAOX, 1705669u);
		codesByOperation.Add(RasterOperation.SDPSXAXN, 1771368u);
		codesByOperation.Add(RasterOperation.PSDPAOX, 1836746u);
		codesByOperation.Add(RasterOperation.DSPDXAXN, 1902438u);
		codesByOperation.Add(RasterOperation.PDSOX, 1966501u);
		codesByOperation.Add(RasterOperation.PDSOAN, 2032517u);
		codesByOperation.Add(RasterOperation.DPSNAA, 2101001u);
		codesByOperation.Add(RasterOperation.SDPXON, 2163272u);
		codesByOperation.Add(RasterOperation.DSNA, 2229030u);
		codesByOperation.Add(RasterOperation.SPDNAON, 2296612u);
		codesByOperation.Add(RasterOperation.SPXDSXA, 2362709u);
		codesByOperation.Add(RasterOperation.PDSPANAXN, 2432197u);
		codesByOperation.Add(RasterOperation.SDPSAOX, 2492104u);
		codesByOperation.Add(RasterOperation.SDPSXNOX, 2562152u);
		codesByOperation.Add(RasterOperation.DPSXA, 2622313u);
		codesByOperation.Add(RasterOperation.PSDPSAOXXN, 2692810u);
		codesByOperation.Add(RasterOperation.DPSANA, 2755785u);
		codesByOperation.Add(RasterOperation.SSPXPDXAXN, 2825560u);
		codesByOperation.Add(RasterOperation.SPDSOAX, 2885508u);
		codesByOperation.Add(RasterOperation.PSDNOX, 2950666u);
		codesByOperation.Add(RasterOperation.PSDPXOX, 3016266u);
		codesByOperation.Add(RasterOperation.PSDNOAN, 3083818u);
		codesByOperation.Add(RasterOperation.PSNA, 3146538u);
		codesByOperation.Add(RasterOperation.SDPNAON, 3214120u);
		codesByOperation.Add(RasterOperation.SDPSOOX, 3278472u);
		codesByOperation.Add(RasterOperation.SPDSAOX, 3409604u);
		// Added after SPDSAOX in this block but before it in the forward block. As with any
		// Dictionary, insertion order has no effect on GetCode.
		codesByOperation.Add(RasterOperation.NOTSRCCOPY, 3342344u);
		codesByOperation.Add(RasterOperation.SPDSXNOX, 3479652u);
		codesByOperation.Add(RasterOperation.SDPOX, 3539368u);
		codesByOperation.Add(RasterOperation.SDPOAN, 3605384u);
		codesByOperation.Add(RasterOperation.PSDPOAX, 3671946u);
		codesByOperation.Add(RasterOperation.SPDNOX, 3737092u);
		codesByOperation.Add(RasterOperation.SPDSXOX, 3802692u);
		codesByOperation.Add(RasterOperation.SPDNOAN, 3870244u);
		codesByOperation.Add(RasterOperation.PSX, 3932234u);
		codesByOperation.Add(RasterOperation.SPDSONOX, 4004004u);
		codesByOperation.Add(RasterOperation.SPDSNAOX, 4070180u);
		codesByOperation.Add(RasterOperation.PSAN, 4129002u);
		codesByOperation.Add(RasterOperation.PSDNAA, 4198154u);
		codesByOperation.Add(RasterOperation.DPSXON, 4260425u);
		codesByOperation.Add(RasterOperation.SDXPDXA, 4328797u);
		codesByOperation.Add(RasterOperation.SPDSANAXN, 4398276u);
		codesByOperation.Add(RasterOperation.SRCERASE, 4457256u);
		codesByOperation.Add(RasterOperation.DPSNAON, 4524841u);
		codesByOperation.Add(RasterOperation.DSPDAOX, 4589254u);
		codesByOperation.Add(RasterOperation.PSDPXAXN, 4654954u);
		codesByOperation.Add(RasterOperation.SDPXA, 4719464u);
		codesByOperation.Add(RasterOperation.PDSPDAOXXN, 4789957u);
		codesByOperation.Add(RasterOperation.DPSDOAX, 4851593u);
		codesByOperation.Add(RasterOperation.PDSNOX, 4916741u);
		codesByOperation.Add(RasterOperation.SDPANA, 4984008u);
		codesByOperation.Add(RasterOperation.SSPXDSXOXN, 5052756u);
		codesByOperation.Add(RasterOperation.PDSPXOX, 5113413u);
		codesByOperation.Add(RasterOperation.PDSNOAN, 5180965u);
		codesByOperation.Add(RasterOperation.PDNA, 5243685u);
		codesByOperation.Add(RasterOperation.DSPNAON, 5311270u);
		codesByOperation.Add(RasterOperation.DPSDAOX, 5375689u);
		codesByOperation.Add(RasterOperation.SPDSXAXN, 5441380u);
		codesByOperation.Add(RasterOperation.DPSONON, 5507241u);
		codesByOperation.Add(RasterOperation.DSTINVERT, 5570569u);
		codesByOperation.Add(RasterOperation.DPSOX, 5636521u);
		codesByOperation.Add(RasterOperation.DPSOAN, 5702537u);
		codesByOperation.Add(RasterOperation.PDSPOAX, 5769093u);
		codesByOperation.Add(RasterOperation.DPSNOX, 5834249u);
		codesByOperation.Add(RasterOperation.PATINVERT, 5898313u);
		codesByOperation.Add(RasterOperation.DPSDONOX, 5970089u);
		codesByOperation.Add(RasterOperation.DPSDXOX, 6030921u);
		codesByOperation.Add(RasterOperation.DPSNOAN, 6098473u);
		codesByOperation.Add(RasterOperation.DPSDNAOX, 6167337u);
		codesByOperation.Add(RasterOperation.DPAN, 6226153u);
		codesByOperation.Add(RasterOperation.PDSXA, 6292325u);
		codesByOperation.Add(RasterOperation.DSPDSAOXXN, 6362822u);
		codesByOperation.Add(RasterOperation.DSPDOAX, 6424454u);
		codesByOperation.Add(RasterOperation.SDPNOX, 6489608u);
		codesByOperation.Add(RasterOperation.SDPSOAX, 6555528u);
		codesByOperation.Add(RasterOperation.DSPNOX, 6620678u);
		codesByOperation.Add(RasterOperation.SRCINVERT, 6684742u);
		codesByOperation.Add(RasterOperation.SDPSONOX, 6756520u);
		codesByOperation.Add(RasterOperation.DSPDSONOXXN, 6838438u);
		codesByOperation.Add(RasterOperation.PDSXXN, 6881605u);
		codesByOperation.Add(RasterOperation.DPSAX, 6947305u);
		codesByOperation.Add(RasterOperation.PSDPSOAXXN, 7018378u);
		codesByOperation.Add(RasterOperation.SDPAX, 7078376u);
		codesByOperation.Add(RasterOperation.PDSPDOAXXN, 7149445u);
		codesByOperation.Add(RasterOperation.SDPSNOAX, 7216680u);
		// The key is the enum member spelled PDSxnan, the same member the forward block stores for
		// 7277669. Lookups compare the enum value, not its name, so the mixed casing changes
		// nothing at run time.
		codesByOperation.Add(RasterOperation.PDSxnan, 7277669u);
		codesByOperation.Add(RasterOperation.PDSANA, 7343301u);
		codesByOperation.Add(RasterOperation.SSDXPDXAXN, 7413084u);
		codesByOperation.Add(RasterOperation.SDPSXOX, 7472712u);
		codesByOperation.Add(RasterOperation.SDPNOAN, 7540264u);
		codesByOperation.Add(RasterOperation.DSPDXOX, 7603782u);
		codesByOperation.Add(RasterOperation.DSPNOAN, 7671334u);
		codesByOperation.Add(RasterOperation.SDPSNAOX, 7740200u);
		codesByOperation.Add(RasterOperation.DSAN, 7799014u);
		codesByOperation.Add(RasterOperation.PDSAX, 7864805u);
		codesByOperation.Add(RasterOperation.DSPDSOAXXN, 7935878u);
		codesByOperation.Add(RasterOperation.DPSDNOAX, 8003113u);
		codesByOperation.Add(RasterOperation.SDPXNAN, 8064104u);
		codesByOperation.Add(RasterOperation.SPDSNOAX, 8134180u);
		codesByOperation.Add(RasterOperation.DPSXNAN, 8195177u);
		codesByOperation.Add(RasterOperation.SPXDSXO, 8259925u);
		codesByOperation.Add(RasterOperation.DPSAAN, 8324041u);
		codesByOperation.Add(RasterOperation.DPSAA, 8389609u);
		codesByOperation.Add(RasterOperation.SPXDSXON, 8456565u);
		codesByOperation.Add(RasterOperation.DPSXNA, 8522825u);
		codesByOperation.Add(RasterOperation.SPDSNOAXN, 8592900u);
		codesByOperation.Add(RasterOperation.SDPXNA, 8653896u);
		codesByOperation.Add(RasterOperation.PDSPNOAXN, 8723973u);
		codesByOperation.Add(RasterOperation.DSPDSOAXX, 8787878u);
		codesByOperation.Add(RasterOperation.PDSAXN, 8847813u);
		codesByOperation.Add(RasterOperation.SRCAND, 8913094u);
		codesByOperation.Add(RasterOperation.SDPSNAOXN, 8985352u);
		codesByOperation.Add(RasterOperation.DSPNOA, 9047558u);
		codesByOperation.Add(RasterOperation.DSPDXOXN, 9111142u);
		codesByOperation.Add(RasterOperation.SDPNOA, 9178632u);
		codesByOperation.Add(RasterOperation.SDPSXOXN, 9242216u);
		codesByOperation.Add(RasterOperation.SSDXPDXAX, 9313660u);
		codesByOperation.Add(RasterOperation.PDSANAN, 9374949u);
		codesByOperation.Add(RasterOperation.PDSXNA, 9440325u);
		codesByOperation.Add(RasterOperation.SDPSNOAXN, 9510408u);
		codesByOperation.Add(RasterOperation.DPSDPOAXX, 9574313u);
		codesByOperation.Add(RasterOperation.SPDAXN, 9634244u);
		codesByOperation.Add(RasterOperation.PSDPSOAXX, 9705386u);
		codesByOperation.Add(RasterOperation.DPSAXN, 9765321u);
		codesByOperation.Add(RasterOperation.DPSXX, 9830761u);
		codesByOperation.Add(RasterOperation.PSDPSONOXX, 9918602u);
		codesByOperation.Add(RasterOperation.SDPSONOXN, 9967752u);
		codesByOperation.Add(RasterOperation.DSXN, 10027110u);
		codesByOperation.Add(RasterOperation.DPSNAX, 10094345u);
		codesByOperation.Add(RasterOperation.SDPSOAXN, 10160040u);
		codesByOperation.Add(RasterOperation.SPDNAX, 10225412u);
		codesByOperation.Add(RasterOperation.DSPDOAXN, 10291110u);
		codesByOperation.Add(RasterOperation.DSPDSAOXX, 10360550u);
		codesByOperation.Add(RasterOperation.PDSXAN, 10421061u);
		codesByOperation.Add(RasterOperation.DPA, 10485961u);
		codesByOperation.Add(RasterOperation.PDSPNAOXN, 10558213u);
		codesByOperation.Add(RasterOperation.DPSNOA, 10620425u);
		codesByOperation.Add(RasterOperation.DPSDXOXN, 10684009u);
		codesByOperation.Add(RasterOperation.PDSPONOXN, 10754181u);
		codesByOperation.Add(RasterOperation.PDXN, 10813541u);
		codesByOperation.Add(RasterOperation.DSPNAX, 10880774u);
		codesByOperation.Add(RasterOperation.PDSPOAXN, 10946469u);
		codesByOperation.Add(RasterOperation.DPSOA, 11010985u);
		codesByOperation.Add(RasterOperation.DPSOXN, 11075977u);
		codesByOperation.Add(RasterOperation.D, 11141161u);
		codesByOperation.Add(RasterOperation.DPSONO, 11208841u);
		codesByOperation.Add(RasterOperation.SPDSXAX, 11274052u);
		codesByOperation.Add(RasterOperation.DPSDAOXN, 11339497u);
		codesByOperation.Add(RasterOperation.DSPNAO, 11406086u);
		codesByOperation.Add(RasterOperation.DPNO, 11469353u);
		codesByOperation.Add(RasterOperation.PDSNOA, 11537925u);
		codesByOperation.Add(RasterOperation.PDSPXOXN, 11601509u);
		codesByOperation.Add(RasterOperation.SSPXDSXOX, 11671924u);
		codesByOperation.Add(RasterOperation.SDPANAN, 11734248u);
		codesByOperation.Add(RasterOperation.PSDNAX, 11798282u);
		codesByOperation.Add(RasterOperation.DPSDOAXN, 11863977u);
		codesByOperation.Add(RasterOperation.DPSDPAOXX, 11933417u);
		codesByOperation.Add(RasterOperation.SDPXAN, 11993928u);
		codesByOperation.Add(RasterOperation.PSDPXAX, 12060490u);
		codesByOperation.Add(RasterOperation.DSPDAOXN, 12125926u);
		codesByOperation.Add(RasterOperation.DPSNAO, 12192521u);
		codesByOperation.Add(RasterOperation.MERGEPAINT, 12255782u);
		codesByOperation.Add(RasterOperation.SPDSANAX, 12328164u);
		codesByOperation.Add(RasterOperation.SDXPDXAN, 12389757u);
		codesByOperation.Add(RasterOperation.DPSXO, 12452457u);
		codesByOperation.Add(RasterOperation.DPSANO, 12519625u);
		codesByOperation.Add(RasterOperation.MERGECOPY, 12583114u);
		codesByOperation.Add(RasterOperation.SPDSNAOXN, 12655364u);
		codesByOperation.Add(RasterOperation.SPDSONOXN, 12720260u);
		codesByOperation.Add(RasterOperation.PSXN, 12779626u);
		codesByOperation.Add(RasterOperation.SPDNOA, 12848644u);
		codesByOperation.Add(RasterOperation.SPDSXOXN, 12912228u);
		codesByOperation.Add(RasterOperation.SDPNAX, 12977928u);
		codesByOperation.Add(RasterOperation.PSDPOAXN, 13043626u);
		codesByOperation.Add(RasterOperation.SDPOA, 13108136u);
		codesByOperation.Add(RasterOperation.SPDOXN, 13173124u);
		codesByOperation.Add(RasterOperation.DPSDXAX, 13240137u);
		codesByOperation.Add(RasterOperation.SPDSAOXN, 13305572u);
		// Reverse entry for the SRCCOPY example: GetCode(RasterOperation.SRCCOPY) returns
		// 13369376, which TryGetOperation maps back to SRCCOPY.
		codesByOperation.Add(RasterOperation.SRCCOPY, 13369376u);
		codesByOperation.Add(RasterOperation.SDPONO, 13437064u);
		codesByOperation.Add(RasterOperation.SDPNAO, 13503240u);
		codesByOperation.Add(RasterOperation.SPNO, 13566500u);
		codesByOperation.Add(RasterOperation.PSDNOA, 13635082u);
		codesByOperation.Add(RasterOperation.PSDPXOXN, 13698666u);
		codesByOperation.Add(RasterOperation.PDSNAX, 13764357u);
		codesByOperation.Add(RasterOperation.SPDSOAXN, 13830052u);
		codesByOperation.Add(RasterOperation.SSPXPDXAX, 13901176u);
		codesByOperation.Add(RasterOperation.DPSANAN, 13962473u);
		codesByOperation.Add(RasterOperation.PSDPSAOXX, 14030570u);
		codesByOperation.Add(RasterOperation.DPSXAN, 14091081u);
		codesByOperation.Add(RasterOperation.PDSPXAX, 14157637u);
		codesByOperation.Add(RasterOperation.SDPSAOXN, 14223080u);
		codesByOperation.Add(RasterOperation.DPSDANAX, 14294249u);
		codesByOperation.Add(RasterOperation.SPXDSXAN, 14355829u);
		codesByOperation.Add(RasterOperation.SPDNAO, 14420740u);
		codesByOperation.Add(RasterOperation.SDNO, 14484008u);
		codesByOperation.Add(RasterOperation.SDPXO, 14549608u);
		codesByOperation.Add(RasterOperation.SDPANO, 14616776u);
		codesByOperation.Add(RasterOperation.PDSOA, 14680997u);
		codesByOperation.Add(RasterOperation.PDSOXN, 14745989u);
		codesByOperation.Add(RasterOperation.DSPDXAX, 14812998u);
		codesByOperation.Add(RasterOperation.PSDPAOXN, 14878442u);
		codesByOperation.Add(RasterOperation.SDPSXAX, 14944072u);
		codesByOperation.Add(RasterOperation.PDSPAOXN, 15009509u);
		codesByOperation.Add(RasterOperation.SDPSANAX, 15080680u);
		codesByOperation.Add(RasterOperation.SPXPDXAN, 15142265u);
		codesByOperation.Add(RasterOperation.SSPXDSXAX, 15211892u);
		codesByOperation.Add(RasterOperation.DSPDSANAXXN, 15293670u);
		codesByOperation.Add(RasterOperation.DPSAO, 15336169u);
		codesByOperation.Add(RasterOperation.DPSXNO, 15403081u);
		codesByOperation.Add(RasterOperation.SDPAO, 15467240u);
		codesByOperation.Add(RasterOperation.SDPXNO, 15534152u);
		codesByOperation.Add(RasterOperation.SRCPAINT, 15597702u);
		codesByOperation.Add(RasterOperation.SDPNOO, 15665672u);
		codesByOperation.Add(RasterOperation.PATCOPY, 15728673u);
		codesByOperation.Add(RasterOperation.PDSONO, 15796357u);
		codesByOperation.Add(RasterOperation.PDSNAO, 15862533u);
		codesByOperation.Add(RasterOperation.PSNO, 15925802u);
		codesByOperation.Add(RasterOperation.PSDNAO, 15993610u);
		codesByOperation.Add(RasterOperation.PDNO, 16056869u);
		codesByOperation.Add(RasterOperation.PDSXO, 16122469u);
		codesByOperation.Add(RasterOperation.PDSANO, 16189637u);
		codesByOperation.Add(RasterOperation.PDSAO, 16253669u);
		codesByOperation.Add(RasterOperation.PDSXNO, 16320581u);
		codesByOperation.Add(RasterOperation.DPO, 16384137u);
		codesByOperation.Add(RasterOperation.PATPAINT, 16452105u);
		codesByOperation.Add(RasterOperation.PSO, 16515210u);
		codesByOperation.Add(RasterOperation.PSDNOO, 16583178u);
		codesByOperation.Add(RasterOperation.DPSOO, 16646825u);
		// Last Add of the constructor. From here on, no shown code writes to either table, so
		// every later call only reads them.
		codesByOperation.Add(RasterOperation.WHITENESS, 16711778u);
	}

	/// <summary>
	/// Looks up a code and reports through its return value whether the code is known. The
	/// parameter is ref rather than out, so the caller must assign it before the call, and on a
	/// miss it keeps that value. Callers can use that preset as a fallback. Example: code 13369376
	/// sets operation to SRCCOPY and returns true; code 13369377 returns false and leaves operation
	/// as it was.
	/// </summary>
	public static bool TryGetOperation(ref RasterOperation operation, uint code)
	{
		// The match is on the exact 32-bit value. No bits are masked or shifted first, so a code
		// that differs from a listed one in any bit is treated as unknown.
		if (operationsByCode.ContainsKey(code))
		{
			// The indexer cannot throw here: the key was just confirmed present, and the table is
			// not changed after the static constructor. The check and the read are two separate
			// hash lookups of the same key.
			operation = operationsByCode[code];
			return true;
		}
		// Unknown code: return false without assigning, so the caller's value of operation
		// survives unchanged.
		return false;
	}

	/// <summary>
	/// Returns the code paired with an operation in the reverse table. Unlike TryGetOperation it
	/// has no miss path: an operation without an entry, such as an enum value cast from an integer
	/// no member uses, makes the indexer throw KeyNotFoundException. Example:
	/// GetCode(RasterOperation.WHITENESS) returns 16711778.
	/// </summary>
	public static uint GetCode(RasterOperation operation)
	{
		// This reads only codesByOperation. A pair edited in the forward block alone changes what
		// TryGetOperation produces, but not what this returns.
		return codesByOperation[operation];
	}

	/// <summary>
	/// Splits operations into two groups without touching either dictionary. It returns false for
	/// the sixteen operations listed in the switch and true for anything else. Adding a new pair to
	/// the tables therefore does not move it into the false group; only a new case label here does.
	/// Example: UsesPattern(RasterOperation.SRCCOPY) is false and
	/// UsesPattern(RasterOperation.PATCOPY) is true.
	/// </summary>
	public static bool UsesPattern(RasterOperation operation)
	{
		// The switch runs on the enum value itself, so it gives an answer even for values that
		// have no entry in either table, and it never throws.
		switch (operation)
		{
		// Sixteen stacked case labels fall through to one shared return. Their order does not
		// matter, and C# rejects a repeated label at compile time, so each operation can appear
		// only once.
		case RasterOperation.BLACKNESS:
		case RasterOperation.NOTSRCERASE:
		case RasterOperation.DSNA:
		case RasterOperation.NOTSRCCOPY:
		case RasterOperation.SRCERASE:
		case RasterOperation.DSTINVERT:
		case RasterOperation.SRCINVERT:
		case RasterOperation.DSAN:
		case RasterOperation.SRCAND:
		case RasterOperation.DSXN:
		// D is one of the listed labels and so gets false like the others in this group.
		case RasterOperation.D:
		case RasterOperation.MERGEPAINT:
		case RasterOperation.SRCCOPY:
		case RasterOperation.SDNO:
		case RasterOperation.SRCPAINT:
		// WHITENESS is the last label in the false group; with BLACKNESS it covers both ends of
		// the code range.
		case RasterOperation.WHITENESS:
			// Shared result for every label above: the operation is outside the group that
			// UsesPattern reports as true.
			return false;
		// Every other value lands here, including operations added to the enum later and values
		// outside its declared members. Such values are reported as true until a case label is
		// added above.
		default:
			return true;
		}
	}
}
