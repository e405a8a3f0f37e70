/*
 * Builds three lookup tables. Each one maps strings fetched from ResourceStrings2 by integer id to
 * TextRunInfo objects built from a string, a float and a second string. Every builder first writes
 * the same inherited settings: scaleX, a SetTolerance call, scaleY and scaleZ. It then fills a
 * Dictionary through a collection initializer, copies it into a non-generic Hashtable and returns
 * that table. Because all three builders write the same members, the values left on the object are
 * those of the builder called last; scaleX is the only one that differs between them. Nothing is
 * cached, so each call repeats every string lookup and allocates new tables.
 */
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Declares no fields of its own. scaleX, scaleY, scaleZ and SetTolerance all come from the
/// SettingsRegistry base, so every state change made here lands on inherited members. The three
/// builders are independent of each other and can be called in any order or more than once. Each
/// call overwrites the settings the previous call left behind. A caller that reads scaleX after
/// building two tables sees the second builder's value, not the value the first table was built
/// under.
/// </summary>
internal sealed class GlyphWidthTables : SettingsRegistry
{
	/// <summary>
	/// Produces the widest table of the three. Its first three entries pass string.Empty as the
	/// third constructor argument, where every later entry fetches one from ResourceStrings2. Keys
	/// must be unique, but third-argument ids may repeat: -922760096 and -922756900 each serve two
	/// entries. Key -923334665 appears only in this table, so a caller switching to the secondary
	/// or tertiary table gets null from the Hashtable indexer for it. The caller must cast each
	/// value from object to TextRunInfo, because Hashtable is not generic.
	/// </summary>
	public Hashtable BuildPrimaryTable()
	{
		// Sets the primary scaleX before any entry is created. The literal 569 used by many
		// entries below equals 1139 / 2 rounded down (569.5 truncated). The entries do not compute
		// this from scaleX, so changing 1139 here leaves every 569 literal unchanged; such
		// literals would need to be edited by hand to stay in step.
		scaleX = 1139f;
		// All three builders pass the same 2048f here. The same number also appears as a plain
		// float literal in several primary entries. Those literals are written out rather than
		// read back from this setting, so the two are linked only by value, not by code.
		SetTolerance(2048f);
		// scaleY gets 1638 in every builder. Only scaleX changes between the primary, secondary
		// and tertiary tables, so this line and the scaleZ line after it are identical across all
		// three methods.
		scaleY = 1638f;
		// scaleZ is set to the same negative value in all three builders. It is the last inherited
		// setting written before the table is constructed, which completes the same four-step
		// preamble that each builder runs in this order.
		scaleZ = -410f;
		// The collection initializer calls Dictionary.Add once per entry, in the order written. If
		// two GetString ids yield equal strings, Add throws ArgumentException and no table is
		// returned; a null key would throw ArgumentNullException. String keys compare ordinally
		// and case-sensitively. The Hashtable(IDictionary) constructor copies every pair, and the
		// Dictionary is then left unreferenced. In most entries the key id and the first
		// constructor argument id are the same, but not in all: the key -922766835 entry passes
		// -922766832 first. Code should therefore not assume a stored TextRunInfo's first string
		// equals its key.
		Hashtable hashtable = new Hashtable(new Dictionary<string, TextRunInfo>
		{
			{
				ResourceStrings2.GetString(-923334665),
				new TextRunInfo(ResourceStrings2.GetString(-923334665), 569f, string.Empty)
			},
			{
				ResourceStrings2.GetString(-922766740),
				new TextRunInfo(ResourceStrings2.GetString(-922766740), 569f, string.Empty)
			},
			{
				ResourceStrings2.GetString(-922766721),
				new TextRunInfo(ResourceStrings2.GetString(-922766721), 569f, string.Empty)
			},
			{
				ResourceStrings2.GetString(-923696180),
				new TextRunInfo(ResourceStrings2.GetString(-923696180), 569f, ResourceStrings2.GetString(-922766782))
			},
			{
				ResourceStrings2.GetString(-922766835),
				new TextRunInfo(ResourceStrings2.GetString(-922766832), 727f, ResourceStrings2.GetString(-922766364))
			},
			{
				ResourceStrings2.GetString(-923331296),
				new TextRunInfo(ResourceStrings2.GetString(-923331296), 0f, ResourceStrings2.GetString(-922766412))
			},
			{
				ResourceStrings2.GetString(-923331288),
				new TextRunInfo(ResourceStrings2.GetString(-923331288), 0f, ResourceStrings2.GetString(-922766085))
			},
			{
				ResourceStrings2.GetString(-923332447),
				new TextRunInfo(ResourceStrings2.GetString(-923332447), 1821f, ResourceStrings2.GetString(-922765586))
			},
			{
				ResourceStrings2.GetString(-922765456),
				new TextRunInfo(ResourceStrings2.GetString(-922765456), 1366f, ResourceStrings2.GetString(-922765501))
			},
			{
				ResourceStrings2.GetString(-923333390),
				new TextRunInfo(ResourceStrings2.GetString(-923333390), 391f, ResourceStrings2.GetString(-922760879))
			},
			{
				ResourceStrings2.GetString(-923333573),
				new TextRunInfo(ResourceStrings2.GetString(-923333573), 682f, ResourceStrings2.GetString(-922760954))
			},
			{
				ResourceStrings2.GetString(-923333629),
				new TextRunInfo(ResourceStrings2.GetString(-923333629), 682f, ResourceStrings2.GetString(-922760546))
			},
			{
				ResourceStrings2.GetString(-923336345),
				new TextRunInfo(ResourceStrings2.GetString(-923336345), 797f, ResourceStrings2.GetString(-922760203))
			},
			{
				ResourceStrings2.GetString(-923431416),
				new TextRunInfo(ResourceStrings2.GetString(-923431416), 1196f, ResourceStrings2.GetString(-922760434))
			},
			{
				ResourceStrings2.GetString(-923330500),
				new TextRunInfo(ResourceStrings2.GetString(-923330500), 569f, ResourceStrings2.GetString(-922759992))
			},
			{
				ResourceStrings2.GetString(-923331280),
				new TextRunInfo(ResourceStrings2.GetString(-923331280), 682f, ResourceStrings2.GetString(-922760096))
			},
			{
				ResourceStrings2.GetString(-923333581),
				new TextRunInfo(ResourceStrings2.GetString(-923333581), 569f, ResourceStrings2.GetString(-922760113))
			},
			{
				ResourceStrings2.GetString(-923309299),
				new TextRunInfo(ResourceStrings2.GetString(-923309299), 569f, ResourceStrings2.GetString(-922760145))
			},
			{
				ResourceStrings2.GetString(-923332216),
				new TextRunInfo(ResourceStrings2.GetString(-923332216), 0f, ResourceStrings2.GetString(-922760172))
			},
			{
				ResourceStrings2.GetString(-923326934),
				new TextRunInfo(ResourceStrings2.GetString(-923326934), 0f, ResourceStrings2.GetString(-922759426))
			},
			{
				ResourceStrings2.GetString(-923329917),
				new TextRunInfo(ResourceStrings2.GetString(-923329917), 0f, ResourceStrings2.GetString(-922759536))
			},
			{
				ResourceStrings2.GetString(-923347831),
				new TextRunInfo(ResourceStrings2.GetString(-923347831), 0f, ResourceStrings2.GetString(-922759319))
			},
			{
				ResourceStrings2.GetString(-923347823),
				new TextRunInfo(ResourceStrings2.GetString(-923347823), 0f, ResourceStrings2.GetString(-922762768))
			},
			{
				ResourceStrings2.GetString(-923417757),
				new TextRunInfo(ResourceStrings2.GetString(-923417757), 0f, ResourceStrings2.GetString(-922762870))
			},
			{
				ResourceStrings2.GetString(-923526696),
				new TextRunInfo(ResourceStrings2.GetString(-923526696), 0f, ResourceStrings2.GetString(-922762599))
			},
			{
				ResourceStrings2.GetString(-923396234),
				new TextRunInfo(ResourceStrings2.GetString(-923396234), 0f, ResourceStrings2.GetString(-922761994))
			},
			{
				ResourceStrings2.GetString(-923526752),
				new TextRunInfo(ResourceStrings2.GetString(-923526752), 0f, ResourceStrings2.GetString(-922762122))
			},
			{
				ResourceStrings2.GetString(-923526744),
				new TextRunInfo(ResourceStrings2.GetString(-923526744), 0f, ResourceStrings2.GetString(-922761600))
			},
			{
				ResourceStrings2.GetString(-923330392),
				new TextRunInfo(ResourceStrings2.GetString(-923330392), 569f, ResourceStrings2.GetString(-922756889))
			},
			{
				ResourceStrings2.GetString(-923309886),
				new TextRunInfo(ResourceStrings2.GetString(-923309886), 569f, ResourceStrings2.GetString(-922756900))
			},
			{
				ResourceStrings2.GetString(-922757047),
				new TextRunInfo(ResourceStrings2.GetString(-922757047), 569f, ResourceStrings2.GetString(-922756900))
			},
			{
				ResourceStrings2.GetString(-922757029),
				new TextRunInfo(ResourceStrings2.GetString(-922757029), 1196f, ResourceStrings2.GetString(-922757074))
			},
			{
				ResourceStrings2.GetString(-923302744),
				new TextRunInfo(ResourceStrings2.GetString(-923302744), 1196f, ResourceStrings2.GetString(-922756635))
			},
			{
				ResourceStrings2.GetString(-922756648),
				new TextRunInfo(ResourceStrings2.GetString(-922756648), 1196f, ResourceStrings2.GetString(-922756693))
			},
			{
				ResourceStrings2.GetString(-923391087),
				new TextRunInfo(ResourceStrings2.GetString(-923391087), 0f, ResourceStrings2.GetString(-922756764))
			},
			{
				ResourceStrings2.GetString(-923329230),
				new TextRunInfo(ResourceStrings2.GetString(-923329230), 2079f, ResourceStrings2.GetString(-922756537))
			},
			{
				ResourceStrings2.GetString(-923306869),
				new TextRunInfo(ResourceStrings2.GetString(-923306869), 1366f, ResourceStrings2.GetString(-922755778))
			},
			{
				ResourceStrings2.GetString(-923277291),
				new TextRunInfo(ResourceStrings2.GetString(-923277291), 1366f, ResourceStrings2.GetString(-922755393))
			},
			{
				ResourceStrings2.GetString(-923301322),
				new TextRunInfo(ResourceStrings2.GetString(-923301322), 1479f, ResourceStrings2.GetString(-922755273))
			},
			{
				ResourceStrings2.GetString(-923455177),
				new TextRunInfo(ResourceStrings2.GetString(-923455177), 1479f, ResourceStrings2.GetString(-922759141))
			},
			{
				ResourceStrings2.GetString(-923320014),
				new TextRunInfo(ResourceStrings2.GetString(-923320014), 1366f, ResourceStrings2.GetString(-922758411))
			},
			{
				ResourceStrings2.GetString(-923330711),
				new TextRunInfo(ResourceStrings2.GetString(-923330711), 1251f, ResourceStrings2.GetString(-922758468))
			},
			{
				ResourceStrings2.GetString(-923316585),
				new TextRunInfo(ResourceStrings2.GetString(-923316585), 1593f, ResourceStrings2.GetString(-922758530))
			},
			{
				ResourceStrings2.GetString(-923394467),
				new TextRunInfo(ResourceStrings2.GetString(-923394467), 1479f, ResourceStrings2.GetString(-922758376))
			},
			{
				ResourceStrings2.GetString(-923331013),
				new TextRunInfo(ResourceStrings2.GetString(-923331013), 569f, ResourceStrings2.GetString(-922757982))
			},
			{
				ResourceStrings2.GetString(-923455169),
				new TextRunInfo(ResourceStrings2.GetString(-923455169), 1024f, ResourceStrings2.GetString(-922758016))
			},
			{
				ResourceStrings2.GetString(-923455225),
				new TextRunInfo(ResourceStrings2.GetString(-923455225), 1366f, ResourceStrings2.GetString(-922757650))
			},
			{
				ResourceStrings2.GetString(-923300909),
				new TextRunInfo(ResourceStrings2.GetString(-923300909), 0f, ResourceStrings2.GetString(-922757759))
			},
			{
				ResourceStrings2.GetString(-923394475),
				new TextRunInfo(ResourceStrings2.GetString(-923394475), 1706f, ResourceStrings2.GetString(-922757770))
			},
			{
				ResourceStrings2.GetString(-923338889),
				new TextRunInfo(ResourceStrings2.GetString(-923338889), 1479f, ResourceStrings2.GetString(-922757386))
			},
			{
				ResourceStrings2.GetString(-923455217),
				new TextRunInfo(ResourceStrings2.GetString(-923455217), 1593f, ResourceStrings2.GetString(-922757444))
			},
			{
				ResourceStrings2.GetString(-923398659),
				new TextRunInfo(ResourceStrings2.GetString(-923398659), 1366f, ResourceStrings2.GetString(-922757275))
			},
			{
				ResourceStrings2.GetString(-923455209),
				new TextRunInfo(ResourceStrings2.GetString(-923455209), 1593f, ResourceStrings2.GetString(-922752846))
			},
			{
				ResourceStrings2.GetString(-923455201),
				new TextRunInfo(ResourceStrings2.GetString(-923455201), 1479f, ResourceStrings2.GetString(-922752708))
			},
			{
				ResourceStrings2.GetString(-923454745),
				new TextRunInfo(ResourceStrings2.GetString(-923454745), 1366f, ResourceStrings2.GetString(-922752495))
			},
			{
				ResourceStrings2.GetString(-923324919),
				new TextRunInfo(ResourceStrings2.GetString(-923324919), 1251f, ResourceStrings2.GetString(-922751939))
			},
			{
				ResourceStrings2.GetString(-923454737),
				new TextRunInfo(ResourceStrings2.GetString(-923454737), 1479f, ResourceStrings2.GetString(-922751499))
			},
			{
				ResourceStrings2.GetString(-923394515),
				new TextRunInfo(ResourceStrings2.GetString(-923394515), 1366f, ResourceStrings2.GetString(-922751712))
			},
			{
				ResourceStrings2.GetString(-923454729),
				new TextRunInfo(ResourceStrings2.GetString(-923454729), 1933f, ResourceStrings2.GetString(-922751240))
			},
			{
				ResourceStrings2.GetString(-923316904),
				new TextRunInfo(ResourceStrings2.GetString(-923316904), 1366f, ResourceStrings2.GetString(-922751487))
			},
			{
				ResourceStrings2.GetString(-923454721),
				new TextRunInfo(ResourceStrings2.GetString(-923454721), 1366f, ResourceStrings2.GetString(-922751123))
			},
			{
				ResourceStrings2.GetString(-923394491),
				new TextRunInfo(ResourceStrings2.GetString(-923394491), 1251f, ResourceStrings2.GetString(-922751219))
			},
			{
				ResourceStrings2.GetString(-923276259),
				new TextRunInfo(ResourceStrings2.GetString(-923276259), 569f, ResourceStrings2.GetString(-922754897))
			},
			{
				ResourceStrings2.GetString(-923277056),
				new TextRunInfo(ResourceStrings2.GetString(-923277056), 569f, ResourceStrings2.GetString(-922754969))
			},
			{
				ResourceStrings2.GetString(-923330056),
				new TextRunInfo(ResourceStrings2.GetString(-923330056), 569f, ResourceStrings2.GetString(-922755003))
			},
			{
				ResourceStrings2.GetString(-923319957),
				new TextRunInfo(ResourceStrings2.GetString(-923319957), 961f, ResourceStrings2.GetString(-922755024))
			},
			{
				ResourceStrings2.GetString(-923315047),
				new TextRunInfo(ResourceStrings2.GetString(-923315047), 0f, ResourceStrings2.GetString(-922754561))
			},
			{
				ResourceStrings2.GetString(-922754598),
				new TextRunInfo(ResourceStrings2.GetString(-922754598), 682f, ResourceStrings2.GetString(-922754654))
			},
			{
				ResourceStrings2.GetString(-923394499),
				new TextRunInfo(ResourceStrings2.GetString(-923394499), 0f, ResourceStrings2.GetString(-922754688))
			},
			{
				ResourceStrings2.GetString(-923392289),
				new TextRunInfo(ResourceStrings2.GetString(-923392289), 0f, ResourceStrings2.GetString(-922754131))
			},
			{
				ResourceStrings2.GetString(-923349898),
				new TextRunInfo(ResourceStrings2.GetString(-923349898), 1024f, ResourceStrings2.GetString(-922753869))
			},
			{
				ResourceStrings2.GetString(-923349890),
				new TextRunInfo(ResourceStrings2.GetString(-923349890), 0f, ResourceStrings2.GetString(-922753607))
			},
			{
				ResourceStrings2.GetString(-923454877),
				new TextRunInfo(ResourceStrings2.GetString(-923454877), 0f, ResourceStrings2.GetString(-922753397))
			},
			{
				ResourceStrings2.GetString(-923399063),
				new TextRunInfo(ResourceStrings2.GetString(-923399063), 569f, ResourceStrings2.GetString(-922753121))
			},
			{
				ResourceStrings2.GetString(-923336163),
				new TextRunInfo(ResourceStrings2.GetString(-923336163), 0f, ResourceStrings2.GetString(-922748679))
			},
			{
				ResourceStrings2.GetString(-923394523),
				new TextRunInfo(ResourceStrings2.GetString(-923394523), 0f, ResourceStrings2.GetString(-922748603))
			},
			{
				ResourceStrings2.GetString(-923305516),
				new TextRunInfo(ResourceStrings2.GetString(-923305516), 455f, ResourceStrings2.GetString(-922748238))
			},
			{
				ResourceStrings2.GetString(-923454869),
				new TextRunInfo(ResourceStrings2.GetString(-923454869), 455f, ResourceStrings2.GetString(-922748300))
			},
			{
				ResourceStrings2.GetString(-923332529),
				new TextRunInfo(ResourceStrings2.GetString(-923332529), 1024f, ResourceStrings2.GetString(-922747956))
			},
			{
				ResourceStrings2.GetString(-923305508),
				new TextRunInfo(ResourceStrings2.GetString(-923305508), 455f, ResourceStrings2.GetString(-922748049))
			},
			{
				ResourceStrings2.GetString(-923292522),
				new TextRunInfo(ResourceStrings2.GetString(-923292522), 1706f, ResourceStrings2.GetString(-922748083))
			},
			{
				ResourceStrings2.GetString(-923454861),
				new TextRunInfo(ResourceStrings2.GetString(-923454861), 0f, ResourceStrings2.GetString(-922747857))
			},
			{
				ResourceStrings2.GetString(-923459616),
				new TextRunInfo(ResourceStrings2.GetString(-923459616), 0f, ResourceStrings2.GetString(-922747547))
			},
			{
				ResourceStrings2.GetString(-923300901),
				new TextRunInfo(ResourceStrings2.GetString(-923300901), 0f, ResourceStrings2.GetString(-922747296))
			},
			{
				ResourceStrings2.GetString(-923454853),
				new TextRunInfo(ResourceStrings2.GetString(-923454853), 0f, ResourceStrings2.GetString(-922747061))
			},
			{
				ResourceStrings2.GetString(-923392297),
				new TextRunInfo(ResourceStrings2.GetString(-923392297), 682f, ResourceStrings2.GetString(-922750883))
			},
			{
				ResourceStrings2.GetString(-923338919),
				new TextRunInfo(ResourceStrings2.GetString(-923338919), 1024f, ResourceStrings2.GetString(-922750548))
			},
			{
				ResourceStrings2.GetString(-923305564),
				new TextRunInfo(ResourceStrings2.GetString(-923305564), 569f, ResourceStrings2.GetString(-922749972))
			},
			{
				ResourceStrings2.GetString(-923454909),
				new TextRunInfo(ResourceStrings2.GetString(-923454909), 0f, ResourceStrings2.GetString(-922750122))
			},
			{
				ResourceStrings2.GetString(-923394507),
				new TextRunInfo(ResourceStrings2.GetString(-923394507), 1024f, ResourceStrings2.GetString(-922749807))
			},
			{
				ResourceStrings2.GetString(-923454901),
				new TextRunInfo(ResourceStrings2.GetString(-923454901), 1479f, ResourceStrings2.GetString(-922749909))
			},
			{
				ResourceStrings2.GetString(-923320733),
				new TextRunInfo(ResourceStrings2.GetString(-923320733), 1024f, ResourceStrings2.GetString(-922749509))
			},
			{
				ResourceStrings2.GetString(-923301314),
				new TextRunInfo(ResourceStrings2.GetString(-923301314), 1024f, ResourceStrings2.GetString(-922749689))
			},
			{
				ResourceStrings2.GetString(-923394483),
				new TextRunInfo(ResourceStrings2.GetString(-923394483), 1024f, ResourceStrings2.GetString(-922749355))
			},
			{
				ResourceStrings2.GetString(-923326331),
				new TextRunInfo(ResourceStrings2.GetString(-923326331), 684f, ResourceStrings2.GetString(-922748932))
			},
			{
				ResourceStrings2.GetString(-923305665),
				new TextRunInfo(ResourceStrings2.GetString(-923305665), 532f, ResourceStrings2.GetString(-922875803))
			},
			{
				ResourceStrings2.GetString(-923316977),
				new TextRunInfo(ResourceStrings2.GetString(-923316977), 684f, ResourceStrings2.GetString(-922875840))
			},
			{
				ResourceStrings2.GetString(-923709069),
				new TextRunInfo(ResourceStrings2.GetString(-923709069), 1196f, ResourceStrings2.GetString(-922875148))
			},
			{
				ResourceStrings2.GetString(-922875390),
				new TextRunInfo(ResourceStrings2.GetString(-922875390), 682f, ResourceStrings2.GetString(-922875371))
			},
			{
				ResourceStrings2.GetString(-922874919),
				new TextRunInfo(ResourceStrings2.GetString(-922874919), 0f, ResourceStrings2.GetString(-922874964))
			},
			{
				ResourceStrings2.GetString(-922874830),
				new TextRunInfo(ResourceStrings2.GetString(-922874830), 0f, ResourceStrings2.GetString(-922874875))
			},
			{
				ResourceStrings2.GetString(-922874288),
				new TextRunInfo(ResourceStrings2.GetString(-922874288), 0f, ResourceStrings2.GetString(-922874333))
			},
			{
				ResourceStrings2.GetString(-922874111),
				new TextRunInfo(ResourceStrings2.GetString(-922874111), 0f, ResourceStrings2.GetString(-922874092))
			},
			{
				ResourceStrings2.GetString(-922877848),
				new TextRunInfo(ResourceStrings2.GetString(-922877848), 532f, ResourceStrings2.GetString(-922877829))
			},
			{
				ResourceStrings2.GetString(-922877890),
				new TextRunInfo(ResourceStrings2.GetString(-922877890), 0f, ResourceStrings2.GetString(-922877951))
			},
			{
				ResourceStrings2.GetString(-922877026),
				new TextRunInfo(ResourceStrings2.GetString(-922877026), 682f, ResourceStrings2.GetString(-922877087))
			},
			{
				ResourceStrings2.GetString(-922877149),
				new TextRunInfo(ResourceStrings2.GetString(-922877149), 1509f, ResourceStrings2.GetString(-922877130))
			},
			{
				ResourceStrings2.GetString(-922876579),
				new TextRunInfo(ResourceStrings2.GetString(-922876579), 758f, ResourceStrings2.GetString(-922876640))
			},
			{
				ResourceStrings2.GetString(-922875982),
				new TextRunInfo(ResourceStrings2.GetString(-922875982), 0f, ResourceStrings2.GetString(-922876027))
			},
			{
				ResourceStrings2.GetString(-922876124),
				new TextRunInfo(ResourceStrings2.GetString(-922876124), 1196f, ResourceStrings2.GetString(-922876105))
			},
			{
				ResourceStrings2.GetString(-922876132),
				new TextRunInfo(ResourceStrings2.GetString(-922876132), 682f, ResourceStrings2.GetString(-922760096))
			},
			{
				ResourceStrings2.GetString(-922871569),
				new TextRunInfo(ResourceStrings2.GetString(-922871569), 1509f, ResourceStrings2.GetString(-922871566))
			},
			{
				ResourceStrings2.GetString(-922871070),
				new TextRunInfo(ResourceStrings2.GetString(-922871070), 1131f, ResourceStrings2.GetString(-922871051))
			},
			{
				ResourceStrings2.GetString(-922871088),
				new TextRunInfo(ResourceStrings2.GetString(-922871088), 819f, ResourceStrings2.GetString(-922871133))
			},
			{
				ResourceStrings2.GetString(-922870828),
				new TextRunInfo(ResourceStrings2.GetString(-922870828), 1124f, ResourceStrings2.GetString(-922870873))
			},
			{
				ResourceStrings2.GetString(-922870918),
				new TextRunInfo(ResourceStrings2.GetString(-922870918), 682f, ResourceStrings2.GetString(-922870963))
			},
			{
				ResourceStrings2.GetString(-922870662),
				new TextRunInfo(ResourceStrings2.GetString(-922870662), 682f, ResourceStrings2.GetString(-922870707))
			},
			{
				ResourceStrings2.GetString(-922870028),
				new TextRunInfo(ResourceStrings2.GetString(-922870028), 682f, ResourceStrings2.GetString(-922870073))
			},
			{
				ResourceStrings2.GetString(-922870101),
				new TextRunInfo(ResourceStrings2.GetString(-922870101), 1180f, ResourceStrings2.GetString(-922870082))
			},
			{
				ResourceStrings2.GetString(-922869767),
				new TextRunInfo(ResourceStrings2.GetString(-922869767), 1100f, ResourceStrings2.GetString(-922869812))
			},
			{
				ResourceStrings2.GetString(-922869942),
				new TextRunInfo(ResourceStrings2.GetString(-922869942), 682f, ResourceStrings2.GetString(-922869923))
			},
			{
				ResourceStrings2.GetString(-922869957),
				new TextRunInfo(ResourceStrings2.GetString(-922869957), 682f, ResourceStrings2.GetString(-922870002))
			},
			{
				ResourceStrings2.GetString(-922873733),
				new TextRunInfo(ResourceStrings2.GetString(-922873733), 682f, ResourceStrings2.GetString(-922873778))
			},
			{
				ResourceStrings2.GetString(-922873825),
				new TextRunInfo(ResourceStrings2.GetString(-922873825), 748f, ResourceStrings2.GetString(-922873374))
			},
			{
				ResourceStrings2.GetString(-922873587),
				new TextRunInfo(ResourceStrings2.GetString(-922873587), 0f, ResourceStrings2.GetString(-922873584))
			},
			{
				ResourceStrings2.GetString(-922873209),
				new TextRunInfo(ResourceStrings2.GetString(-922873209), 1708f, ResourceStrings2.GetString(-922873206))
			},
			{
				ResourceStrings2.GetString(-922872879),
				new TextRunInfo(ResourceStrings2.GetString(-922872879), 1708f, ResourceStrings2.GetString(-922872924))
			},
			{
				ResourceStrings2.GetString(-922872754),
				new TextRunInfo(ResourceStrings2.GetString(-922872754), 1708f, ResourceStrings2.GetString(-922872751))
			},
			{
				ResourceStrings2.GetString(-922872213),
				new TextRunInfo(ResourceStrings2.GetString(-922872213), 1251f, ResourceStrings2.GetString(-922872194))
			},
			{
				ResourceStrings2.GetString(-922872021),
				new TextRunInfo(ResourceStrings2.GetString(-922872021), 1366f, ResourceStrings2.GetString(-922872002))
			},
			{
				ResourceStrings2.GetString(-922867565),
				new TextRunInfo(ResourceStrings2.GetString(-922867565), 1366f, ResourceStrings2.GetString(-922867610))
			},
			{
				ResourceStrings2.GetString(-922867262),
				new TextRunInfo(ResourceStrings2.GetString(-922867262), 1366f, ResourceStrings2.GetString(-922867243))
			},
			{
				ResourceStrings2.GetString(-922867446),
				new TextRunInfo(ResourceStrings2.GetString(-922867446), 1366f, ResourceStrings2.GetString(-922867427))
			},
			{
				ResourceStrings2.GetString(-922866729),
				new TextRunInfo(ResourceStrings2.GetString(-922866729), 1366f, ResourceStrings2.GetString(-922866726))
			},
			{
				ResourceStrings2.GetString(-922866925),
				new TextRunInfo(ResourceStrings2.GetString(-922866925), 1366f, ResourceStrings2.GetString(-922866458))
			},
			{
				ResourceStrings2.GetString(-922866260),
				new TextRunInfo(ResourceStrings2.GetString(-922866260), 2048f, ResourceStrings2.GetString(-922866241))
			},
			{
				ResourceStrings2.GetString(-922866377),
				new TextRunInfo(ResourceStrings2.GetString(-922866377), 1479f, ResourceStrings2.GetString(-922866374))
			},
			{
				ResourceStrings2.GetString(-922865838),
				new TextRunInfo(ResourceStrings2.GetString(-922865838), 1366f, ResourceStrings2.GetString(-922865883))
			},
			{
				ResourceStrings2.GetString(-922869568),
				new TextRunInfo(ResourceStrings2.GetString(-922869568), 1366f, ResourceStrings2.GetString(-922869549))
			},
			{
				ResourceStrings2.GetString(-922869691),
				new TextRunInfo(ResourceStrings2.GetString(-922869691), 1366f, ResourceStrings2.GetString(-922869688))
			},
			{
				ResourceStrings2.GetString(-922869293),
				new TextRunInfo(ResourceStrings2.GetString(-922869293), 1366f, ResourceStrings2.GetString(-922869338))
			},
			{
				ResourceStrings2.GetString(-922869467),
				new TextRunInfo(ResourceStrings2.GetString(-922869467), 569f, ResourceStrings2.GetString(-922869464))
			},
			{
				ResourceStrings2.GetString(-922869013),
				new TextRunInfo(ResourceStrings2.GetString(-922869013), 569f, ResourceStrings2.GetString(-922868994))
			},
			{
				ResourceStrings2.GetString(-922869113),
				new TextRunInfo(ResourceStrings2.GetString(-922869113), 569f, ResourceStrings2.GetString(-922869110))
			},
			{
				ResourceStrings2.GetString(-922869204),
				new TextRunInfo(ResourceStrings2.GetString(-922869204), 569f, ResourceStrings2.GetString(-922869185))
			},
			{
				ResourceStrings2.GetString(-922868777),
				new TextRunInfo(ResourceStrings2.GetString(-922868777), 1479f, ResourceStrings2.GetString(-922868774))
			},
			{
				ResourceStrings2.GetString(-922868603),
				new TextRunInfo(ResourceStrings2.GetString(-922868603), 1479f, ResourceStrings2.GetString(-922868600))
			},
			{
				ResourceStrings2.GetString(-922868329),
				new TextRunInfo(ResourceStrings2.GetString(-922868329), 1593f, ResourceStrings2.GetString(-922868326))
			},
			{
				ResourceStrings2.GetString(-922868185),
				new TextRunInfo(ResourceStrings2.GetString(-922868185), 1593f, ResourceStrings2.GetString(-922868182))
			},
			{
				ResourceStrings2.GetString(-922863362),
				new TextRunInfo(ResourceStrings2.GetString(-922863362), 1593f, ResourceStrings2.GetString(-922863423))
			},
			{
				ResourceStrings2.GetString(-922863250),
				new TextRunInfo(ResourceStrings2.GetString(-922863250), 1593f, ResourceStrings2.GetString(-922863247))
			},
			{
				ResourceStrings2.GetString(-922862700),
				new TextRunInfo(ResourceStrings2.GetString(-922862700), 1593f, ResourceStrings2.GetString(-922862745))
			},
			{
				ResourceStrings2.GetString(-922862536),
				new TextRunInfo(ResourceStrings2.GetString(-922862536), 1196f, ResourceStrings2.GetString(-922862581))
			},
			{
				ResourceStrings2.GetString(-922862152),
				new TextRunInfo(ResourceStrings2.GetString(-922862152), 1593f, ResourceStrings2.GetString(-922862197))
			},
			{
				ResourceStrings2.GetString(-922861627),
				new TextRunInfo(ResourceStrings2.GetString(-922861627), 1479f, ResourceStrings2.GetString(-922861624))
			},
			{
				ResourceStrings2.GetString(-922865433),
				new TextRunInfo(ResourceStrings2.GetString(-922865433), 1479f, ResourceStrings2.GetString(-922865430))
			},
			{
				ResourceStrings2.GetString(-922865664),
				new TextRunInfo(ResourceStrings2.GetString(-922865664), 1479f, ResourceStrings2.GetString(-922865645))
			},
			{
				ResourceStrings2.GetString(-922865406),
				new TextRunInfo(ResourceStrings2.GetString(-922865406), 1479f, ResourceStrings2.GetString(-922865387))
			},
			{
				ResourceStrings2.GetString(-922865096),
				new TextRunInfo(ResourceStrings2.GetString(-922865096), 1366f, ResourceStrings2.GetString(-922865141))
			},
			{
				ResourceStrings2.GetString(-922864746),
				new TextRunInfo(ResourceStrings2.GetString(-922864746), 1366f, ResourceStrings2.GetString(-922864743))
			},
			{
				ResourceStrings2.GetString(-922864471),
				new TextRunInfo(ResourceStrings2.GetString(-922864471), 1251f, ResourceStrings2.GetString(-922864452))
			},
			{
				ResourceStrings2.GetString(-922863929),
				new TextRunInfo(ResourceStrings2.GetString(-922863929), 0f, ResourceStrings2.GetString(-922863926))
			},
			{
				ResourceStrings2.GetString(-922859318),
				new TextRunInfo(ResourceStrings2.GetString(-922859318), 0f, ResourceStrings2.GetString(-922859299))
			},
			{
				ResourceStrings2.GetString(-922858844),
				new TextRunInfo(ResourceStrings2.GetString(-922858844), 0f, ResourceStrings2.GetString(-922858825))
			},
			{
				ResourceStrings2.GetString(-922858345),
				new TextRunInfo(ResourceStrings2.GetString(-922858345), 0f, ResourceStrings2.GetString(-922858342))
			},
			{
				ResourceStrings2.GetString(-922857488),
				new TextRunInfo(ResourceStrings2.GetString(-922857488), 0f, ResourceStrings2.GetString(-922857533))
			},
			{
				ResourceStrings2.GetString(-922861145),
				new TextRunInfo(ResourceStrings2.GetString(-922861145), 0f, ResourceStrings2.GetString(-922861142))
			},
			{
				ResourceStrings2.GetString(-922860772),
				new TextRunInfo(ResourceStrings2.GetString(-922860772), 1821f, ResourceStrings2.GetString(-922860305))
			},
			{
				ResourceStrings2.GetString(-922859945),
				new TextRunInfo(ResourceStrings2.GetString(-922859945), 1024f, ResourceStrings2.GetString(-922859942))
			},
			{
				ResourceStrings2.GetString(-922855276),
				new TextRunInfo(ResourceStrings2.GetString(-922855276), 0f, ResourceStrings2.GetString(-922855321))
			},
			{
				ResourceStrings2.GetString(-922855089),
				new TextRunInfo(ResourceStrings2.GetString(-922855089), 0f, ResourceStrings2.GetString(-922855086))
			},
			{
				ResourceStrings2.GetString(-922854911),
				new TextRunInfo(ResourceStrings2.GetString(-922854911), 0f, ResourceStrings2.GetString(-922854892))
			},
			{
				ResourceStrings2.GetString(-922854180),
				new TextRunInfo(ResourceStrings2.GetString(-922854180), 0f, ResourceStrings2.GetString(-922854225))
			},
			{
				ResourceStrings2.GetString(-922854037),
				new TextRunInfo(ResourceStrings2.GetString(-922854037), 569f, ResourceStrings2.GetString(-922854018))
			},
			{
				ResourceStrings2.GetString(-922854095),
				new TextRunInfo(ResourceStrings2.GetString(-922854095), 569f, ResourceStrings2.GetString(-922854140))
			},
			{
				ResourceStrings2.GetString(-922853683),
				new TextRunInfo(ResourceStrings2.GetString(-922853683), 569f, ResourceStrings2.GetString(-922853680))
			},
			{
				ResourceStrings2.GetString(-922853774),
				new TextRunInfo(ResourceStrings2.GetString(-922853774), 569f, ResourceStrings2.GetString(-922853819))
			},
			{
				ResourceStrings2.GetString(-922853859),
				new TextRunInfo(ResourceStrings2.GetString(-922853859), 0f, ResourceStrings2.GetString(-922853408))
			},
			{
				ResourceStrings2.GetString(-922857371),
				new TextRunInfo(ResourceStrings2.GetString(-922857371), 0f, ResourceStrings2.GetString(-922857368))
			},
			{
				ResourceStrings2.GetString(-922856729),
				new TextRunInfo(ResourceStrings2.GetString(-922856729), 0f, ResourceStrings2.GetString(-922856726))
			},
			{
				ResourceStrings2.GetString(-922856503),
				new TextRunInfo(ResourceStrings2.GetString(-922856503), 0f, ResourceStrings2.GetString(-922856484))
			},
			{
				ResourceStrings2.GetString(-922856318),
				new TextRunInfo(ResourceStrings2.GetString(-922856318), 0f, ResourceStrings2.GetString(-922856299))
			},
			{
				ResourceStrings2.GetString(-922856108),
				new TextRunInfo(ResourceStrings2.GetString(-922856108), 0f, ResourceStrings2.GetString(-922856153))
			},
			{
				ResourceStrings2.GetString(-922855524),
				new TextRunInfo(ResourceStrings2.GetString(-922855524), 0f, ResourceStrings2.GetString(-922855569))
			},
			{
				ResourceStrings2.GetString(-922851294),
				new TextRunInfo(ResourceStrings2.GetString(-922851294), 1124f, ResourceStrings2.GetString(-922851275))
			},
			{
				ResourceStrings2.GetString(-922850866),
				new TextRunInfo(ResourceStrings2.GetString(-922850866), 1251f, ResourceStrings2.GetString(-922850863))
			},
			{
				ResourceStrings2.GetString(-922850743),
				new TextRunInfo(ResourceStrings2.GetString(-922850743), 0f, ResourceStrings2.GetString(-922850724))
			},
			{
				ResourceStrings2.GetString(-922850437),
				new TextRunInfo(ResourceStrings2.GetString(-922850437), 0f, ResourceStrings2.GetString(-922850482))
			},
			{
				ResourceStrings2.GetString(-922850188),
				new TextRunInfo(ResourceStrings2.GetString(-922850188), 0f, ResourceStrings2.GetString(-922850233))
			},
			{
				ResourceStrings2.GetString(-922849979),
				new TextRunInfo(ResourceStrings2.GetString(-922849979), 0f, ResourceStrings2.GetString(-922849976))
			},
			{
				ResourceStrings2.GetString(-922849717),
				new TextRunInfo(ResourceStrings2.GetString(-922849717), 1024f, ResourceStrings2.GetString(-922849698))
			},
			{
				ResourceStrings2.GetString(-922849449),
				new TextRunInfo(ResourceStrings2.GetString(-922849449), 0f, ResourceStrings2.GetString(-922849446))
			},
			{
				ResourceStrings2.GetString(-922853361),
				new TextRunInfo(ResourceStrings2.GetString(-922853361), 1024f, ResourceStrings2.GetString(-922853358))
			},
			{
				ResourceStrings2.GetString(-922852633),
				new TextRunInfo(ResourceStrings2.GetString(-922852633), 569f, ResourceStrings2.GetString(-922852631))
			},
			{
				ResourceStrings2.GetString(-922852649),
				new TextRunInfo(ResourceStrings2.GetString(-922852649), 2048f, ResourceStrings2.GetString(-922852647))
			},
			{
				ResourceStrings2.GetString(-922852458),
				new TextRunInfo(ResourceStrings2.GetString(-922852458), 1933f, ResourceStrings2.GetString(-922852456))
			},
			{
				ResourceStrings2.GetString(-922851991),
				new TextRunInfo(ResourceStrings2.GetString(-922851991), 1366f, ResourceStrings2.GetString(-922851973))
			},
			{
				ResourceStrings2.GetString(-922851629),
				new TextRunInfo(ResourceStrings2.GetString(-922851629), 682f, ResourceStrings2.GetString(-922851675))
			},
			{
				ResourceStrings2.GetString(-922851741),
				new TextRunInfo(ResourceStrings2.GetString(-922851741), 682f, ResourceStrings2.GetString(-922851723))
			},
			{
				ResourceStrings2.GetString(-922851452),
				new TextRunInfo(ResourceStrings2.GetString(-922851452), 682f, ResourceStrings2.GetString(-922851434))
			},
			{
				ResourceStrings2.GetString(-922847029),
				new TextRunInfo(ResourceStrings2.GetString(-922847029), 0f, ResourceStrings2.GetString(-922847012))
			},
			{
				ResourceStrings2.GetString(-922847047),
				new TextRunInfo(ResourceStrings2.GetString(-922847047), 2048f, ResourceStrings2.GetString(-922847094))
			},
			{
				ResourceStrings2.GetString(-922847128),
				new TextRunInfo(ResourceStrings2.GetString(-922847128), 455f, ResourceStrings2.GetString(-922847111))
			},
			{
				ResourceStrings2.GetString(-922847208),
				new TextRunInfo(ResourceStrings2.GetString(-922847208), 455f, ResourceStrings2.GetString(-922846743))
			},
			{
				ResourceStrings2.GetString(-922846838),
				new TextRunInfo(ResourceStrings2.GetString(-922846838), 455f, ResourceStrings2.GetString(-922846821))
			},
			{
				ResourceStrings2.GetString(-922846916),
				new TextRunInfo(ResourceStrings2.GetString(-922846916), 682f, ResourceStrings2.GetString(-922846963))
			},
			{
				ResourceStrings2.GetString(-922846571),
				new TextRunInfo(ResourceStrings2.GetString(-922846571), 682f, ResourceStrings2.GetString(-922846618))
			},
			{
				ResourceStrings2.GetString(-922846696),
				new TextRunInfo(ResourceStrings2.GetString(-922846696), 682f, ResourceStrings2.GetString(-922846231))
			},
			{
				ResourceStrings2.GetString(-922846355),
				new TextRunInfo(ResourceStrings2.GetString(-922846355), 717f, ResourceStrings2.GetString(-922846338))
			},
			{
				ResourceStrings2.GetString(-922845965),
				new TextRunInfo(ResourceStrings2.GetString(-922845965), 2048f, ResourceStrings2.GetString(-922846012))
			},
			{
				ResourceStrings2.GetString(-922846063),
				new TextRunInfo(ResourceStrings2.GetString(-922846063), 682f, ResourceStrings2.GetString(-922846110))
			},
			{
				ResourceStrings2.GetString(-922846113),
				new TextRunInfo(ResourceStrings2.GetString(-922846113), 682f, ResourceStrings2.GetString(-922846176))
			},
			{
				ResourceStrings2.GetString(-922845723),
				new TextRunInfo(ResourceStrings2.GetString(-922845723), 0f, ResourceStrings2.GetString(-922845706))
			},
			{
				ResourceStrings2.GetString(-922845548),
				new TextRunInfo(ResourceStrings2.GetString(-922845548), 2048f, ResourceStrings2.GetString(-922845595))
			},
			{
				ResourceStrings2.GetString(-922845207),
				new TextRunInfo(ResourceStrings2.GetString(-922845207), 1060f, ResourceStrings2.GetString(-922845190))
			},
			{
				ResourceStrings2.GetString(-922845275),
				new TextRunInfo(ResourceStrings2.GetString(-922845275), 1024f, ResourceStrings2.GetString(-922845258))
			},
			{
				ResourceStrings2.GetString(-922849039),
				new TextRunInfo(ResourceStrings2.GetString(-922849039), 1024f, ResourceStrings2.GetString(-922849086))
			},
			{
				ResourceStrings2.GetString(-922849239),
				new TextRunInfo(ResourceStrings2.GetString(-922849239), 1593f, ResourceStrings2.GetString(-922849222))
			},
			{
				ResourceStrings2.GetString(-922849006),
				new TextRunInfo(ResourceStrings2.GetString(-922849006), 1593f, ResourceStrings2.GetString(-922848541))
			}
		});
		// Returns a newly built Hashtable on every call. The class keeps no reference to it, so
		// the caller owns it, and changes the caller makes to it affect no other table from this
		// class.
		return hashtable;
	}

	/// <summary>
	/// Shares most of its keys with the primary table but differs in detail. Key -923334665 is
	/// absent. Two entries use keys -922848141 and -922847815 while storing the first strings
	/// fetched with ids -923331296 and -923331288; the primary table uses those two ids as its
	/// keys. Many float literals differ from the primary ones, and some primary nonzero values
	/// become 0 here, such as the -923336345 entry (797 there, 0 here).
	/// </summary>
	public Hashtable BuildSecondaryTable()
	{
		// Sets the secondary scaleX. Half of 1012 is exactly 506, the literal used by the first
		// two entries and two more below. As in the primary builder, the entries hold literals
		// rather than values computed from scaleX, so a change here does not reach them.
		scaleX = 1012f;
		// Passes the same 2048f as the other builders. No entry in this table uses 2048 as its
		// float literal; the largest here are 2027 and 1986. Any link between this setting and the
		// entry values exists only in the primary table.
		SetTolerance(2048f);
		// Writes the same scaleY as the primary and tertiary builders. Calling this builder after
		// the primary one leaves scaleY unchanged and replaces only scaleX.
		scaleY = 1638f;
		// Writes the same scaleZ as the other builders, the last of the four inherited settings
		// written before the entries are built.
		scaleZ = -410f;
		// Same construction path as the primary table: Dictionary.Add per entry, where any
		// duplicate key string throws, followed by a copy into a Hashtable. Here only the first
		// two entries pass string.Empty as the third argument. Third-argument ids repeat across
		// entries, for example -922837268 and -922844740 are each used twice, which is allowed
		// because only keys must be unique.
		Hashtable hashtable = new Hashtable(new Dictionary<string, TextRunInfo>
		{
			{
				ResourceStrings2.GetString(-922766740),
				new TextRunInfo(ResourceStrings2.GetString(-922766740), 506f, string.Empty)
			},
			{
				ResourceStrings2.GetString(-922766721),
				new TextRunInfo(ResourceStrings2.GetString(-922766721), 506f, string.Empty)
			},
			{
				ResourceStrings2.GetString(-923696180),
				new TextRunInfo(ResourceStrings2.GetString(-923696180), 675f, ResourceStrings2.GetString(-922848746))
			},
			{
				ResourceStrings2.GetString(-922766835),
				new TextRunInfo(ResourceStrings2.GetString(-922766835), 827f, ResourceStrings2.GetString(-922848430))
			},
			{
				ResourceStrings2.GetString(-922848141),
				new TextRunInfo(ResourceStrings2.GetString(-923331296), 0f, ResourceStrings2.GetString(-922848134))
			},
			{
				ResourceStrings2.GetString(-922847815),
				new TextRunInfo(ResourceStrings2.GetString(-923331288), 0f, ResourceStrings2.GetString(-922847872))
			},
			{
				ResourceStrings2.GetString(-923332447),
				new TextRunInfo(ResourceStrings2.GetString(-923332447), 1688f, ResourceStrings2.GetString(-922847243))
			},
			{
				ResourceStrings2.GetString(-922765456),
				new TextRunInfo(ResourceStrings2.GetString(-922765456), 1577f, ResourceStrings2.GetString(-922842691))
			},
			{
				ResourceStrings2.GetString(-923333390),
				new TextRunInfo(ResourceStrings2.GetString(-923333390), 365f, ResourceStrings2.GetString(-922842347))
			},
			{
				ResourceStrings2.GetString(-923333573),
				new TextRunInfo(ResourceStrings2.GetString(-923333573), 675f, ResourceStrings2.GetString(-922841927))
			},
			{
				ResourceStrings2.GetString(-923333629),
				new TextRunInfo(ResourceStrings2.GetString(-923333629), 675f, ResourceStrings2.GetString(-922841657))
			},
			{
				ResourceStrings2.GetString(-923336345),
				new TextRunInfo(ResourceStrings2.GetString(-923336345), 0f, ResourceStrings2.GetString(-922841794))
			},
			{
				ResourceStrings2.GetString(-923431416),
				new TextRunInfo(ResourceStrings2.GetString(-923431416), 1143f, ResourceStrings2.GetString(-922844997))
			},
			{
				ResourceStrings2.GetString(-923330500),
				new TextRunInfo(ResourceStrings2.GetString(-923330500), 506f, ResourceStrings2.GetString(-922845062))
			},
			{
				ResourceStrings2.GetString(-923331280),
				new TextRunInfo(ResourceStrings2.GetString(-923331280), 675f, ResourceStrings2.GetString(-922844740))
			},
			{
				ResourceStrings2.GetString(-923333581),
				new TextRunInfo(ResourceStrings2.GetString(-923333581), 506f, ResourceStrings2.GetString(-922844773))
			},
			{
				ResourceStrings2.GetString(-923309299),
				new TextRunInfo(ResourceStrings2.GetString(-923309299), 563f, ResourceStrings2.GetString(-922844914))
			},
			{
				ResourceStrings2.GetString(-923332216),
				new TextRunInfo(ResourceStrings2.GetString(-923332216), 0f, ResourceStrings2.GetString(-922844427))
			},
			{
				ResourceStrings2.GetString(-923326934),
				new TextRunInfo(ResourceStrings2.GetString(-923326934), 0f, ResourceStrings2.GetString(-922844238))
			},
			{
				ResourceStrings2.GetString(-923329917),
				new TextRunInfo(ResourceStrings2.GetString(-923329917), 0f, ResourceStrings2.GetString(-922844391))
			},
			{
				ResourceStrings2.GetString(-923347831),
				new TextRunInfo(ResourceStrings2.GetString(-923347831), 0f, ResourceStrings2.GetString(-922843673))
			},
			{
				ResourceStrings2.GetString(-923347823),
				new TextRunInfo(ResourceStrings2.GetString(-923347823), 0f, ResourceStrings2.GetString(-922843522))
			},
			{
				ResourceStrings2.GetString(-923417757),
				new TextRunInfo(ResourceStrings2.GetString(-923417757), 0f, ResourceStrings2.GetString(-922843640))
			},
			{
				ResourceStrings2.GetString(-923526696),
				new TextRunInfo(ResourceStrings2.GetString(-923526696), 0f, ResourceStrings2.GetString(-922838795))
			},
			{
				ResourceStrings2.GetString(-923396234),
				new TextRunInfo(ResourceStrings2.GetString(-923396234), 0f, ResourceStrings2.GetString(-922838659))
			},
			{
				ResourceStrings2.GetString(-923526752),
				new TextRunInfo(ResourceStrings2.GetString(-923526752), 0f, ResourceStrings2.GetString(-922838755))
			},
			{
				ResourceStrings2.GetString(-923526744),
				new TextRunInfo(ResourceStrings2.GetString(-923526744), 0f, ResourceStrings2.GetString(-922838266))
			},
			{
				ResourceStrings2.GetString(-923330392),
				new TextRunInfo(ResourceStrings2.GetString(-923330392), 563f, ResourceStrings2.GetString(-922837590))
			},
			{
				ResourceStrings2.GetString(-923309886),
				new TextRunInfo(ResourceStrings2.GetString(-923309886), 563f, ResourceStrings2.GetString(-922837268))
			},
			{
				ResourceStrings2.GetString(-922757047),
				new TextRunInfo(ResourceStrings2.GetString(-922757047), 563f, ResourceStrings2.GetString(-922837268))
			},
			{
				ResourceStrings2.GetString(-922757029),
				new TextRunInfo(ResourceStrings2.GetString(-922757029), 1143f, ResourceStrings2.GetString(-922837046))
			},
			{
				ResourceStrings2.GetString(-923302744),
				new TextRunInfo(ResourceStrings2.GetString(-923302744), 1143f, ResourceStrings2.GetString(-922837116))
			},
			{
				ResourceStrings2.GetString(-922756648),
				new TextRunInfo(ResourceStrings2.GetString(-922756648), 1143f, ResourceStrings2.GetString(-922837127))
			},
			{
				ResourceStrings2.GetString(-923391087),
				new TextRunInfo(ResourceStrings2.GetString(-923391087), 899f, ResourceStrings2.GetString(-922837195))
			},
			{
				ResourceStrings2.GetString(-923329230),
				new TextRunInfo(ResourceStrings2.GetString(-923329230), 1867f, ResourceStrings2.GetString(-922840691))
			},
			{
				ResourceStrings2.GetString(-923306869),
				new TextRunInfo(ResourceStrings2.GetString(-923306869), 1464f, ResourceStrings2.GetString(-922839968))
			},
			{
				ResourceStrings2.GetString(-923277291),
				new TextRunInfo(ResourceStrings2.GetString(-923277291), 1352f, ResourceStrings2.GetString(-922839672))
			},
			{
				ResourceStrings2.GetString(-923301322),
				new TextRunInfo(ResourceStrings2.GetString(-923301322), 1352f, ResourceStrings2.GetString(-922839131))
			},
			{
				ResourceStrings2.GetString(-923455177),
				new TextRunInfo(ResourceStrings2.GetString(-923455177), 1464f, ResourceStrings2.GetString(-922834844))
			},
			{
				ResourceStrings2.GetString(-923320014),
				new TextRunInfo(ResourceStrings2.GetString(-923320014), 1238f, ResourceStrings2.GetString(-922834561))
			},
			{
				ResourceStrings2.GetString(-923330711),
				new TextRunInfo(ResourceStrings2.GetString(-923330711), 1127f, ResourceStrings2.GetString(-922834404))
			},
			{
				ResourceStrings2.GetString(-923316585),
				new TextRunInfo(ResourceStrings2.GetString(-923316585), 1464f, ResourceStrings2.GetString(-922833723))
			},
			{
				ResourceStrings2.GetString(-923394467),
				new TextRunInfo(ResourceStrings2.GetString(-923394467), 1464f, ResourceStrings2.GetString(-922833617))
			},
			{
				ResourceStrings2.GetString(-923331013),
				new TextRunInfo(ResourceStrings2.GetString(-923331013), 675f, ResourceStrings2.GetString(-922832956))
			},
			{
				ResourceStrings2.GetString(-923455169),
				new TextRunInfo(ResourceStrings2.GetString(-923455169), 789f, ResourceStrings2.GetString(-922833140))
			},
			{
				ResourceStrings2.GetString(-923455225),
				new TextRunInfo(ResourceStrings2.GetString(-923455225), 1464f, ResourceStrings2.GetString(-922836974))
			},
			{
				ResourceStrings2.GetString(-923300909),
				new TextRunInfo(ResourceStrings2.GetString(-923300909), 1238f, ResourceStrings2.GetString(-922836397))
			},
			{
				ResourceStrings2.GetString(-923394475),
				new TextRunInfo(ResourceStrings2.GetString(-923394475), 1802f, ResourceStrings2.GetString(-922836155))
			},
			{
				ResourceStrings2.GetString(-923338889),
				new TextRunInfo(ResourceStrings2.GetString(-923338889), 1464f, ResourceStrings2.GetString(-922835907))
			},
			{
				ResourceStrings2.GetString(-923455217),
				new TextRunInfo(ResourceStrings2.GetString(-923455217), 1464f, ResourceStrings2.GetString(-922835653))
			},
			{
				ResourceStrings2.GetString(-923398659),
				new TextRunInfo(ResourceStrings2.GetString(-923398659), 1127f, ResourceStrings2.GetString(-922835446))
			},
			{
				ResourceStrings2.GetString(-923455209),
				new TextRunInfo(ResourceStrings2.GetString(-923455209), 1464f, ResourceStrings2.GetString(-922830636))
			},
			{
				ResourceStrings2.GetString(-923455201),
				new TextRunInfo(ResourceStrings2.GetString(-923455201), 1352f, ResourceStrings2.GetString(-922830523))
			},
			{
				ResourceStrings2.GetString(-923454745),
				new TextRunInfo(ResourceStrings2.GetString(-923454745), 1127f, ResourceStrings2.GetString(-922829872))
			},
			{
				ResourceStrings2.GetString(-923324919),
				new TextRunInfo(ResourceStrings2.GetString(-923324919), 1238f, ResourceStrings2.GetString(-922829376))
			},
			{
				ResourceStrings2.GetString(-923454737),
				new TextRunInfo(ResourceStrings2.GetString(-923454737), 1464f, ResourceStrings2.GetString(-922829087))
			},
			{
				ResourceStrings2.GetString(-923394515),
				new TextRunInfo(ResourceStrings2.GetString(-923394515), 1464f, ResourceStrings2.GetString(-922828923))
			},
			{
				ResourceStrings2.GetString(-923454729),
				new TextRunInfo(ResourceStrings2.GetString(-923454729), 1913f, ResourceStrings2.GetString(-922832707))
			},
			{
				ResourceStrings2.GetString(-923316904),
				new TextRunInfo(ResourceStrings2.GetString(-923316904), 1464f, ResourceStrings2.GetString(-922832611))
			},
			{
				ResourceStrings2.GetString(-923454721),
				new TextRunInfo(ResourceStrings2.GetString(-923454721), 1464f, ResourceStrings2.GetString(-922832071))
			},
			{
				ResourceStrings2.GetString(-923394491),
				new TextRunInfo(ResourceStrings2.GetString(-923394491), 1238f, ResourceStrings2.GetString(-922831411))
			},
			{
				ResourceStrings2.GetString(-923276259),
				new TextRunInfo(ResourceStrings2.GetString(-923276259), 675f, ResourceStrings2.GetString(-922831534))
			},
			{
				ResourceStrings2.GetString(-923277056),
				new TextRunInfo(ResourceStrings2.GetString(-923277056), 563f, ResourceStrings2.GetString(-922831604))
			},
			{
				ResourceStrings2.GetString(-923330056),
				new TextRunInfo(ResourceStrings2.GetString(-923330056), 675f, ResourceStrings2.GetString(-922831124))
			},
			{
				ResourceStrings2.GetString(-923319957),
				new TextRunInfo(ResourceStrings2.GetString(-923319957), 951f, ResourceStrings2.GetString(-922831143))
			},
			{
				ResourceStrings2.GetString(-923315047),
				new TextRunInfo(ResourceStrings2.GetString(-923315047), 0f, ResourceStrings2.GetString(-922831205))
			},
			{
				ResourceStrings2.GetString(-922754598),
				new TextRunInfo(ResourceStrings2.GetString(-922754598), 675f, ResourceStrings2.GetString(-922831240))
			},
			{
				ResourceStrings2.GetString(-923394499),
				new TextRunInfo(ResourceStrings2.GetString(-923394499), 899f, ResourceStrings2.GetString(-922831322))
			},
			{
				ResourceStrings2.GetString(-923392289),
				new TextRunInfo(ResourceStrings2.GetString(-923392289), 0f, ResourceStrings2.GetString(-922826662))
			},
			{
				ResourceStrings2.GetString(-923349898),
				new TextRunInfo(ResourceStrings2.GetString(-923349898), 899f, ResourceStrings2.GetString(-922826465))
			},
			{
				ResourceStrings2.GetString(-923349890),
				new TextRunInfo(ResourceStrings2.GetString(-923349890), 0f, ResourceStrings2.GetString(-922825785))
			},
			{
				ResourceStrings2.GetString(-923454877),
				new TextRunInfo(ResourceStrings2.GetString(-923454877), 899f, ResourceStrings2.GetString(-922825659))
			},
			{
				ResourceStrings2.GetString(-923399063),
				new TextRunInfo(ResourceStrings2.GetString(-923399063), 675f, ResourceStrings2.GetString(-922825440))
			},
			{
				ResourceStrings2.GetString(-923336163),
				new TextRunInfo(ResourceStrings2.GetString(-923336163), 0f, ResourceStrings2.GetString(-922825187))
			},
			{
				ResourceStrings2.GetString(-923394523),
				new TextRunInfo(ResourceStrings2.GetString(-923394523), 0f, ResourceStrings2.GetString(-922828501))
			},
			{
				ResourceStrings2.GetString(-923305516),
				new TextRunInfo(ResourceStrings2.GetString(-923305516), 563f, ResourceStrings2.GetString(-922827850))
			},
			{
				ResourceStrings2.GetString(-923454869),
				new TextRunInfo(ResourceStrings2.GetString(-923454869), 563f, ResourceStrings2.GetString(-922827591))
			},
			{
				ResourceStrings2.GetString(-923332529),
				new TextRunInfo(ResourceStrings2.GetString(-923332529), 0f, ResourceStrings2.GetString(-922827442))
			},
			{
				ResourceStrings2.GetString(-923305508),
				new TextRunInfo(ResourceStrings2.GetString(-923305508), 563f, ResourceStrings2.GetString(-922826801))
			},
			{
				ResourceStrings2.GetString(-923292522),
				new TextRunInfo(ResourceStrings2.GetString(-923292522), 1577f, ResourceStrings2.GetString(-922826975))
			},
			{
				ResourceStrings2.GetString(-923454861),
				new TextRunInfo(ResourceStrings2.GetString(-923454861), 0f, ResourceStrings2.GetString(-922821929))
			},
			{
				ResourceStrings2.GetString(-923459616),
				new TextRunInfo(ResourceStrings2.GetString(-923459616), 0f, ResourceStrings2.GetString(-922821772))
			},
			{
				ResourceStrings2.GetString(-923300901),
				new TextRunInfo(ResourceStrings2.GetString(-923300901), 0f, ResourceStrings2.GetString(-922821557))
			},
			{
				ResourceStrings2.GetString(-923454853),
				new TextRunInfo(ResourceStrings2.GetString(-923454853), 0f, ResourceStrings2.GetString(-922820988))
			},
			{
				ResourceStrings2.GetString(-923392297),
				new TextRunInfo(ResourceStrings2.GetString(-923392297), 675f, ResourceStrings2.GetString(-922820825))
			},
			{
				ResourceStrings2.GetString(-923338919),
				new TextRunInfo(ResourceStrings2.GetString(-923338919), 789f, ResourceStrings2.GetString(-922824704))
			},
			{
				ResourceStrings2.GetString(-923305564),
				new TextRunInfo(ResourceStrings2.GetString(-923305564), 563f, ResourceStrings2.GetString(-922824042))
			},
			{
				ResourceStrings2.GetString(-923454909),
				new TextRunInfo(ResourceStrings2.GetString(-923454909), 0f, ResourceStrings2.GetString(-922823716))
			},
			{
				ResourceStrings2.GetString(-923394507),
				new TextRunInfo(ResourceStrings2.GetString(-923394507), 0f, ResourceStrings2.GetString(-922823546))
			},
			{
				ResourceStrings2.GetString(-923454901),
				new TextRunInfo(ResourceStrings2.GetString(-923454901), 1464f, ResourceStrings2.GetString(-922823242))
			},
			{
				ResourceStrings2.GetString(-923320733),
				new TextRunInfo(ResourceStrings2.GetString(-923320733), 0f, ResourceStrings2.GetString(-922823041))
			},
			{
				ResourceStrings2.GetString(-923301314),
				new TextRunInfo(ResourceStrings2.GetString(-923301314), 0f, ResourceStrings2.GetString(-922818365))
			},
			{
				ResourceStrings2.GetString(-923394483),
				new TextRunInfo(ResourceStrings2.GetString(-923394483), 899f, ResourceStrings2.GetString(-922818177))
			},
			{
				ResourceStrings2.GetString(-923326331),
				new TextRunInfo(ResourceStrings2.GetString(-923326331), 973f, ResourceStrings2.GetString(-922817827))
			},
			{
				ResourceStrings2.GetString(-923305665),
				new TextRunInfo(ResourceStrings2.GetString(-923305665), 405f, ResourceStrings2.GetString(-922817675))
			},
			{
				ResourceStrings2.GetString(-923316977),
				new TextRunInfo(ResourceStrings2.GetString(-923316977), 973f, ResourceStrings2.GetString(-922817710))
			},
			{
				ResourceStrings2.GetString(-923709069),
				new TextRunInfo(ResourceStrings2.GetString(-923709069), 1096f, ResourceStrings2.GetString(-922817046))
			},
			{
				ResourceStrings2.GetString(-922875390),
				new TextRunInfo(ResourceStrings2.GetString(-922875390), 675f, ResourceStrings2.GetString(-922817280))
			},
			{
				ResourceStrings2.GetString(-922874919),
				new TextRunInfo(ResourceStrings2.GetString(-922874919), 0f, ResourceStrings2.GetString(-922816939))
			},
			{
				ResourceStrings2.GetString(-922874830),
				new TextRunInfo(ResourceStrings2.GetString(-922874830), 0f, ResourceStrings2.GetString(-922820459))
			},
			{
				ResourceStrings2.GetString(-922874288),
				new TextRunInfo(ResourceStrings2.GetString(-922874288), 0f, ResourceStrings2.GetString(-922820068))
			},
			{
				ResourceStrings2.GetString(-922874111),
				new TextRunInfo(ResourceStrings2.GetString(-922874111), 0f, ResourceStrings2.GetString(-922819488))
			},
			{
				ResourceStrings2.GetString(-922877848),
				new TextRunInfo(ResourceStrings2.GetString(-922877848), 405f, ResourceStrings2.GetString(-922818840))
			},
			{
				ResourceStrings2.GetString(-922877890),
				new TextRunInfo(ResourceStrings2.GetString(-922877890), 0f, ResourceStrings2.GetString(-922818897))
			},
			{
				ResourceStrings2.GetString(-922877026),
				new TextRunInfo(ResourceStrings2.GetString(-922877026), 675f, ResourceStrings2.GetString(-922813956))
			},
			{
				ResourceStrings2.GetString(-922877149),
				new TextRunInfo(ResourceStrings2.GetString(-922877149), 1540f, ResourceStrings2.GetString(-922814204))
			},
			{
				ResourceStrings2.GetString(-922876579),
				new TextRunInfo(ResourceStrings2.GetString(-922876579), 559f, ResourceStrings2.GetString(-922813667))
			},
			{
				ResourceStrings2.GetString(-922875982),
				new TextRunInfo(ResourceStrings2.GetString(-922875982), 0f, ResourceStrings2.GetString(-922813152))
			},
			{
				ResourceStrings2.GetString(-922876124),
				new TextRunInfo(ResourceStrings2.GetString(-922876124), 1143f, ResourceStrings2.GetString(-922812732))
			},
			{
				ResourceStrings2.GetString(-922876132),
				new TextRunInfo(ResourceStrings2.GetString(-922876132), 675f, ResourceStrings2.GetString(-922844740))
			},
			{
				ResourceStrings2.GetString(-922871569),
				new TextRunInfo(ResourceStrings2.GetString(-922871569), 1540f, ResourceStrings2.GetString(-922812757))
			},
			{
				ResourceStrings2.GetString(-922871070),
				new TextRunInfo(ResourceStrings2.GetString(-922871070), 0f, ResourceStrings2.GetString(-922816458))
			},
			{
				ResourceStrings2.GetString(-922871088),
				new TextRunInfo(ResourceStrings2.GetString(-922871088), 810f, ResourceStrings2.GetString(-922816493))
			},
			{
				ResourceStrings2.GetString(-922870828),
				new TextRunInfo(ResourceStrings2.GetString(-922870828), 1112f, ResourceStrings2.GetString(-922816205))
			},
			{
				ResourceStrings2.GetString(-922870918),
				new TextRunInfo(ResourceStrings2.GetString(-922870918), 607f, ResourceStrings2.GetString(-922815806))
			},
			{
				ResourceStrings2.GetString(-922870662),
				new TextRunInfo(ResourceStrings2.GetString(-922870662), 607f, ResourceStrings2.GetString(-922815515))
			},
			{
				ResourceStrings2.GetString(-922870028),
				new TextRunInfo(ResourceStrings2.GetString(-922870028), 675f, ResourceStrings2.GetString(-922815355))
			},
			{
				ResourceStrings2.GetString(-922870101),
				new TextRunInfo(ResourceStrings2.GetString(-922870101), 1168f, ResourceStrings2.GetString(-922815382))
			},
			{
				ResourceStrings2.GetString(-922869767),
				new TextRunInfo(ResourceStrings2.GetString(-922869767), 918f, ResourceStrings2.GetString(-922814774))
			},
			{
				ResourceStrings2.GetString(-922869942),
				new TextRunInfo(ResourceStrings2.GetString(-922869942), 675f, ResourceStrings2.GetString(-922814884))
			},
			{
				ResourceStrings2.GetString(-922869957),
				new TextRunInfo(ResourceStrings2.GetString(-922869957), 675f, ResourceStrings2.GetString(-922814471))
			},
			{
				ResourceStrings2.GetString(-922873733),
				new TextRunInfo(ResourceStrings2.GetString(-922873733), 607f, ResourceStrings2.GetString(-922814668))
			},
			{
				ResourceStrings2.GetString(-922873825),
				new TextRunInfo(ResourceStrings2.GetString(-922873825), 628f, ResourceStrings2.GetString(-922941282))
			},
			{
				ResourceStrings2.GetString(-922873587),
				new TextRunInfo(ResourceStrings2.GetString(-922873587), 0f, ResourceStrings2.GetString(-922940999))
			},
			{
				ResourceStrings2.GetString(-922873209),
				new TextRunInfo(ResourceStrings2.GetString(-922873209), 1520f, ResourceStrings2.GetString(-922941139))
			},
			{
				ResourceStrings2.GetString(-922872879),
				new TextRunInfo(ResourceStrings2.GetString(-922872879), 1520f, ResourceStrings2.GetString(-922940924))
			},
			{
				ResourceStrings2.GetString(-922872754),
				new TextRunInfo(ResourceStrings2.GetString(-922872754), 1520f, ResourceStrings2.GetString(-922940306))
			},
			{
				ResourceStrings2.GetString(-922872213),
				new TextRunInfo(ResourceStrings2.GetString(-922872213), 899f, ResourceStrings2.GetString(-922939743))
			},
			{
				ResourceStrings2.GetString(-922872021),
				new TextRunInfo(ResourceStrings2.GetString(-922872021), 1464f, ResourceStrings2.GetString(-922939565))
			},
			{
				ResourceStrings2.GetString(-922867565),
				new TextRunInfo(ResourceStrings2.GetString(-922867565), 1464f, ResourceStrings2.GetString(-922943393))
			},
			{
				ResourceStrings2.GetString(-922867262),
				new TextRunInfo(ResourceStrings2.GetString(-922867262), 1464f, ResourceStrings2.GetString(-922943198))
			},
			{
				ResourceStrings2.GetString(-922867446),
				new TextRunInfo(ResourceStrings2.GetString(-922867446), 1464f, ResourceStrings2.GetString(-922942961))
			},
			{
				ResourceStrings2.GetString(-922866729),
				new TextRunInfo(ResourceStrings2.GetString(-922866729), 1464f, ResourceStrings2.GetString(-922942340))
			},
			{
				ResourceStrings2.GetString(-922866925),
				new TextRunInfo(ResourceStrings2.GetString(-922866925), 1464f, ResourceStrings2.GetString(-922941791))
			},
			{
				ResourceStrings2.GetString(-922866260),
				new TextRunInfo(ResourceStrings2.GetString(-922866260), 1802f, ResourceStrings2.GetString(-922941665))
			},
			{
				ResourceStrings2.GetString(-922866377),
				new TextRunInfo(ResourceStrings2.GetString(-922866377), 1352f, ResourceStrings2.GetString(-922937037))
			},
			{
				ResourceStrings2.GetString(-922865838),
				new TextRunInfo(ResourceStrings2.GetString(-922865838), 1238f, ResourceStrings2.GetString(-922936540))
			},
			{
				ResourceStrings2.GetString(-922869568),
				new TextRunInfo(ResourceStrings2.GetString(-922869568), 1238f, ResourceStrings2.GetString(-922935898))
			},
			{
				ResourceStrings2.GetString(-922869691),
				new TextRunInfo(ResourceStrings2.GetString(-922869691), 1238f, ResourceStrings2.GetString(-922935761))
			},
			{
				ResourceStrings2.GetString(-922869293),
				new TextRunInfo(ResourceStrings2.GetString(-922869293), 1238f, ResourceStrings2.GetString(-922939262))
			},
			{
				ResourceStrings2.GetString(-922869467),
				new TextRunInfo(ResourceStrings2.GetString(-922869467), 675f, ResourceStrings2.GetString(-922938772))
			},
			{
				ResourceStrings2.GetString(-922869013),
				new TextRunInfo(ResourceStrings2.GetString(-922869013), 675f, ResourceStrings2.GetString(-922938487))
			},
			{
				ResourceStrings2.GetString(-922869113),
				new TextRunInfo(ResourceStrings2.GetString(-922869113), 675f, ResourceStrings2.GetString(-922938179))
			},
			{
				ResourceStrings2.GetString(-922869204),
				new TextRunInfo(ResourceStrings2.GetString(-922869204), 675f, ResourceStrings2.GetString(-922937925))
			},
			{
				ResourceStrings2.GetString(-922868777),
				new TextRunInfo(ResourceStrings2.GetString(-922868777), 1464f, ResourceStrings2.GetString(-922937855))
			},
			{
				ResourceStrings2.GetString(-922868603),
				new TextRunInfo(ResourceStrings2.GetString(-922868603), 1464f, ResourceStrings2.GetString(-922933007))
			},
			{
				ResourceStrings2.GetString(-922868329),
				new TextRunInfo(ResourceStrings2.GetString(-922868329), 1464f, ResourceStrings2.GetString(-922932987))
			},
			{
				ResourceStrings2.GetString(-922868185),
				new TextRunInfo(ResourceStrings2.GetString(-922868185), 1464f, ResourceStrings2.GetString(-922932247))
			},
			{
				ResourceStrings2.GetString(-922863362),
				new TextRunInfo(ResourceStrings2.GetString(-922863362), 1464f, ResourceStrings2.GetString(-922932060))
			},
			{
				ResourceStrings2.GetString(-922863250),
				new TextRunInfo(ResourceStrings2.GetString(-922863250), 1464f, ResourceStrings2.GetString(-922931863))
			},
			{
				ResourceStrings2.GetString(-922862700),
				new TextRunInfo(ResourceStrings2.GetString(-922862700), 1464f, ResourceStrings2.GetString(-922931314))
			},
			{
				ResourceStrings2.GetString(-922862536),
				new TextRunInfo(ResourceStrings2.GetString(-922862536), 1143f, ResourceStrings2.GetString(-922934821))
			},
			{
				ResourceStrings2.GetString(-922862152),
				new TextRunInfo(ResourceStrings2.GetString(-922862152), 1464f, ResourceStrings2.GetString(-922934962))
			},
			{
				ResourceStrings2.GetString(-922861627),
				new TextRunInfo(ResourceStrings2.GetString(-922861627), 1464f, ResourceStrings2.GetString(-922934390))
			},
			{
				ResourceStrings2.GetString(-922865433),
				new TextRunInfo(ResourceStrings2.GetString(-922865433), 1464f, ResourceStrings2.GetString(-922934269))
			},
			{
				ResourceStrings2.GetString(-922865664),
				new TextRunInfo(ResourceStrings2.GetString(-922865664), 1464f, ResourceStrings2.GetString(-922933629))
			},
			{
				ResourceStrings2.GetString(-922865406),
				new TextRunInfo(ResourceStrings2.GetString(-922865406), 1464f, ResourceStrings2.GetString(-922933475))
			},
			{
				ResourceStrings2.GetString(-922865096),
				new TextRunInfo(ResourceStrings2.GetString(-922865096), 1464f, ResourceStrings2.GetString(-922928386))
			},
			{
				ResourceStrings2.GetString(-922864746),
				new TextRunInfo(ResourceStrings2.GetString(-922864746), 1127f, ResourceStrings2.GetString(-922928274))
			},
			{
				ResourceStrings2.GetString(-922864471),
				new TextRunInfo(ResourceStrings2.GetString(-922864471), 0f, ResourceStrings2.GetString(-922927679))
			},
			{
				ResourceStrings2.GetString(-922863929),
				new TextRunInfo(ResourceStrings2.GetString(-922863929), 899f, ResourceStrings2.GetString(-922927597))
			},
			{
				ResourceStrings2.GetString(-922859318),
				new TextRunInfo(ResourceStrings2.GetString(-922859318), 899f, ResourceStrings2.GetString(-922930709))
			},
			{
				ResourceStrings2.GetString(-922858844),
				new TextRunInfo(ResourceStrings2.GetString(-922858844), 899f, ResourceStrings2.GetString(-922930230))
			},
			{
				ResourceStrings2.GetString(-922858345),
				new TextRunInfo(ResourceStrings2.GetString(-922858345), 899f, ResourceStrings2.GetString(-922929789))
			},
			{
				ResourceStrings2.GetString(-922857488),
				new TextRunInfo(ResourceStrings2.GetString(-922857488), 899f, ResourceStrings2.GetString(-922924852))
			},
			{
				ResourceStrings2.GetString(-922861145),
				new TextRunInfo(ResourceStrings2.GetString(-922861145), 899f, ResourceStrings2.GetString(-922924531))
			},
			{
				ResourceStrings2.GetString(-922860772),
				new TextRunInfo(ResourceStrings2.GetString(-922860772), 1352f, ResourceStrings2.GetString(-922923689))
			},
			{
				ResourceStrings2.GetString(-922859945),
				new TextRunInfo(ResourceStrings2.GetString(-922859945), 899f, ResourceStrings2.GetString(-922926969))
			},
			{
				ResourceStrings2.GetString(-922855276),
				new TextRunInfo(ResourceStrings2.GetString(-922855276), 899f, ResourceStrings2.GetString(-922926383))
			},
			{
				ResourceStrings2.GetString(-922855089),
				new TextRunInfo(ResourceStrings2.GetString(-922855089), 899f, ResourceStrings2.GetString(-922926191))
			},
			{
				ResourceStrings2.GetString(-922854911),
				new TextRunInfo(ResourceStrings2.GetString(-922854911), 899f, ResourceStrings2.GetString(-922925992))
			},
			{
				ResourceStrings2.GetString(-922854180),
				new TextRunInfo(ResourceStrings2.GetString(-922854180), 899f, ResourceStrings2.GetString(-922925319))
			},
			{
				ResourceStrings2.GetString(-922854037),
				new TextRunInfo(ResourceStrings2.GetString(-922854037), 563f, ResourceStrings2.GetString(-922920734))
			},
			{
				ResourceStrings2.GetString(-922854095),
				new TextRunInfo(ResourceStrings2.GetString(-922854095), 563f, ResourceStrings2.GetString(-922920922))
			},
			{
				ResourceStrings2.GetString(-922853683),
				new TextRunInfo(ResourceStrings2.GetString(-922853683), 563f, ResourceStrings2.GetString(-922920608))
			},
			{
				ResourceStrings2.GetString(-922853774),
				new TextRunInfo(ResourceStrings2.GetString(-922853774), 563f, ResourceStrings2.GetString(-922920315))
			},
			{
				ResourceStrings2.GetString(-922853859),
				new TextRunInfo(ResourceStrings2.GetString(-922853859), 0f, ResourceStrings2.GetString(-922920158))
			},
			{
				ResourceStrings2.GetString(-922857371),
				new TextRunInfo(ResourceStrings2.GetString(-922857371), 0f, ResourceStrings2.GetString(-922919546))
			},
			{
				ResourceStrings2.GetString(-922856729),
				new TextRunInfo(ResourceStrings2.GetString(-922856729), 0f, ResourceStrings2.GetString(-922919064))
			},
			{
				ResourceStrings2.GetString(-922856503),
				new TextRunInfo(ResourceStrings2.GetString(-922856503), 0f, ResourceStrings2.GetString(-922922972))
			},
			{
				ResourceStrings2.GetString(-922856318),
				new TextRunInfo(ResourceStrings2.GetString(-922856318), 0f, ResourceStrings2.GetString(-922922265))
			},
			{
				ResourceStrings2.GetString(-922856108),
				new TextRunInfo(ResourceStrings2.GetString(-922856108), 0f, ResourceStrings2.GetString(-922922060))
			},
			{
				ResourceStrings2.GetString(-922855524),
				new TextRunInfo(ResourceStrings2.GetString(-922855524), 0f, ResourceStrings2.GetString(-922921519))
			},
			{
				ResourceStrings2.GetString(-922851294),
				new TextRunInfo(ResourceStrings2.GetString(-922851294), 1112f, ResourceStrings2.GetString(-922920970))
			},
			{
				ResourceStrings2.GetString(-922850866),
				new TextRunInfo(ResourceStrings2.GetString(-922850866), 0f, ResourceStrings2.GetString(-922921198))
			},
			{
				ResourceStrings2.GetString(-922850743),
				new TextRunInfo(ResourceStrings2.GetString(-922850743), 0f, ResourceStrings2.GetString(-922916469))
			},
			{
				ResourceStrings2.GetString(-922850437),
				new TextRunInfo(ResourceStrings2.GetString(-922850437), 0f, ResourceStrings2.GetString(-922916278))
			},
			{
				ResourceStrings2.GetString(-922850188),
				new TextRunInfo(ResourceStrings2.GetString(-922850188), 0f, ResourceStrings2.GetString(-922916080))
			},
			{
				ResourceStrings2.GetString(-922849979),
				new TextRunInfo(ResourceStrings2.GetString(-922849979), 0f, ResourceStrings2.GetString(-922915408))
			},
			{
				ResourceStrings2.GetString(-922849717),
				new TextRunInfo(ResourceStrings2.GetString(-922849717), 0f, ResourceStrings2.GetString(-922914856))
			},
			{
				ResourceStrings2.GetString(-922849449),
				new TextRunInfo(ResourceStrings2.GetString(-922849449), 0f, ResourceStrings2.GetString(-922918864))
			},
			{
				ResourceStrings2.GetString(-922853361),
				new TextRunInfo(ResourceStrings2.GetString(-922853361), 0f, ResourceStrings2.GetString(-922918282))
			},
			{
				ResourceStrings2.GetString(-922852633),
				new TextRunInfo(ResourceStrings2.GetString(-922852633), 563f, ResourceStrings2.GetString(-922917841))
			},
			{
				ResourceStrings2.GetString(-922852649),
				new TextRunInfo(ResourceStrings2.GetString(-922852649), 1802f, ResourceStrings2.GetString(-922917491))
			},
			{
				ResourceStrings2.GetString(-922852458),
				new TextRunInfo(ResourceStrings2.GetString(-922852458), 1464f, ResourceStrings2.GetString(-922916998))
			},
			{
				ResourceStrings2.GetString(-922851991),
				new TextRunInfo(ResourceStrings2.GetString(-922851991), 1464f, ResourceStrings2.GetString(-922912448))
			},
			{
				ResourceStrings2.GetString(-922851629),
				new TextRunInfo(ResourceStrings2.GetString(-922851629), 675f, ResourceStrings2.GetString(-922911919))
			},
			{
				ResourceStrings2.GetString(-922851741),
				new TextRunInfo(ResourceStrings2.GetString(-922851741), 675f, ResourceStrings2.GetString(-922911983))
			},
			{
				ResourceStrings2.GetString(-922851452),
				new TextRunInfo(ResourceStrings2.GetString(-922851452), 675f, ResourceStrings2.GetString(-922911711))
			},
			{
				ResourceStrings2.GetString(-922847029),
				new TextRunInfo(ResourceStrings2.GetString(-922847029), 0f, ResourceStrings2.GetString(-922911375))
			},
			{
				ResourceStrings2.GetString(-922847047),
				new TextRunInfo(ResourceStrings2.GetString(-922847047), 2027f, ResourceStrings2.GetString(-922911393))
			},
			{
				ResourceStrings2.GetString(-922847128),
				new TextRunInfo(ResourceStrings2.GetString(-922847128), 675f, ResourceStrings2.GetString(-922911427))
			},
			{
				ResourceStrings2.GetString(-922847208),
				new TextRunInfo(ResourceStrings2.GetString(-922847208), 675f, ResourceStrings2.GetString(-922911148))
			},
			{
				ResourceStrings2.GetString(-922846838),
				new TextRunInfo(ResourceStrings2.GetString(-922846838), 675f, ResourceStrings2.GetString(-922910822))
			},
			{
				ResourceStrings2.GetString(-922846916),
				new TextRunInfo(ResourceStrings2.GetString(-922846916), 899f, ResourceStrings2.GetString(-922914596))
			},
			{
				ResourceStrings2.GetString(-922846571),
				new TextRunInfo(ResourceStrings2.GetString(-922846571), 899f, ResourceStrings2.GetString(-922914474))
			},
			{
				ResourceStrings2.GetString(-922846696),
				new TextRunInfo(ResourceStrings2.GetString(-922846696), 899f, ResourceStrings2.GetString(-922913854))
			},
			{
				ResourceStrings2.GetString(-922846355),
				new TextRunInfo(ResourceStrings2.GetString(-922846355), 709f, ResourceStrings2.GetString(-922913678))
			},
			{
				ResourceStrings2.GetString(-922845965),
				new TextRunInfo(ResourceStrings2.GetString(-922845965), 2027f, ResourceStrings2.GetString(-922913766))
			},
			{
				ResourceStrings2.GetString(-922846063),
				new TextRunInfo(ResourceStrings2.GetString(-922846063), 675f, ResourceStrings2.GetString(-922913530))
			},
			{
				ResourceStrings2.GetString(-922846113),
				new TextRunInfo(ResourceStrings2.GetString(-922846113), 675f, ResourceStrings2.GetString(-922913036))
			},
			{
				ResourceStrings2.GetString(-922845723),
				new TextRunInfo(ResourceStrings2.GetString(-922845723), 0f, ResourceStrings2.GetString(-922913110))
			},
			{
				ResourceStrings2.GetString(-922845548),
				new TextRunInfo(ResourceStrings2.GetString(-922845548), 1986f, ResourceStrings2.GetString(-922912946))
			},
			{
				ResourceStrings2.GetString(-922845207),
				new TextRunInfo(ResourceStrings2.GetString(-922845207), 905f, ResourceStrings2.GetString(-922908280))
			},
			{
				ResourceStrings2.GetString(-922845275),
				new TextRunInfo(ResourceStrings2.GetString(-922845275), 1127f, ResourceStrings2.GetString(-922908312))
			},
			{
				ResourceStrings2.GetString(-922849039),
				new TextRunInfo(ResourceStrings2.GetString(-922849039), 1127f, ResourceStrings2.GetString(-922907732))
			},
			{
				ResourceStrings2.GetString(-922849239),
				new TextRunInfo(ResourceStrings2.GetString(-922849239), 1913f, ResourceStrings2.GetString(-922907560))
			},
			{
				ResourceStrings2.GetString(-922849006),
				new TextRunInfo(ResourceStrings2.GetString(-922849006), 1913f, ResourceStrings2.GetString(-922907096))
			}
		});
		// Hands the caller a fresh Hashtable. Values are typed object and must be cast to
		// TextRunInfo. A key missing from this table yields null from the indexer rather than an
		// exception.
		return hashtable;
	}

	/// <summary>
	/// Differs most from the other two tables. Nearly every entry passes 0f; only the last five
	/// carry nonzero values: 875, 2482, 2482, 3723 and 3723. No entry uses string.Empty. The first
	/// key, -922910672, stores the string fetched with id -923696180. Key -923003983 appears only
	/// here and shares its third-string id with the -922869942 entry. Keys such as -922766740,
	/// -922757047, -922851741, -922852633 and -922845723 are missing, so lookups that succeed in
	/// the other tables return null from this one.
	/// </summary>
	public Hashtable BuildTertiaryTable()
	{
		// Sets the tertiary scaleX. The nonzero literals at the end of this table are exact
		// multiples of it: 2482 = 2 × 1241 and 3723 = 3 × 1241. They are written out, not
		// computed, so changing 1241 here requires editing those four literals by hand to keep the
		// same ratios.
		scaleX = 1241f;
		// Same SetTolerance argument as the other two builders, written after scaleX and before
		// scaleY and scaleZ, in the same order used throughout this class.
		SetTolerance(2048f);
		// scaleY gets the same value as in the primary and secondary builders, so only scaleX
		// distinguishes this builder's settings from theirs.
		scaleY = 1638f;
		// scaleZ is written with the shared value, completing the four inherited settings before
		// the entries are built.
		scaleZ = -410f;
		// Built the same way as the other tables, so duplicate or null keys make Dictionary.Add
		// throw before any Hashtable exists. Third-argument ids are reused often here, including
		// ids that other entries in this table also use, such as -922900864, -922895214 and
		// -922897789. Every entry still fetches its own key string.
		Hashtable hashtable = new Hashtable(new Dictionary<string, TextRunInfo>
		{
			{
				ResourceStrings2.GetString(-922910672),
				new TextRunInfo(ResourceStrings2.GetString(-923696180), 0f, ResourceStrings2.GetString(-922910713))
			},
			{
				ResourceStrings2.GetString(-922766835),
				new TextRunInfo(ResourceStrings2.GetString(-922766835), 0f, ResourceStrings2.GetString(-922910449))
			},
			{
				ResourceStrings2.GetString(-923331296),
				new TextRunInfo(ResourceStrings2.GetString(-923331296), 0f, ResourceStrings2.GetString(-922910072))
			},
			{
				ResourceStrings2.GetString(-923331288),
				new TextRunInfo(ResourceStrings2.GetString(-923331288), 0f, ResourceStrings2.GetString(-922909450))
			},
			{
				ResourceStrings2.GetString(-923332447),
				new TextRunInfo(ResourceStrings2.GetString(-923332447), 0f, ResourceStrings2.GetString(-922909007))
			},
			{
				ResourceStrings2.GetString(-922765456),
				new TextRunInfo(ResourceStrings2.GetString(-922765456), 0f, ResourceStrings2.GetString(-922904365))
			},
			{
				ResourceStrings2.GetString(-923333390),
				new TextRunInfo(ResourceStrings2.GetString(-923333390), 0f, ResourceStrings2.GetString(-922903844))
			},
			{
				ResourceStrings2.GetString(-923333573),
				new TextRunInfo(ResourceStrings2.GetString(-923333573), 0f, ResourceStrings2.GetString(-922903937))
			},
			{
				ResourceStrings2.GetString(-923333629),
				new TextRunInfo(ResourceStrings2.GetString(-923333629), 0f, ResourceStrings2.GetString(-922903728))
			},
			{
				ResourceStrings2.GetString(-923336345),
				new TextRunInfo(ResourceStrings2.GetString(-923336345), 0f, ResourceStrings2.GetString(-922903500))
			},
			{
				ResourceStrings2.GetString(-923431416),
				new TextRunInfo(ResourceStrings2.GetString(-923431416), 0f, ResourceStrings2.GetString(-922902831))
			},
			{
				ResourceStrings2.GetString(-923330500),
				new TextRunInfo(ResourceStrings2.GetString(-923330500), 0f, ResourceStrings2.GetString(-922902592))
			},
			{
				ResourceStrings2.GetString(-923331280),
				new TextRunInfo(ResourceStrings2.GetString(-923331280), 0f, ResourceStrings2.GetString(-922902632))
			},
			{
				ResourceStrings2.GetString(-923333581),
				new TextRunInfo(ResourceStrings2.GetString(-923333581), 0f, ResourceStrings2.GetString(-922902714))
			},
			{
				ResourceStrings2.GetString(-923309299),
				new TextRunInfo(ResourceStrings2.GetString(-923309299), 0f, ResourceStrings2.GetString(-922906427))
			},
			{
				ResourceStrings2.GetString(-923332216),
				new TextRunInfo(ResourceStrings2.GetString(-923332216), 0f, ResourceStrings2.GetString(-922906545))
			},
			{
				ResourceStrings2.GetString(-923326934),
				new TextRunInfo(ResourceStrings2.GetString(-923326934), 0f, ResourceStrings2.GetString(-922905952))
			},
			{
				ResourceStrings2.GetString(-923329917),
				new TextRunInfo(ResourceStrings2.GetString(-923329917), 0f, ResourceStrings2.GetString(-922905601))
			},
			{
				ResourceStrings2.GetString(-923347831),
				new TextRunInfo(ResourceStrings2.GetString(-923347831), 0f, ResourceStrings2.GetString(-922905502))
			},
			{
				ResourceStrings2.GetString(-923347823),
				new TextRunInfo(ResourceStrings2.GetString(-923347823), 0f, ResourceStrings2.GetString(-922904954))
			},
			{
				ResourceStrings2.GetString(-923417757),
				new TextRunInfo(ResourceStrings2.GetString(-923417757), 0f, ResourceStrings2.GetString(-922904632))
			},
			{
				ResourceStrings2.GetString(-923526696),
				new TextRunInfo(ResourceStrings2.GetString(-923526696), 0f, ResourceStrings2.GetString(-922900406))
			},
			{
				ResourceStrings2.GetString(-923396234),
				new TextRunInfo(ResourceStrings2.GetString(-923396234), 0f, ResourceStrings2.GetString(-922899823))
			},
			{
				ResourceStrings2.GetString(-923526752),
				new TextRunInfo(ResourceStrings2.GetString(-923526752), 0f, ResourceStrings2.GetString(-922899469))
			},
			{
				ResourceStrings2.GetString(-923526744),
				new TextRunInfo(ResourceStrings2.GetString(-923526744), 0f, ResourceStrings2.GetString(-922899446))
			},
			{
				ResourceStrings2.GetString(-923330392),
				new TextRunInfo(ResourceStrings2.GetString(-923330392), 0f, ResourceStrings2.GetString(-922898902))
			},
			{
				ResourceStrings2.GetString(-923309886),
				new TextRunInfo(ResourceStrings2.GetString(-923309886), 0f, ResourceStrings2.GetString(-922898561))
			},
			{
				ResourceStrings2.GetString(-922757029),
				new TextRunInfo(ResourceStrings2.GetString(-922757029), 0f, ResourceStrings2.GetString(-922902379))
			},
			{
				ResourceStrings2.GetString(-923302744),
				new TextRunInfo(ResourceStrings2.GetString(-923302744), 0f, ResourceStrings2.GetString(-922902042))
			},
			{
				ResourceStrings2.GetString(-922756648),
				new TextRunInfo(ResourceStrings2.GetString(-922756648), 0f, ResourceStrings2.GetString(-922902234))
			},
			{
				ResourceStrings2.GetString(-923391087),
				new TextRunInfo(ResourceStrings2.GetString(-923391087), 0f, ResourceStrings2.GetString(-922901838))
			},
			{
				ResourceStrings2.GetString(-923329230),
				new TextRunInfo(ResourceStrings2.GetString(-923329230), 0f, ResourceStrings2.GetString(-922901259))
			},
			{
				ResourceStrings2.GetString(-923306869),
				new TextRunInfo(ResourceStrings2.GetString(-923306869), 0f, ResourceStrings2.GetString(-922900864))
			},
			{
				ResourceStrings2.GetString(-923277291),
				new TextRunInfo(ResourceStrings2.GetString(-923277291), 0f, ResourceStrings2.GetString(-922900586))
			},
			{
				ResourceStrings2.GetString(-923301322),
				new TextRunInfo(ResourceStrings2.GetString(-923301322), 0f, ResourceStrings2.GetString(-922895879))
			},
			{
				ResourceStrings2.GetString(-923455177),
				new TextRunInfo(ResourceStrings2.GetString(-923455177), 0f, ResourceStrings2.GetString(-922895374))
			},
			{
				ResourceStrings2.GetString(-923320014),
				new TextRunInfo(ResourceStrings2.GetString(-923320014), 0f, ResourceStrings2.GetString(-922895214))
			},
			{
				ResourceStrings2.GetString(-923330711),
				new TextRunInfo(ResourceStrings2.GetString(-923330711), 0f, ResourceStrings2.GetString(-922895009))
			},
			{
				ResourceStrings2.GetString(-923316585),
				new TextRunInfo(ResourceStrings2.GetString(-923316585), 0f, ResourceStrings2.GetString(-922894821))
			},
			{
				ResourceStrings2.GetString(-923394467),
				new TextRunInfo(ResourceStrings2.GetString(-923394467), 0f, ResourceStrings2.GetString(-922897927))
			},
			{
				ResourceStrings2.GetString(-923331013),
				new TextRunInfo(ResourceStrings2.GetString(-923331013), 0f, ResourceStrings2.GetString(-922897789))
			},
			{
				ResourceStrings2.GetString(-923455169),
				new TextRunInfo(ResourceStrings2.GetString(-923455169), 0f, ResourceStrings2.GetString(-922897481))
			},
			{
				ResourceStrings2.GetString(-923455225),
				new TextRunInfo(ResourceStrings2.GetString(-923455225), 0f, ResourceStrings2.GetString(-922897331))
			},
			{
				ResourceStrings2.GetString(-923300909),
				new TextRunInfo(ResourceStrings2.GetString(-923300909), 0f, ResourceStrings2.GetString(-922896688))
			},
			{
				ResourceStrings2.GetString(-923394475),
				new TextRunInfo(ResourceStrings2.GetString(-923394475), 0f, ResourceStrings2.GetString(-922896399))
			},
			{
				ResourceStrings2.GetString(-923338889),
				new TextRunInfo(ResourceStrings2.GetString(-923338889), 0f, ResourceStrings2.GetString(-922892160))
			},
			{
				ResourceStrings2.GetString(-923455217),
				new TextRunInfo(ResourceStrings2.GetString(-923455217), 0f, ResourceStrings2.GetString(-922891955))
			},
			{
				ResourceStrings2.GetString(-923398659),
				new TextRunInfo(ResourceStrings2.GetString(-923398659), 0f, ResourceStrings2.GetString(-922891681))
			},
			{
				ResourceStrings2.GetString(-923455209),
				new TextRunInfo(ResourceStrings2.GetString(-923455209), 0f, ResourceStrings2.GetString(-922891010))
			},
			{
				ResourceStrings2.GetString(-923455201),
				new TextRunInfo(ResourceStrings2.GetString(-923455201), 0f, ResourceStrings2.GetString(-922890522))
			},
			{
				ResourceStrings2.GetString(-923454745),
				new TextRunInfo(ResourceStrings2.GetString(-923454745), 0f, ResourceStrings2.GetString(-922890387))
			},
			{
				ResourceStrings2.GetString(-923324919),
				new TextRunInfo(ResourceStrings2.GetString(-923324919), 0f, ResourceStrings2.GetString(-922894017))
			},
			{
				ResourceStrings2.GetString(-923454737),
				new TextRunInfo(ResourceStrings2.GetString(-923454737), 0f, ResourceStrings2.GetString(-922893807))
			},
			{
				ResourceStrings2.GetString(-923394515),
				new TextRunInfo(ResourceStrings2.GetString(-923394515), 0f, ResourceStrings2.GetString(-922893152))
			},
			{
				ResourceStrings2.GetString(-923454729),
				new TextRunInfo(ResourceStrings2.GetString(-923454729), 0f, ResourceStrings2.GetString(-922892912))
			},
			{
				ResourceStrings2.GetString(-923316904),
				new TextRunInfo(ResourceStrings2.GetString(-923316904), 0f, ResourceStrings2.GetString(-922892720))
			},
			{
				ResourceStrings2.GetString(-923454721),
				new TextRunInfo(ResourceStrings2.GetString(-923454721), 0f, ResourceStrings2.GetString(-922887943))
			},
			{
				ResourceStrings2.GetString(-923394491),
				new TextRunInfo(ResourceStrings2.GetString(-923394491), 0f, ResourceStrings2.GetString(-922887769))
			},
			{
				ResourceStrings2.GetString(-923276259),
				new TextRunInfo(ResourceStrings2.GetString(-923276259), 0f, ResourceStrings2.GetString(-922887924))
			},
			{
				ResourceStrings2.GetString(-923277056),
				new TextRunInfo(ResourceStrings2.GetString(-923277056), 0f, ResourceStrings2.GetString(-922887530))
			},
			{
				ResourceStrings2.GetString(-923330056),
				new TextRunInfo(ResourceStrings2.GetString(-923330056), 0f, ResourceStrings2.GetString(-922887663))
			},
			{
				ResourceStrings2.GetString(-923319957),
				new TextRunInfo(ResourceStrings2.GetString(-923319957), 0f, ResourceStrings2.GetString(-922887321))
			},
			{
				ResourceStrings2.GetString(-923315047),
				new TextRunInfo(ResourceStrings2.GetString(-923315047), 0f, ResourceStrings2.GetString(-922886973))
			},
			{
				ResourceStrings2.GetString(-922754598),
				new TextRunInfo(ResourceStrings2.GetString(-922754598), 0f, ResourceStrings2.GetString(-922887055))
			},
			{
				ResourceStrings2.GetString(-923394499),
				new TextRunInfo(ResourceStrings2.GetString(-923394499), 0f, ResourceStrings2.GetString(-922886718))
			},
			{
				ResourceStrings2.GetString(-923392289),
				new TextRunInfo(ResourceStrings2.GetString(-923392289), 0f, ResourceStrings2.GetString(-922886629))
			},
			{
				ResourceStrings2.GetString(-923349898),
				new TextRunInfo(ResourceStrings2.GetString(-923349898), 0f, ResourceStrings2.GetString(-922890108))
			},
			{
				ResourceStrings2.GetString(-923349890),
				new TextRunInfo(ResourceStrings2.GetString(-923349890), 0f, ResourceStrings2.GetString(-922889978))
			},
			{
				ResourceStrings2.GetString(-923454877),
				new TextRunInfo(ResourceStrings2.GetString(-923454877), 0f, ResourceStrings2.GetString(-922889281))
			},
			{
				ResourceStrings2.GetString(-923399063),
				new TextRunInfo(ResourceStrings2.GetString(-923399063), 0f, ResourceStrings2.GetString(-922889063))
			},
			{
				ResourceStrings2.GetString(-923336163),
				new TextRunInfo(ResourceStrings2.GetString(-923336163), 0f, ResourceStrings2.GetString(-922888478))
			},
			{
				ResourceStrings2.GetString(-923394523),
				new TextRunInfo(ResourceStrings2.GetString(-923394523), 0f, ResourceStrings2.GetString(-922888376))
			},
			{
				ResourceStrings2.GetString(-923305516),
				new TextRunInfo(ResourceStrings2.GetString(-923305516), 0f, ResourceStrings2.GetString(-922883638))
			},
			{
				ResourceStrings2.GetString(-923454869),
				new TextRunInfo(ResourceStrings2.GetString(-923454869), 0f, ResourceStrings2.GetString(-922883346))
			},
			{
				ResourceStrings2.GetString(-923332529),
				new TextRunInfo(ResourceStrings2.GetString(-923332529), 0f, ResourceStrings2.GetString(-922883553))
			},
			{
				ResourceStrings2.GetString(-923305508),
				new TextRunInfo(ResourceStrings2.GetString(-923305508), 0f, ResourceStrings2.GetString(-922882849))
			},
			{
				ResourceStrings2.GetString(-923292522),
				new TextRunInfo(ResourceStrings2.GetString(-923292522), 0f, ResourceStrings2.GetString(-922883042))
			},
			{
				ResourceStrings2.GetString(-923454861),
				new TextRunInfo(ResourceStrings2.GetString(-923454861), 0f, ResourceStrings2.GetString(-922882488))
			},
			{
				ResourceStrings2.GetString(-923459616),
				new TextRunInfo(ResourceStrings2.GetString(-923459616), 0f, ResourceStrings2.GetString(-922885897))
			},
			{
				ResourceStrings2.GetString(-923300901),
				new TextRunInfo(ResourceStrings2.GetString(-923300901), 0f, ResourceStrings2.GetString(-922885655))
			},
			{
				ResourceStrings2.GetString(-923454853),
				new TextRunInfo(ResourceStrings2.GetString(-923454853), 0f, ResourceStrings2.GetString(-922885578))
			},
			{
				ResourceStrings2.GetString(-923392297),
				new TextRunInfo(ResourceStrings2.GetString(-923392297), 0f, ResourceStrings2.GetString(-922884983))
			},
			{
				ResourceStrings2.GetString(-923338919),
				new TextRunInfo(ResourceStrings2.GetString(-923338919), 0f, ResourceStrings2.GetString(-922884859))
			},
			{
				ResourceStrings2.GetString(-923305564),
				new TextRunInfo(ResourceStrings2.GetString(-923305564), 0f, ResourceStrings2.GetString(-922879798))
			},
			{
				ResourceStrings2.GetString(-923454909),
				new TextRunInfo(ResourceStrings2.GetString(-923454909), 0f, ResourceStrings2.GetString(-922879646))
			},
			{
				ResourceStrings2.GetString(-923394507),
				new TextRunInfo(ResourceStrings2.GetString(-923394507), 0f, ResourceStrings2.GetString(-922879394))
			},
			{
				ResourceStrings2.GetString(-923454901),
				new TextRunInfo(ResourceStrings2.GetString(-923454901), 0f, ResourceStrings2.GetString(-922879139))
			},
			{
				ResourceStrings2.GetString(-923320733),
				new TextRunInfo(ResourceStrings2.GetString(-923320733), 0f, ResourceStrings2.GetString(-922878957))
			},
			{
				ResourceStrings2.GetString(-923301314),
				new TextRunInfo(ResourceStrings2.GetString(-923301314), 0f, ResourceStrings2.GetString(-922878339))
			},
			{
				ResourceStrings2.GetString(-923394483),
				new TextRunInfo(ResourceStrings2.GetString(-923394483), 0f, ResourceStrings2.GetString(-922878187))
			},
			{
				ResourceStrings2.GetString(-923326331),
				new TextRunInfo(ResourceStrings2.GetString(-923326331), 0f, ResourceStrings2.GetString(-922881979))
			},
			{
				ResourceStrings2.GetString(-923305665),
				new TextRunInfo(ResourceStrings2.GetString(-923305665), 0f, ResourceStrings2.GetString(-922881313))
			},
			{
				ResourceStrings2.GetString(-923316977),
				new TextRunInfo(ResourceStrings2.GetString(-923316977), 0f, ResourceStrings2.GetString(-922881460))
			},
			{
				ResourceStrings2.GetString(-923709069),
				new TextRunInfo(ResourceStrings2.GetString(-923709069), 0f, ResourceStrings2.GetString(-922880814))
			},
			{
				ResourceStrings2.GetString(-922875390),
				new TextRunInfo(ResourceStrings2.GetString(-922875390), 0f, ResourceStrings2.GetString(-922880614))
			},
			{
				ResourceStrings2.GetString(-922874919),
				new TextRunInfo(ResourceStrings2.GetString(-922874919), 0f, ResourceStrings2.GetString(-922880097))
			},
			{
				ResourceStrings2.GetString(-922874830),
				new TextRunInfo(ResourceStrings2.GetString(-922874830), 0f, ResourceStrings2.GetString(-923006573))
			},
			{
				ResourceStrings2.GetString(-922874288),
				new TextRunInfo(ResourceStrings2.GetString(-922874288), 0f, ResourceStrings2.GetString(-923006129))
			},
			{
				ResourceStrings2.GetString(-922874111),
				new TextRunInfo(ResourceStrings2.GetString(-922874111), 0f, ResourceStrings2.GetString(-923005580))
			},
			{
				ResourceStrings2.GetString(-922877848),
				new TextRunInfo(ResourceStrings2.GetString(-922877848), 0f, ResourceStrings2.GetString(-923005227))
			},
			{
				ResourceStrings2.GetString(-922877890),
				new TextRunInfo(ResourceStrings2.GetString(-922877890), 0f, ResourceStrings2.GetString(-923004985))
			},
			{
				ResourceStrings2.GetString(-922877026),
				new TextRunInfo(ResourceStrings2.GetString(-922877026), 0f, ResourceStrings2.GetString(-923008754))
			},
			{
				ResourceStrings2.GetString(-922877149),
				new TextRunInfo(ResourceStrings2.GetString(-922877149), 0f, ResourceStrings2.GetString(-923008216))
			},
			{
				ResourceStrings2.GetString(-922876579),
				new TextRunInfo(ResourceStrings2.GetString(-922876579), 0f, ResourceStrings2.GetString(-923007683))
			},
			{
				ResourceStrings2.GetString(-922875982),
				new TextRunInfo(ResourceStrings2.GetString(-922875982), 0f, ResourceStrings2.GetString(-923007044))
			},
			{
				ResourceStrings2.GetString(-922876124),
				new TextRunInfo(ResourceStrings2.GetString(-922876124), 0f, ResourceStrings2.GetString(-923002666))
			},
			{
				ResourceStrings2.GetString(-922876132),
				new TextRunInfo(ResourceStrings2.GetString(-922876132), 0f, ResourceStrings2.GetString(-922902632))
			},
			{
				ResourceStrings2.GetString(-922871569),
				new TextRunInfo(ResourceStrings2.GetString(-922871569), 0f, ResourceStrings2.GetString(-923002844))
			},
			{
				ResourceStrings2.GetString(-922871070),
				new TextRunInfo(ResourceStrings2.GetString(-922871070), 0f, ResourceStrings2.GetString(-923002337))
			},
			{
				ResourceStrings2.GetString(-922871088),
				new TextRunInfo(ResourceStrings2.GetString(-922871088), 0f, ResourceStrings2.GetString(-923001707))
			},
			{
				ResourceStrings2.GetString(-922870828),
				new TextRunInfo(ResourceStrings2.GetString(-922870828), 0f, ResourceStrings2.GetString(-923001435))
			},
			{
				ResourceStrings2.GetString(-922870918),
				new TextRunInfo(ResourceStrings2.GetString(-922870918), 0f, ResourceStrings2.GetString(-922897789))
			},
			{
				ResourceStrings2.GetString(-922870662),
				new TextRunInfo(ResourceStrings2.GetString(-922870662), 0f, ResourceStrings2.GetString(-922883638))
			},
			{
				ResourceStrings2.GetString(-922870028),
				new TextRunInfo(ResourceStrings2.GetString(-922870028), 0f, ResourceStrings2.GetString(-923001297))
			},
			{
				ResourceStrings2.GetString(-922870101),
				new TextRunInfo(ResourceStrings2.GetString(-922870101), 0f, ResourceStrings2.GetString(-923000958))
			},
			{
				ResourceStrings2.GetString(-922869767),
				new TextRunInfo(ResourceStrings2.GetString(-922869767), 0f, ResourceStrings2.GetString(-923004882))
			},
			{
				ResourceStrings2.GetString(-922869942),
				new TextRunInfo(ResourceStrings2.GetString(-922869942), 0f, ResourceStrings2.GetString(-923004358))
			},
			{
				ResourceStrings2.GetString(-923003983),
				new TextRunInfo(ResourceStrings2.GetString(-923003983), 0f, ResourceStrings2.GetString(-923004358))
			},
			{
				ResourceStrings2.GetString(-922869957),
				new TextRunInfo(ResourceStrings2.GetString(-922869957), 0f, ResourceStrings2.GetString(-923004030))
			},
			{
				ResourceStrings2.GetString(-922873733),
				new TextRunInfo(ResourceStrings2.GetString(-922873733), 0f, ResourceStrings2.GetString(-923003498))
			},
			{
				ResourceStrings2.GetString(-922873825),
				new TextRunInfo(ResourceStrings2.GetString(-922873825), 0f, ResourceStrings2.GetString(-923002913))
			},
			{
				ResourceStrings2.GetString(-922873587),
				new TextRunInfo(ResourceStrings2.GetString(-922873587), 0f, ResourceStrings2.GetString(-922998662))
			},
			{
				ResourceStrings2.GetString(-922873209),
				new TextRunInfo(ResourceStrings2.GetString(-922873209), 0f, ResourceStrings2.GetString(-922998371))
			},
			{
				ResourceStrings2.GetString(-922872879),
				new TextRunInfo(ResourceStrings2.GetString(-922872879), 0f, ResourceStrings2.GetString(-922997892))
			},
			{
				ResourceStrings2.GetString(-922872754),
				new TextRunInfo(ResourceStrings2.GetString(-922872754), 0f, ResourceStrings2.GetString(-922997486))
			},
			{
				ResourceStrings2.GetString(-922872213),
				new TextRunInfo(ResourceStrings2.GetString(-922872213), 0f, ResourceStrings2.GetString(-923000786))
			},
			{
				ResourceStrings2.GetString(-922872021),
				new TextRunInfo(ResourceStrings2.GetString(-922872021), 0f, ResourceStrings2.GetString(-922900864))
			},
			{
				ResourceStrings2.GetString(-922867565),
				new TextRunInfo(ResourceStrings2.GetString(-922867565), 0f, ResourceStrings2.GetString(-923000112))
			},
			{
				ResourceStrings2.GetString(-922867262),
				new TextRunInfo(ResourceStrings2.GetString(-922867262), 0f, ResourceStrings2.GetString(-922900586))
			},
			{
				ResourceStrings2.GetString(-922867446),
				new TextRunInfo(ResourceStrings2.GetString(-922867446), 0f, ResourceStrings2.GetString(-922999849))
			},
			{
				ResourceStrings2.GetString(-922866729),
				new TextRunInfo(ResourceStrings2.GetString(-922866729), 0f, ResourceStrings2.GetString(-923000012))
			},
			{
				ResourceStrings2.GetString(-922866925),
				new TextRunInfo(ResourceStrings2.GetString(-922866925), 0f, ResourceStrings2.GetString(-922895214))
			},
			{
				ResourceStrings2.GetString(-922866260),
				new TextRunInfo(ResourceStrings2.GetString(-922866260), 0f, ResourceStrings2.GetString(-922999313))
			},
			{
				ResourceStrings2.GetString(-922866377),
				new TextRunInfo(ResourceStrings2.GetString(-922866377), 0f, ResourceStrings2.GetString(-922998859))
			},
			{
				ResourceStrings2.GetString(-922865838),
				new TextRunInfo(ResourceStrings2.GetString(-922865838), 0f, ResourceStrings2.GetString(-922994209))
			},
			{
				ResourceStrings2.GetString(-922869568),
				new TextRunInfo(ResourceStrings2.GetString(-922869568), 0f, ResourceStrings2.GetString(-922993940))
			},
			{
				ResourceStrings2.GetString(-922869691),
				new TextRunInfo(ResourceStrings2.GetString(-922869691), 0f, ResourceStrings2.GetString(-922993817))
			},
			{
				ResourceStrings2.GetString(-922869293),
				new TextRunInfo(ResourceStrings2.GetString(-922869293), 0f, ResourceStrings2.GetString(-922993199))
			},
			{
				ResourceStrings2.GetString(-922869467),
				new TextRunInfo(ResourceStrings2.GetString(-922869467), 0f, ResourceStrings2.GetString(-922896399))
			},
			{
				ResourceStrings2.GetString(-922869013),
				new TextRunInfo(ResourceStrings2.GetString(-922869013), 0f, ResourceStrings2.GetString(-922897927))
			},
			{
				ResourceStrings2.GetString(-922869113),
				new TextRunInfo(ResourceStrings2.GetString(-922869113), 0f, ResourceStrings2.GetString(-922891955))
			},
			{
				ResourceStrings2.GetString(-922869204),
				new TextRunInfo(ResourceStrings2.GetString(-922869204), 0f, ResourceStrings2.GetString(-922992938))
			},
			{
				ResourceStrings2.GetString(-922868777),
				new TextRunInfo(ResourceStrings2.GetString(-922868777), 0f, ResourceStrings2.GetString(-922891681))
			},
			{
				ResourceStrings2.GetString(-922868603),
				new TextRunInfo(ResourceStrings2.GetString(-922868603), 0f, ResourceStrings2.GetString(-922895879))
			},
			{
				ResourceStrings2.GetString(-922868329),
				new TextRunInfo(ResourceStrings2.GetString(-922868329), 0f, ResourceStrings2.GetString(-922894017))
			},
			{
				ResourceStrings2.GetString(-922868185),
				new TextRunInfo(ResourceStrings2.GetString(-922868185), 0f, ResourceStrings2.GetString(-922993145))
			},
			{
				ResourceStrings2.GetString(-922863362),
				new TextRunInfo(ResourceStrings2.GetString(-922863362), 0f, ResourceStrings2.GetString(-922996488))
			},
			{
				ResourceStrings2.GetString(-922863250),
				new TextRunInfo(ResourceStrings2.GetString(-922863250), 0f, ResourceStrings2.GetString(-922892720))
			},
			{
				ResourceStrings2.GetString(-922862700),
				new TextRunInfo(ResourceStrings2.GetString(-922862700), 0f, ResourceStrings2.GetString(-922996451))
			},
			{
				ResourceStrings2.GetString(-922862536),
				new TextRunInfo(ResourceStrings2.GetString(-922862536), 0f, ResourceStrings2.GetString(-922996164))
			},
			{
				ResourceStrings2.GetString(-922862152),
				new TextRunInfo(ResourceStrings2.GetString(-922862152), 0f, ResourceStrings2.GetString(-922995946))
			},
			{
				ResourceStrings2.GetString(-922861627),
				new TextRunInfo(ResourceStrings2.GetString(-922861627), 0f, ResourceStrings2.GetString(-922995671))
			},
			{
				ResourceStrings2.GetString(-922865433),
				new TextRunInfo(ResourceStrings2.GetString(-922865433), 0f, ResourceStrings2.GetString(-922995414))
			},
			{
				ResourceStrings2.GetString(-922865664),
				new TextRunInfo(ResourceStrings2.GetString(-922865664), 0f, ResourceStrings2.GetString(-922995146))
			},
			{
				ResourceStrings2.GetString(-922865406),
				new TextRunInfo(ResourceStrings2.GetString(-922865406), 0f, ResourceStrings2.GetString(-922990377))
			},
			{
				ResourceStrings2.GetString(-922865096),
				new TextRunInfo(ResourceStrings2.GetString(-922865096), 0f, ResourceStrings2.GetString(-922990142))
			},
			{
				ResourceStrings2.GetString(-922864746),
				new TextRunInfo(ResourceStrings2.GetString(-922864746), 0f, ResourceStrings2.GetString(-922989958))
			},
			{
				ResourceStrings2.GetString(-922864471),
				new TextRunInfo(ResourceStrings2.GetString(-922864471), 0f, ResourceStrings2.GetString(-922989370))
			},
			{
				ResourceStrings2.GetString(-922863929),
				new TextRunInfo(ResourceStrings2.GetString(-922863929), 0f, ResourceStrings2.GetString(-922886718))
			},
			{
				ResourceStrings2.GetString(-922859318),
				new TextRunInfo(ResourceStrings2.GetString(-922859318), 0f, ResourceStrings2.GetString(-922989247))
			},
			{
				ResourceStrings2.GetString(-922858844),
				new TextRunInfo(ResourceStrings2.GetString(-922858844), 0f, ResourceStrings2.GetString(-922988600))
			},
			{
				ResourceStrings2.GetString(-922858345),
				new TextRunInfo(ResourceStrings2.GetString(-922858345), 0f, ResourceStrings2.GetString(-922992478))
			},
			{
				ResourceStrings2.GetString(-922857488),
				new TextRunInfo(ResourceStrings2.GetString(-922857488), 0f, ResourceStrings2.GetString(-922992639))
			},
			{
				ResourceStrings2.GetString(-922861145),
				new TextRunInfo(ResourceStrings2.GetString(-922861145), 0f, ResourceStrings2.GetString(-922889281))
			},
			{
				ResourceStrings2.GetString(-922860772),
				new TextRunInfo(ResourceStrings2.GetString(-922860772), 0f, ResourceStrings2.GetString(-922991895))
			},
			{
				ResourceStrings2.GetString(-922859945),
				new TextRunInfo(ResourceStrings2.GetString(-922859945), 0f, ResourceStrings2.GetString(-922991522))
			},
			{
				ResourceStrings2.GetString(-922855276),
				new TextRunInfo(ResourceStrings2.GetString(-922855276), 0f, ResourceStrings2.GetString(-922990928))
			},
			{
				ResourceStrings2.GetString(-922855089),
				new TextRunInfo(ResourceStrings2.GetString(-922855089), 0f, ResourceStrings2.GetString(-922990595))
			},
			{
				ResourceStrings2.GetString(-922854911),
				new TextRunInfo(ResourceStrings2.GetString(-922854911), 0f, ResourceStrings2.GetString(-922986339))
			},
			{
				ResourceStrings2.GetString(-922854180),
				new TextRunInfo(ResourceStrings2.GetString(-922854180), 0f, ResourceStrings2.GetString(-922985812))
			},
			{
				ResourceStrings2.GetString(-922854037),
				new TextRunInfo(ResourceStrings2.GetString(-922854037), 0f, ResourceStrings2.GetString(-922985599))
			},
			{
				ResourceStrings2.GetString(-922854095),
				new TextRunInfo(ResourceStrings2.GetString(-922854095), 0f, ResourceStrings2.GetString(-922985306))
			},
			{
				ResourceStrings2.GetString(-922853683),
				new TextRunInfo(ResourceStrings2.GetString(-922853683), 0f, ResourceStrings2.GetString(-922885897))
			},
			{
				ResourceStrings2.GetString(-922853774),
				new TextRunInfo(ResourceStrings2.GetString(-922853774), 0f, ResourceStrings2.GetString(-922984972))
			},
			{
				ResourceStrings2.GetString(-922853859),
				new TextRunInfo(ResourceStrings2.GetString(-922853859), 0f, ResourceStrings2.GetString(-922885655))
			},
			{
				ResourceStrings2.GetString(-922857371),
				new TextRunInfo(ResourceStrings2.GetString(-922857371), 0f, ResourceStrings2.GetString(-922890108))
			},
			{
				ResourceStrings2.GetString(-922856729),
				new TextRunInfo(ResourceStrings2.GetString(-922856729), 0f, ResourceStrings2.GetString(-922985184))
			},
			{
				ResourceStrings2.GetString(-922856503),
				new TextRunInfo(ResourceStrings2.GetString(-922856503), 0f, ResourceStrings2.GetString(-922984818))
			},
			{
				ResourceStrings2.GetString(-922856318),
				new TextRunInfo(ResourceStrings2.GetString(-922856318), 0f, ResourceStrings2.GetString(-922984628))
			},
			{
				ResourceStrings2.GetString(-922856108),
				new TextRunInfo(ResourceStrings2.GetString(-922856108), 0f, ResourceStrings2.GetString(-922878957))
			},
			{
				ResourceStrings2.GetString(-922855524),
				new TextRunInfo(ResourceStrings2.GetString(-922855524), 0f, ResourceStrings2.GetString(-922988199))
			},
			{
				ResourceStrings2.GetString(-922851294),
				new TextRunInfo(ResourceStrings2.GetString(-922851294), 0f, ResourceStrings2.GetString(-922987968))
			},
			{
				ResourceStrings2.GetString(-922850866),
				new TextRunInfo(ResourceStrings2.GetString(-922850866), 0f, ResourceStrings2.GetString(-922987716))
			},
			{
				ResourceStrings2.GetString(-922850743),
				new TextRunInfo(ResourceStrings2.GetString(-922850743), 0f, ResourceStrings2.GetString(-922987398))
			},
			{
				ResourceStrings2.GetString(-922850437),
				new TextRunInfo(ResourceStrings2.GetString(-922850437), 0f, ResourceStrings2.GetString(-922987116))
			},
			{
				ResourceStrings2.GetString(-922850188),
				new TextRunInfo(ResourceStrings2.GetString(-922850188), 0f, ResourceStrings2.GetString(-922986867))
			},
			{
				ResourceStrings2.GetString(-922849979),
				new TextRunInfo(ResourceStrings2.GetString(-922849979), 0f, ResourceStrings2.GetString(-922986679))
			},
			{
				ResourceStrings2.GetString(-922849717),
				new TextRunInfo(ResourceStrings2.GetString(-922849717), 0f, ResourceStrings2.GetString(-922982330))
			},
			{
				ResourceStrings2.GetString(-922849449),
				new TextRunInfo(ResourceStrings2.GetString(-922849449), 0f, ResourceStrings2.GetString(-922981649))
			},
			{
				ResourceStrings2.GetString(-922853361),
				new TextRunInfo(ResourceStrings2.GetString(-922853361), 0f, ResourceStrings2.GetString(-922981600))
			},
			{
				ResourceStrings2.GetString(-922852649),
				new TextRunInfo(ResourceStrings2.GetString(-922852649), 0f, ResourceStrings2.GetString(-922981367))
			},
			{
				ResourceStrings2.GetString(-922852458),
				new TextRunInfo(ResourceStrings2.GetString(-922852458), 0f, ResourceStrings2.GetString(-922980819))
			},
			{
				ResourceStrings2.GetString(-922851991),
				new TextRunInfo(ResourceStrings2.GetString(-922851991), 0f, ResourceStrings2.GetString(-922983962))
			},
			{
				ResourceStrings2.GetString(-922851629),
				new TextRunInfo(ResourceStrings2.GetString(-922851629), 0f, ResourceStrings2.GetString(-922983639))
			},
			{
				ResourceStrings2.GetString(-922851452),
				new TextRunInfo(ResourceStrings2.GetString(-922851452), 0f, ResourceStrings2.GetString(-922983275))
			},
			{
				ResourceStrings2.GetString(-922847029),
				new TextRunInfo(ResourceStrings2.GetString(-922847029), 0f, ResourceStrings2.GetString(-922983016))
			},
			{
				ResourceStrings2.GetString(-922847047),
				new TextRunInfo(ResourceStrings2.GetString(-922847047), 0f, ResourceStrings2.GetString(-922983139))
			},
			{
				ResourceStrings2.GetString(-922847128),
				new TextRunInfo(ResourceStrings2.GetString(-922847128), 0f, ResourceStrings2.GetString(-922982754))
			},
			{
				ResourceStrings2.GetString(-922847208),
				new TextRunInfo(ResourceStrings2.GetString(-922847208), 0f, ResourceStrings2.GetString(-922982865))
			},
			{
				ResourceStrings2.GetString(-922846838),
				new TextRunInfo(ResourceStrings2.GetString(-922846838), 0f, ResourceStrings2.GetString(-922982405))
			},
			{
				ResourceStrings2.GetString(-922846916),
				new TextRunInfo(ResourceStrings2.GetString(-922846916), 0f, ResourceStrings2.GetString(-922982506))
			},
			{
				ResourceStrings2.GetString(-922846571),
				new TextRunInfo(ResourceStrings2.GetString(-922846571), 0f, ResourceStrings2.GetString(-922982637))
			},
			{
				ResourceStrings2.GetString(-922846696),
				new TextRunInfo(ResourceStrings2.GetString(-922846696), 0f, ResourceStrings2.GetString(-922978233))
			},
			{
				ResourceStrings2.GetString(-922846355),
				new TextRunInfo(ResourceStrings2.GetString(-922846355), 0f, ResourceStrings2.GetString(-922977879))
			},
			{
				ResourceStrings2.GetString(-922845965),
				new TextRunInfo(ResourceStrings2.GetString(-922845965), 0f, ResourceStrings2.GetString(-922978015))
			},
			{
				ResourceStrings2.GetString(-922846063),
				new TextRunInfo(ResourceStrings2.GetString(-922846063), 0f, ResourceStrings2.GetString(-922977715))
			},
			{
				ResourceStrings2.GetString(-922846113),
				new TextRunInfo(ResourceStrings2.GetString(-922846113), 0f, ResourceStrings2.GetString(-922977343))
			},
			{
				ResourceStrings2.GetString(-922845548),
				new TextRunInfo(ResourceStrings2.GetString(-922845548), 0f, ResourceStrings2.GetString(-922977451))
			},
			{
				ResourceStrings2.GetString(-922845207),
				new TextRunInfo(ResourceStrings2.GetString(-922845207), 875f, ResourceStrings2.GetString(-922976867))
			},
			{
				ResourceStrings2.GetString(-922845275),
				new TextRunInfo(ResourceStrings2.GetString(-922845275), 2482f, ResourceStrings2.GetString(-922976899))
			},
			{
				ResourceStrings2.GetString(-922849039),
				new TextRunInfo(ResourceStrings2.GetString(-922849039), 2482f, ResourceStrings2.GetString(-922976402))
			},
			{
				ResourceStrings2.GetString(-922849239),
				new TextRunInfo(ResourceStrings2.GetString(-922849239), 3723f, ResourceStrings2.GetString(-922979905))
			},
			{
				ResourceStrings2.GetString(-922849006),
				new TextRunInfo(ResourceStrings2.GetString(-922849006), 3723f, ResourceStrings2.GetString(-922979408))
			}
		});
		// Returns the tertiary table to the caller. As with the other builders, a second call
		// yields a separate, equal-content Hashtable and re-runs every ResourceStrings2 lookup.
		return hashtable;
	}
}
