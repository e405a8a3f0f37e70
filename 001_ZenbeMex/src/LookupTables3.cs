using System.Collections.Generic;


/// <summary>
/// Seven string-to-string tables that are filled once, when the type is first used. The code shown
/// writes to them only from the static constructor. After that, concurrent readers all see the same
/// finished contents, as long as nothing else adds entries later.
/// </summary>
internal static class LookupTables3
{
	/// <summary>
	/// Holds 174 entries, the widest key set in this class. It also holds 17 keys (the block filled
	/// from line 43) that Map2, Map3 and Map4 lack, so a lookup that works here can miss in those
	/// three tables.
	/// </summary>
	private static readonly Dictionary<string, string> Map1 = new Dictionary<string, string>();
	
	/// <summary>
	/// Uses the same 157 keys as Map3 and Map4: Map1's keys without the 17-key block. Keys are
	/// compared with the default ordinal, case-sensitive string comparer, because no comparer is
	/// passed.
	/// </summary>
	private static readonly Dictionary<string, string> Map2 = new Dictionary<string, string>();
	
	/// <summary>
	/// Holds the same 157 keys as Map2 and Map4. This is the one table where the first two keys map
	/// to different values, while every other table gives that pair a shared value.
	/// </summary>
	private static readonly Dictionary<string, string> Map3 = new Dictionary<string, string>();

	/// <summary>
	/// Holds the same 157 keys as Map2 and Map3. Some of its values repeat ones used earlier for
	/// unrelated key groups, so its values do not line up one-to-one with its key groups.
	/// </summary>
	private static readonly Dictionary<string, string> Map4 = new Dictionary<string, string>();
	
	/// <summary>
	/// Holds only 27 keys. Map6 and Map7 use the same 27 keys, all of them also present in Map1
	/// through Map4. A key that exists in the wider tables can therefore be missing here, so
	/// readers should use TryGetValue or ContainsKey rather than the indexer.
	/// </summary>
	private static readonly Dictionary<string, string> Map5 = new Dictionary<string, string>();
	
	/// <summary>
	/// Same 27 keys as Map5 and Map7, grouped the same way, but with its own values.
	/// </summary>
	private static readonly Dictionary<string, string> Map6 = new Dictionary<string, string>();
	
	/// <summary>
	/// Same 27 keys as Map5 and Map6, grouped the same way, but with its own values.
	/// </summary>
	private static readonly Dictionary<string, string> Map7 = new Dictionary<string, string>();
	
	
	/// <summary>
	/// The runtime runs this once per AppDomain, before the first access to any member, and under a
	/// type-initialization lock, so the tables are never seen half-built. If anything here throws,
	/// every later use of LookupTables3 fails with TypeInitializationException for the rest of the
	/// process. The constructor does not retry.
	/// </summary>
	static LookupTables3()
	{
		// Each Fill method writes only to its own table and reads only StringTable2, so these
		// calls have no ordering dependency on one another. A new Fill method that reads one of
		// the other maps would have to run after the method that fills that map.
		FillMap1();
		FillMap2();
		FillMap5();
		FillMap6();
		FillMap7();
		// Map3 and Map4 are filled last. Nothing in them depends on earlier maps, so moving these
		// two calls up would not change any table's contents.
		FillMap3();
		FillMap4();
	}
	
	
	/// <summary>
	/// Keys and values both come from StringTable2.Lookup, so this table depends on StringTable2
	/// being usable when this class initializes. The indexer setter is used rather than Add, so if
	/// two ids resolve to the same key string, the later line silently replaces the earlier value
	/// and does not throw. A null key from Lookup would throw ArgumentNullException and break type
	/// initialization.
	/// </summary>
	private static void FillMap1()
	{
		// Entries come in runs: consecutive keys that share one value form one group, and a new
		// value starts a new group. To add a key to an existing group, copy the value id from a
		// neighbouring line, because the grouping is visible only through those ids.
		Map1[StringTable2.Lookup(-2076906621)] = StringTable2.Lookup(-2077214773);
		Map1[StringTable2.Lookup(-2076906566)] = StringTable2.Lookup(-2077214773);
		Map1[StringTable2.Lookup(-2076906570)] = StringTable2.Lookup(-2077214726);
		Map1[StringTable2.Lookup(-2076906579)] = StringTable2.Lookup(-2077214726);
		// These 17 keys, all mapped to one value, exist only in Map1. A caller that looks one of
		// them up in Map2, Map3 or Map4 gets no entry.
		Map1[StringTable2.Lookup(-2076873430)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906560)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906500)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906520)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906524)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906992)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906996)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906952)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906956)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906976)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906916)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906936)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906940)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906896)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906900)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906856)] = StringTable2.Lookup(-2077214731);
		Map1[StringTable2.Lookup(-2076906860)] = StringTable2.Lookup(-2077214731);
		// The value id here is -2077215214. Lines 43 to 59 use -2077214731, a different value,
		// even though the key ids are close together. Key ids that sit near each other do not
		// imply the same value.
		Map1[StringTable2.Lookup(-2076906880)] = StringTable2.Lookup(-2077215214);
		Map1[StringTable2.Lookup(-2076906817)] = StringTable2.Lookup(-2077215214);
		// string.Empty is stored as a real value, so ContainsKey returns true and TryGetValue
		// succeeds for these keys. Callers have to check for an empty result themselves if they
		// want to tell "mapped to nothing" apart from "mapped to text". The same key groups get
		// string.Empty in Map1 through Map4.
		Map1[StringTable2.Lookup(-2076906837)] = string.Empty;
		Map1[StringTable2.Lookup(-2076906841)] = string.Empty;
		Map1[StringTable2.Lookup(-2076906786)] = string.Empty;
		Map1[StringTable2.Lookup(-2076906803)] = string.Empty;
		Map1[StringTable2.Lookup(-2077215179)] = string.Empty;
		Map1[StringTable2.Lookup(-2076906756)] = string.Empty;
		Map1[StringTable2.Lookup(-2076906773)] = string.Empty;
		// Two keys per value is the most common shape in this table. The 21-line run starting at
		// line 177 is the largest group to share one value.
		Map1[StringTable2.Lookup(-2076906777)] = StringTable2.Lookup(-2077215199);
		Map1[StringTable2.Lookup(-2076906210)] = StringTable2.Lookup(-2077215199);
		Map1[StringTable2.Lookup(-2076906234)] = StringTable2.Lookup(-2077215156);
		Map1[StringTable2.Lookup(-2076906230)] = StringTable2.Lookup(-2077215156);
		Map1[StringTable2.Lookup(-2076906190)] = string.Empty;
		Map1[StringTable2.Lookup(-2076906207)] = string.Empty;
		Map1[StringTable2.Lookup(-2076906160)] = string.Empty;
		Map1[StringTable2.Lookup(-2076906164)] = StringTable2.Lookup(-2077215113);
		Map1[StringTable2.Lookup(-2076906117)] = StringTable2.Lookup(-2077215113);
		Map1[StringTable2.Lookup(-2076906141)] = StringTable2.Lookup(-2077215080);
		Map1[StringTable2.Lookup(-2076906086)] = StringTable2.Lookup(-2077215080);
		Map1[StringTable2.Lookup(-2076906071)] = StringTable2.Lookup(-2077215096);
		Map1[StringTable2.Lookup(-2076906075)] = StringTable2.Lookup(-2077215099);
		Map1[StringTable2.Lookup(-2076905985)] = StringTable2.Lookup(-2077215054);
		Map1[StringTable2.Lookup(-2076906007)] = StringTable2.Lookup(-2077215057);
		Map1[StringTable2.Lookup(-2076906468)] = StringTable2.Lookup(-2077215057);
		Map1[StringTable2.Lookup(-2076906016)] = StringTable2.Lookup(-2077215057);
		Map1[StringTable2.Lookup(-2076874028)] = StringTable2.Lookup(-2077215011);
		Map1[StringTable2.Lookup(-2076906488)] = StringTable2.Lookup(-2077215011);
		Map1[StringTable2.Lookup(-2076874119)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076906492)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076874109)] = StringTable2.Lookup(-2077214986);
		Map1[StringTable2.Lookup(-2076874129)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906370)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906390)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906394)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906311)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906335)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906275)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906295)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076897217)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906299)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906255)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076906259)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076905703)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076905707)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076897277)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076905727)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076905667)] = StringTable2.Lookup(-2077214773);
		Map1[StringTable2.Lookup(-2076905676)] = StringTable2.Lookup(-2077214773);
		Map1[StringTable2.Lookup(-2076890726)] = StringTable2.Lookup(-2077215003);
		Map1[StringTable2.Lookup(-2076905658)] = StringTable2.Lookup(-2077215003);
		Map1[StringTable2.Lookup(-2076874083)] = StringTable2.Lookup(-2077218539);
		Map1[StringTable2.Lookup(-2076905614)] = StringTable2.Lookup(-2077218539);
		Map1[StringTable2.Lookup(-2076905574)] = StringTable2.Lookup(-2077218539);
		Map1[StringTable2.Lookup(-2076905538)] = StringTable2.Lookup(-2077218539);
		Map1[StringTable2.Lookup(-2076905562)] = StringTable2.Lookup(-2077218539);
		Map1[StringTable2.Lookup(-2076905522)] = StringTable2.Lookup(-2077218539);
		Map1[StringTable2.Lookup(-2076896260)] = StringTable2.Lookup(-2077218539);
		Map1[StringTable2.Lookup(-2076905971)] = StringTable2.Lookup(-2077218539);
		Map1[StringTable2.Lookup(-2076905896)] = string.Empty;
		Map1[StringTable2.Lookup(-2076905900)] = StringTable2.Lookup(-2077218555);
		Map1[StringTable2.Lookup(-2076905917)] = StringTable2.Lookup(-2077218555);
		Map1[StringTable2.Lookup(-2076874128)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076905857)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076905877)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076905881)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076905837)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076905841)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076874604)] = StringTable2.Lookup(-2077218516);
		Map1[StringTable2.Lookup(-2076905797)] = StringTable2.Lookup(-2077218516);
		Map1[StringTable2.Lookup(-2076874585)] = StringTable2.Lookup(-2077218479);
		Map1[StringTable2.Lookup(-2076905744)] = StringTable2.Lookup(-2077218479);
		Map1[StringTable2.Lookup(-2076905748)] = StringTable2.Lookup(-2077218494);
		Map1[StringTable2.Lookup(-2076909285)] = StringTable2.Lookup(-2077218494);
		Map1[StringTable2.Lookup(-2076874045)] = StringTable2.Lookup(-2077218443);
		Map1[StringTable2.Lookup(-2076909289)] = StringTable2.Lookup(-2077218443);
		Map1[StringTable2.Lookup(-2076909250)] = StringTable2.Lookup(-2077218405);
		Map1[StringTable2.Lookup(-2076909259)] = StringTable2.Lookup(-2077218405);
		Map1[StringTable2.Lookup(-2076903949)] = StringTable2.Lookup(-2077218422);
		Map1[StringTable2.Lookup(-2076909219)] = StringTable2.Lookup(-2077218422);
		Map1[StringTable2.Lookup(-2076909201)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076874092)] = StringTable2.Lookup(-2077218373);
		Map1[StringTable2.Lookup(-2076909157)] = StringTable2.Lookup(-2077218373);
		Map1[StringTable2.Lookup(-2076909161)] = StringTable2.Lookup(-2077218373);
		Map1[StringTable2.Lookup(-2076873286)] = StringTable2.Lookup(-2077218380);
		Map1[StringTable2.Lookup(-2076909181)] = StringTable2.Lookup(-2077218380);
		Map1[StringTable2.Lookup(-2076873300)] = StringTable2.Lookup(-2077218395);
		Map1[StringTable2.Lookup(-2076909515)] = StringTable2.Lookup(-2077218395);
		Map1[StringTable2.Lookup(-2076909454)] = StringTable2.Lookup(-2077218350);
		Map1[StringTable2.Lookup(-2076909463)] = StringTable2.Lookup(-2077218350);
		Map1[StringTable2.Lookup(-2076909467)] = StringTable2.Lookup(-2077218309);
		Map1[StringTable2.Lookup(-2076909412)] = StringTable2.Lookup(-2077218309);
		Map1[StringTable2.Lookup(-2076909436)] = StringTable2.Lookup(-2077215113);
		Map1[StringTable2.Lookup(-2076909389)] = StringTable2.Lookup(-2077215113);
		Map1[StringTable2.Lookup(-2076907167)] = StringTable2.Lookup(-2077218326);
		Map1[StringTable2.Lookup(-2076909349)] = StringTable2.Lookup(-2077218326);
		Map1[StringTable2.Lookup(-2076909393)] = StringTable2.Lookup(-2077218326);
		Map1[StringTable2.Lookup(-2076909373)] = StringTable2.Lookup(-2077214894);
		Map1[StringTable2.Lookup(-2076874054)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076908637)] = StringTable2.Lookup(-2077218330);
		Map1[StringTable2.Lookup(-2076908582)] = StringTable2.Lookup(-2077218330);
		Map1[StringTable2.Lookup(-2076873990)] = StringTable2.Lookup(-2077218799);
		Map1[StringTable2.Lookup(-2076908586)] = StringTable2.Lookup(-2077218799);
		Map1[StringTable2.Lookup(-2076874063)] = StringTable2.Lookup(-2077218815);
		Map1[StringTable2.Lookup(-2076908606)] = StringTable2.Lookup(-2077218815);
		Map1[StringTable2.Lookup(-2076908546)] = StringTable2.Lookup(-2077218815);
		Map1[StringTable2.Lookup(-2076873999)] = StringTable2.Lookup(-2077218766);
		Map1[StringTable2.Lookup(-2076908962)] = StringTable2.Lookup(-2077218766);
		Map1[StringTable2.Lookup(-2076873460)] = StringTable2.Lookup(-2077218783);
		Map1[StringTable2.Lookup(-2076908942)] = StringTable2.Lookup(-2077218783);
		Map1[StringTable2.Lookup(-2076908270)] = StringTable2.Lookup(-2077215113);
		Map1[StringTable2.Lookup(-2076908232)] = StringTable2.Lookup(-2077215113);
		Map1[StringTable2.Lookup(-2077218738)] = StringTable2.Lookup(-2077215113);
		Map1[StringTable2.Lookup(-2076908146)] = StringTable2.Lookup(-2077218691);
		Map1[StringTable2.Lookup(-2076908155)] = StringTable2.Lookup(-2077218691);
		Map1[StringTable2.Lookup(-2076908111)] = StringTable2.Lookup(-2077218422);
		Map1[StringTable2.Lookup(-2076908120)] = StringTable2.Lookup(-2077218422);
		Map1[StringTable2.Lookup(-2076874138)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908093)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908033)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908053)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908057)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908525)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908529)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908485)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908489)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908509)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908449)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908469)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908473)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908429)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908433)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908389)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908393)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908413)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076949314)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908372)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076908328)] = StringTable2.Lookup(-2077218706);
		Map1[StringTable2.Lookup(-2076874072)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076908352)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076908292)] = StringTable2.Lookup(-2077215034);
		Map1[StringTable2.Lookup(-2076873777)] = StringTable2.Lookup(-2077218659);
		Map1[StringTable2.Lookup(-2076907666)] = StringTable2.Lookup(-2077218659);
		Map1[StringTable2.Lookup(-2076874521)] = StringTable2.Lookup(-2077218682);
		Map1[StringTable2.Lookup(-2076907566)] = StringTable2.Lookup(-2077218682);
		Map1[StringTable2.Lookup(-2076907570)] = string.Empty;
		Map1[StringTable2.Lookup(-2077218638)] = string.Empty;
		Map1[StringTable2.Lookup(-2076907526)] = StringTable2.Lookup(-2077218642);
		Map1[StringTable2.Lookup(-2076907535)] = StringTable2.Lookup(-2077218642);
		Map1[StringTable2.Lookup(-2076907539)] = StringTable2.Lookup(-2077218615);
		Map1[StringTable2.Lookup(-2076907548)] = StringTable2.Lookup(-2077218615);
		Map1[StringTable2.Lookup(-2076907947)] = StringTable2.Lookup(-2077218568);
		Map1[StringTable2.Lookup(-2076907956)] = StringTable2.Lookup(-2077218568);
	}
	
	
	/// <summary>
	/// Built the same way as FillMap1, with overwrite-on-duplicate semantics, but without Map1's
	/// 17-key block. It still starts with the same key order, which makes it easier to compare the
	/// tables line by line.
	/// </summary>
	private static void FillMap2()
	{
		// The value ids in this method are mostly different from Map1's. Where the grouping
		// matches Map1, only the target string changes, so a key added to Map1 usually needs a
		// matching line here.
		Map2[StringTable2.Lookup(-2076906621)] = StringTable2.Lookup(-2077218585);
		Map2[StringTable2.Lookup(-2076906566)] = StringTable2.Lookup(-2077218585);
		Map2[StringTable2.Lookup(-2076906570)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906579)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906880)] = StringTable2.Lookup(-2077218031);
		Map2[StringTable2.Lookup(-2076906817)] = StringTable2.Lookup(-2077218031);
		// These keys again map to string.Empty: present, but with no text. Removing them would
		// change lookups from "found, empty" to "not found".
		Map2[StringTable2.Lookup(-2076906837)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906841)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906786)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906803)] = string.Empty;
		Map2[StringTable2.Lookup(-2077215179)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906756)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906773)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906777)] = StringTable2.Lookup(-2077218042);
		Map2[StringTable2.Lookup(-2076906210)] = StringTable2.Lookup(-2077218042);
		Map2[StringTable2.Lookup(-2076906234)] = StringTable2.Lookup(-2077218001);
		Map2[StringTable2.Lookup(-2076906230)] = StringTable2.Lookup(-2077218001);
		Map2[StringTable2.Lookup(-2076906190)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906207)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906160)] = string.Empty;
		Map2[StringTable2.Lookup(-2076906164)] = StringTable2.Lookup(-2077217960);
		Map2[StringTable2.Lookup(-2076906117)] = StringTable2.Lookup(-2077217960);
		Map2[StringTable2.Lookup(-2076906141)] = StringTable2.Lookup(-2077217981);
		Map2[StringTable2.Lookup(-2076906086)] = StringTable2.Lookup(-2077217981);
		Map2[StringTable2.Lookup(-2076906071)] = StringTable2.Lookup(-2077217924);
		Map2[StringTable2.Lookup(-2076906075)] = StringTable2.Lookup(-2077217937);
		Map2[StringTable2.Lookup(-2076905985)] = StringTable2.Lookup(-2077217948);
		Map2[StringTable2.Lookup(-2076906007)] = StringTable2.Lookup(-2077217903);
		Map2[StringTable2.Lookup(-2076906468)] = StringTable2.Lookup(-2077217903);
		Map2[StringTable2.Lookup(-2076906016)] = StringTable2.Lookup(-2077217903);
		Map2[StringTable2.Lookup(-2076874028)] = StringTable2.Lookup(-2077217919);
		Map2[StringTable2.Lookup(-2076906488)] = StringTable2.Lookup(-2077217919);
		Map2[StringTable2.Lookup(-2076874119)] = StringTable2.Lookup(-2077217869);
		Map2[StringTable2.Lookup(-2076906492)] = StringTable2.Lookup(-2077217869);
		Map2[StringTable2.Lookup(-2076874109)] = StringTable2.Lookup(-2077217875);
		Map2[StringTable2.Lookup(-2076874129)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906370)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906390)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906394)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906311)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906335)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906275)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906295)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076897217)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906299)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906255)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076906259)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076905703)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076905707)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076897277)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076905727)] = StringTable2.Lookup(-2077214910);
		Map2[StringTable2.Lookup(-2076905667)] = StringTable2.Lookup(-2077217837);
		Map2[StringTable2.Lookup(-2076905676)] = StringTable2.Lookup(-2077217837);
		Map2[StringTable2.Lookup(-2076890726)] = StringTable2.Lookup(-2077217854);
		Map2[StringTable2.Lookup(-2076905658)] = StringTable2.Lookup(-2077217854);
		Map2[StringTable2.Lookup(-2076874083)] = StringTable2.Lookup(-2077217806);
		Map2[StringTable2.Lookup(-2076905614)] = StringTable2.Lookup(-2077217806);
		Map2[StringTable2.Lookup(-2076905574)] = StringTable2.Lookup(-2077217806);
		Map2[StringTable2.Lookup(-2076905538)] = StringTable2.Lookup(-2077217806);
		Map2[StringTable2.Lookup(-2076905562)] = StringTable2.Lookup(-2077217806);
		Map2[StringTable2.Lookup(-2076905522)] = StringTable2.Lookup(-2077217806);
		Map2[StringTable2.Lookup(-2076896260)] = StringTable2.Lookup(-2077217806);
		Map2[StringTable2.Lookup(-2076905971)] = StringTable2.Lookup(-2077217806);
		Map2[StringTable2.Lookup(-2076905896)] = string.Empty;
		Map2[StringTable2.Lookup(-2076905900)] = StringTable2.Lookup(-2077217821);
		Map2[StringTable2.Lookup(-2076905917)] = StringTable2.Lookup(-2077217821);
		Map2[StringTable2.Lookup(-2076874128)] = StringTable2.Lookup(-2077218296);
		Map2[StringTable2.Lookup(-2076905857)] = StringTable2.Lookup(-2077218296);
		Map2[StringTable2.Lookup(-2076905877)] = StringTable2.Lookup(-2077218296);
		Map2[StringTable2.Lookup(-2076905881)] = StringTable2.Lookup(-2077218296);
		Map2[StringTable2.Lookup(-2076905837)] = StringTable2.Lookup(-2077218296);
		Map2[StringTable2.Lookup(-2076905841)] = StringTable2.Lookup(-2077218296);
		Map2[StringTable2.Lookup(-2076874604)] = StringTable2.Lookup(-2077218247);
		Map2[StringTable2.Lookup(-2076905797)] = StringTable2.Lookup(-2077218247);
		Map2[StringTable2.Lookup(-2076874585)] = StringTable2.Lookup(-2077218268);
		Map2[StringTable2.Lookup(-2076905744)] = StringTable2.Lookup(-2077218268);
		Map2[StringTable2.Lookup(-2076905748)] = StringTable2.Lookup(-2077218219);
		Map2[StringTable2.Lookup(-2076909285)] = StringTable2.Lookup(-2077218219);
		Map2[StringTable2.Lookup(-2076874045)] = StringTable2.Lookup(-2077218184);
		Map2[StringTable2.Lookup(-2076909289)] = StringTable2.Lookup(-2077218184);
		Map2[StringTable2.Lookup(-2076909250)] = StringTable2.Lookup(-2077218197);
		Map2[StringTable2.Lookup(-2076909259)] = StringTable2.Lookup(-2077218197);
		Map2[StringTable2.Lookup(-2076903949)] = StringTable2.Lookup(-2077218208);
		Map2[StringTable2.Lookup(-2076909219)] = StringTable2.Lookup(-2077218208);
		Map2[StringTable2.Lookup(-2076909201)] = StringTable2.Lookup(-2077218158);
		Map2[StringTable2.Lookup(-2076874092)] = StringTable2.Lookup(-2077218173);
		Map2[StringTable2.Lookup(-2076909157)] = StringTable2.Lookup(-2077218173);
		Map2[StringTable2.Lookup(-2076909161)] = StringTable2.Lookup(-2077218173);
		Map2[StringTable2.Lookup(-2076873286)] = StringTable2.Lookup(-2077218125);
		Map2[StringTable2.Lookup(-2076909181)] = StringTable2.Lookup(-2077218125);
		Map2[StringTable2.Lookup(-2076873300)] = StringTable2.Lookup(-2077218136);
		Map2[StringTable2.Lookup(-2076909515)] = StringTable2.Lookup(-2077218136);
		Map2[StringTable2.Lookup(-2076909454)] = StringTable2.Lookup(-2077218139);
		Map2[StringTable2.Lookup(-2076909463)] = StringTable2.Lookup(-2077218139);
		Map2[StringTable2.Lookup(-2076909467)] = StringTable2.Lookup(-2077218098);
		Map2[StringTable2.Lookup(-2076909412)] = StringTable2.Lookup(-2077218098);
		Map2[StringTable2.Lookup(-2076909436)] = StringTable2.Lookup(-2077218057);
		Map2[StringTable2.Lookup(-2076909389)] = StringTable2.Lookup(-2077218057);
		Map2[StringTable2.Lookup(-2076907167)] = StringTable2.Lookup(-2077217506);
		Map2[StringTable2.Lookup(-2076909349)] = StringTable2.Lookup(-2077217506);
		Map2[StringTable2.Lookup(-2076909393)] = StringTable2.Lookup(-2077217506);
		Map2[StringTable2.Lookup(-2076909373)] = StringTable2.Lookup(-2077217523);
		Map2[StringTable2.Lookup(-2076874054)] = StringTable2.Lookup(-2077217869);
		Map2[StringTable2.Lookup(-2076908637)] = StringTable2.Lookup(-2077217482);
		Map2[StringTable2.Lookup(-2076908582)] = StringTable2.Lookup(-2077217482);
		Map2[StringTable2.Lookup(-2076873990)] = StringTable2.Lookup(-2077217445);
		Map2[StringTable2.Lookup(-2076908586)] = StringTable2.Lookup(-2077217445);
		Map2[StringTable2.Lookup(-2076874063)] = StringTable2.Lookup(-2077217461);
		Map2[StringTable2.Lookup(-2076908606)] = StringTable2.Lookup(-2077217461);
		Map2[StringTable2.Lookup(-2076908546)] = StringTable2.Lookup(-2077217461);
		Map2[StringTable2.Lookup(-2076873999)] = StringTable2.Lookup(-2077217413);
		Map2[StringTable2.Lookup(-2076908962)] = StringTable2.Lookup(-2077217413);
		Map2[StringTable2.Lookup(-2076873460)] = StringTable2.Lookup(-2077217420);
		Map2[StringTable2.Lookup(-2076908942)] = StringTable2.Lookup(-2077217420);
		Map2[StringTable2.Lookup(-2076908270)] = StringTable2.Lookup(-2077217377);
		Map2[StringTable2.Lookup(-2076908232)] = StringTable2.Lookup(-2077217377);
		Map2[StringTable2.Lookup(-2077218738)] = StringTable2.Lookup(-2077217377);
		Map2[StringTable2.Lookup(-2076908146)] = StringTable2.Lookup(-2077217408);
		Map2[StringTable2.Lookup(-2076908155)] = StringTable2.Lookup(-2077217408);
		Map2[StringTable2.Lookup(-2076908111)] = StringTable2.Lookup(-2077217358);
		Map2[StringTable2.Lookup(-2076908120)] = StringTable2.Lookup(-2077217358);
		Map2[StringTable2.Lookup(-2076874138)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908093)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908033)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908053)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908057)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908525)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908529)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908485)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908489)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908509)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908449)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908469)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908473)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908429)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908433)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908389)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908393)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908413)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076949314)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908372)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076908328)] = StringTable2.Lookup(-2077217373);
		Map2[StringTable2.Lookup(-2076874072)] = StringTable2.Lookup(-2077217325);
		Map2[StringTable2.Lookup(-2076908352)] = StringTable2.Lookup(-2077217325);
		Map2[StringTable2.Lookup(-2076908292)] = StringTable2.Lookup(-2077217325);
		Map2[StringTable2.Lookup(-2076873777)] = StringTable2.Lookup(-2077217329);
		Map2[StringTable2.Lookup(-2076907666)] = StringTable2.Lookup(-2077217329);
		Map2[StringTable2.Lookup(-2076874521)] = StringTable2.Lookup(-2077217296);
		Map2[StringTable2.Lookup(-2076907566)] = StringTable2.Lookup(-2077217296);
		Map2[StringTable2.Lookup(-2076907570)] = string.Empty;
		Map2[StringTable2.Lookup(-2077218638)] = string.Empty;
		Map2[StringTable2.Lookup(-2076907526)] = StringTable2.Lookup(-2077217310);
		Map2[StringTable2.Lookup(-2076907535)] = StringTable2.Lookup(-2077217310);
		Map2[StringTable2.Lookup(-2076907539)] = StringTable2.Lookup(-2077217777);
		Map2[StringTable2.Lookup(-2076907548)] = StringTable2.Lookup(-2077217777);
		Map2[StringTable2.Lookup(-2076907947)] = StringTable2.Lookup(-2077217758);
		Map2[StringTable2.Lookup(-2076907956)] = StringTable2.Lookup(-2077217758);
	}
	
	
	/// <summary>
	/// Covers only three key groups from the wider tables (the groups starting at lines 383, 399
	/// and 405) plus three single keys. Every other key is absent here.
	/// </summary>
	private static void FillMap5()
	{
		// The first two keys share one value here, as they do in Map1, Map2, Map4, Map6 and Map7.
		Map5[StringTable2.Lookup(-2076906621)] = StringTable2.Lookup(-2077217719);
		Map5[StringTable2.Lookup(-2076906566)] = StringTable2.Lookup(-2077217719);
		Map5[StringTable2.Lookup(-2076906071)] = StringTable2.Lookup(-2077217687);
		// These 16 keys share one value in every one of the seven tables. That makes the group a
		// good reference point when checking the tables against one another.
		Map5[StringTable2.Lookup(-2076874129)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906370)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906390)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906394)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906311)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906335)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906275)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906295)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076897217)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906299)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906255)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076906259)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076905703)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076905707)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076897277)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076905727)] = StringTable2.Lookup(-2077214852);
		Map5[StringTable2.Lookup(-2076874128)] = StringTable2.Lookup(-2077217636);
		Map5[StringTable2.Lookup(-2076905857)] = StringTable2.Lookup(-2077217636);
		Map5[StringTable2.Lookup(-2076905877)] = StringTable2.Lookup(-2077217636);
		Map5[StringTable2.Lookup(-2076905881)] = StringTable2.Lookup(-2077217636);
		Map5[StringTable2.Lookup(-2076905837)] = StringTable2.Lookup(-2077217636);
		Map5[StringTable2.Lookup(-2076905841)] = StringTable2.Lookup(-2077217636);
		Map5[StringTable2.Lookup(-2076873286)] = StringTable2.Lookup(-2077217615);
		Map5[StringTable2.Lookup(-2076909181)] = StringTable2.Lookup(-2077217615);
	}
	
	
	/// <summary>
	/// Has exactly the same key lines as FillMap5, in the same order, with only the value ids
	/// changed. Any key added to one of Map5, Map6 or Map7 should be checked against the other two,
	/// because callers may look up the same key in all three.
	/// </summary>
	private static void FillMap6()
	{
		Map6[StringTable2.Lookup(-2076906621)] = StringTable2.Lookup(-2077217584);
		Map6[StringTable2.Lookup(-2076906566)] = StringTable2.Lookup(-2077217584);
		Map6[StringTable2.Lookup(-2076906071)] = StringTable2.Lookup(-2077217542);
		Map6[StringTable2.Lookup(-2076874129)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906370)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906390)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906394)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906311)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906335)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906275)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906295)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076897217)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906299)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906255)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076906259)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076905703)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076905707)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076897277)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076905727)] = StringTable2.Lookup(-2077214818);
		Map6[StringTable2.Lookup(-2076874128)] = StringTable2.Lookup(-2077217547);
		Map6[StringTable2.Lookup(-2076905857)] = StringTable2.Lookup(-2077217547);
		Map6[StringTable2.Lookup(-2076905877)] = StringTable2.Lookup(-2077217547);
		Map6[StringTable2.Lookup(-2076905881)] = StringTable2.Lookup(-2077217547);
		Map6[StringTable2.Lookup(-2076905837)] = StringTable2.Lookup(-2077217547);
		Map6[StringTable2.Lookup(-2076905841)] = StringTable2.Lookup(-2077217547);
		Map6[StringTable2.Lookup(-2076873286)] = StringTable2.Lookup(-2077217013);
		Map6[StringTable2.Lookup(-2076909181)] = StringTable2.Lookup(-2077217013);
	}
	
	
	/// <summary>
	/// Has exactly the same keys as FillMap5 and FillMap6. Again, only the value ids differ.
	/// </summary>
	private static void FillMap7()
	{
		Map7[StringTable2.Lookup(-2076906621)] = StringTable2.Lookup(-2077216976);
		Map7[StringTable2.Lookup(-2076906566)] = StringTable2.Lookup(-2077216976);
		Map7[StringTable2.Lookup(-2076906071)] = StringTable2.Lookup(-2077216934);
		Map7[StringTable2.Lookup(-2076874129)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906370)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906390)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906394)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906311)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906335)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906275)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906295)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076897217)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906299)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906255)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076906259)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076905703)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076905707)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076897277)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076905727)] = StringTable2.Lookup(-2077214841);
		Map7[StringTable2.Lookup(-2076874128)] = StringTable2.Lookup(-2077216939);
		Map7[StringTable2.Lookup(-2076905857)] = StringTable2.Lookup(-2077216939);
		Map7[StringTable2.Lookup(-2076905877)] = StringTable2.Lookup(-2077216939);
		Map7[StringTable2.Lookup(-2076905881)] = StringTable2.Lookup(-2077216939);
		Map7[StringTable2.Lookup(-2076905837)] = StringTable2.Lookup(-2077216939);
		Map7[StringTable2.Lookup(-2076905841)] = StringTable2.Lookup(-2077216939);
		Map7[StringTable2.Lookup(-2076873286)] = StringTable2.Lookup(-2077216908);
		Map7[StringTable2.Lookup(-2076909181)] = StringTable2.Lookup(-2077216908);
	}
	
	
	/// <summary>
	/// Has the same 157 keys as Map2 and Map3. Not all values are unique per group: line 510 reuses
	/// the value from line 476, and line 631 reuses the value from line 478.
	/// </summary>
	private static void FillMap4()
	{
		Map4[StringTable2.Lookup(-2076906621)] = StringTable2.Lookup(-2077216879);
		Map4[StringTable2.Lookup(-2076906566)] = StringTable2.Lookup(-2077216879);
		Map4[StringTable2.Lookup(-2076906570)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906579)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906880)] = StringTable2.Lookup(-2077216892);
		Map4[StringTable2.Lookup(-2076906817)] = StringTable2.Lookup(-2077216892);
		Map4[StringTable2.Lookup(-2076906837)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906841)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906786)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906803)] = string.Empty;
		Map4[StringTable2.Lookup(-2077215179)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906756)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906773)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906777)] = StringTable2.Lookup(-2077216849);
		Map4[StringTable2.Lookup(-2076906210)] = StringTable2.Lookup(-2077216849);
		Map4[StringTable2.Lookup(-2076906234)] = StringTable2.Lookup(-2077216822);
		Map4[StringTable2.Lookup(-2076906230)] = StringTable2.Lookup(-2077216822);
		Map4[StringTable2.Lookup(-2076906190)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906207)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906160)] = string.Empty;
		Map4[StringTable2.Lookup(-2076906164)] = StringTable2.Lookup(-2077216779);
		Map4[StringTable2.Lookup(-2076906117)] = StringTable2.Lookup(-2077216779);
		Map4[StringTable2.Lookup(-2076906141)] = StringTable2.Lookup(-2077217262);
		Map4[StringTable2.Lookup(-2076906086)] = StringTable2.Lookup(-2077217262);
		Map4[StringTable2.Lookup(-2076906071)] = StringTable2.Lookup(-2077217279);
		Map4[StringTable2.Lookup(-2076906075)] = StringTable2.Lookup(-2077217232);
		Map4[StringTable2.Lookup(-2076905985)] = StringTable2.Lookup(-2077217232);
		Map4[StringTable2.Lookup(-2076906007)] = StringTable2.Lookup(-2077217245);
		Map4[StringTable2.Lookup(-2076906468)] = StringTable2.Lookup(-2077217245);
		Map4[StringTable2.Lookup(-2076906016)] = StringTable2.Lookup(-2077217245);
		Map4[StringTable2.Lookup(-2076874028)] = StringTable2.Lookup(-2077217198);
		Map4[StringTable2.Lookup(-2076906488)] = StringTable2.Lookup(-2077217198);
		Map4[StringTable2.Lookup(-2076874119)] = StringTable2.Lookup(-2077217216);
		Map4[StringTable2.Lookup(-2076906492)] = StringTable2.Lookup(-2077217216);
		// This single key takes the same value as the first group at line 476, so two unrelated
		// key groups resolve to the same string in this table.
		Map4[StringTable2.Lookup(-2076874109)] = StringTable2.Lookup(-2077216879);
		Map4[StringTable2.Lookup(-2076874129)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906370)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906390)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906394)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906311)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906335)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906275)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906295)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076897217)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906299)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906255)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076906259)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076905703)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076905707)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076897277)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076905727)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076905667)] = StringTable2.Lookup(-2077217161);
		Map4[StringTable2.Lookup(-2076905676)] = StringTable2.Lookup(-2077217161);
		Map4[StringTable2.Lookup(-2076890726)] = StringTable2.Lookup(-2077217177);
		Map4[StringTable2.Lookup(-2076905658)] = StringTable2.Lookup(-2077217177);
		Map4[StringTable2.Lookup(-2076874083)] = StringTable2.Lookup(-2077217129);
		Map4[StringTable2.Lookup(-2076905614)] = StringTable2.Lookup(-2077217129);
		Map4[StringTable2.Lookup(-2076905574)] = StringTable2.Lookup(-2077217129);
		Map4[StringTable2.Lookup(-2076905538)] = StringTable2.Lookup(-2077217129);
		Map4[StringTable2.Lookup(-2076905562)] = StringTable2.Lookup(-2077217129);
		Map4[StringTable2.Lookup(-2076905522)] = StringTable2.Lookup(-2077217129);
		Map4[StringTable2.Lookup(-2076896260)] = StringTable2.Lookup(-2077217129);
		Map4[StringTable2.Lookup(-2076905971)] = StringTable2.Lookup(-2077217129);
		Map4[StringTable2.Lookup(-2076905896)] = string.Empty;
		Map4[StringTable2.Lookup(-2076905900)] = StringTable2.Lookup(-2077217151);
		Map4[StringTable2.Lookup(-2076905917)] = StringTable2.Lookup(-2077217151);
		Map4[StringTable2.Lookup(-2076874128)] = StringTable2.Lookup(-2077217120);
		Map4[StringTable2.Lookup(-2076905857)] = StringTable2.Lookup(-2077217120);
		Map4[StringTable2.Lookup(-2076905877)] = StringTable2.Lookup(-2077217120);
		Map4[StringTable2.Lookup(-2076905881)] = StringTable2.Lookup(-2077217120);
		Map4[StringTable2.Lookup(-2076905837)] = StringTable2.Lookup(-2077217120);
		Map4[StringTable2.Lookup(-2076905841)] = StringTable2.Lookup(-2077217120);
		Map4[StringTable2.Lookup(-2076874604)] = StringTable2.Lookup(-2077217065);
		Map4[StringTable2.Lookup(-2076905797)] = StringTable2.Lookup(-2077217065);
		Map4[StringTable2.Lookup(-2076874585)] = StringTable2.Lookup(-2077217040);
		Map4[StringTable2.Lookup(-2076905744)] = StringTable2.Lookup(-2077217040);
		Map4[StringTable2.Lookup(-2076905748)] = StringTable2.Lookup(-2077217049);
		Map4[StringTable2.Lookup(-2076909285)] = StringTable2.Lookup(-2077217049);
		Map4[StringTable2.Lookup(-2076874045)] = StringTable2.Lookup(-2077220600);
		Map4[StringTable2.Lookup(-2076909289)] = StringTable2.Lookup(-2077220600);
		Map4[StringTable2.Lookup(-2076909250)] = StringTable2.Lookup(-2077220552);
		Map4[StringTable2.Lookup(-2076909259)] = StringTable2.Lookup(-2077220552);
		Map4[StringTable2.Lookup(-2076903949)] = StringTable2.Lookup(-2077220566);
		Map4[StringTable2.Lookup(-2076909219)] = StringTable2.Lookup(-2077220566);
		Map4[StringTable2.Lookup(-2076909201)] = StringTable2.Lookup(-2077220517);
		Map4[StringTable2.Lookup(-2076874092)] = StringTable2.Lookup(-2077220535);
		Map4[StringTable2.Lookup(-2076909157)] = StringTable2.Lookup(-2077220535);
		Map4[StringTable2.Lookup(-2076909161)] = StringTable2.Lookup(-2077220535);
		Map4[StringTable2.Lookup(-2076873286)] = StringTable2.Lookup(-2077220488);
		Map4[StringTable2.Lookup(-2076909181)] = StringTable2.Lookup(-2077220488);
		Map4[StringTable2.Lookup(-2076873300)] = StringTable2.Lookup(-2077220505);
		Map4[StringTable2.Lookup(-2076909515)] = StringTable2.Lookup(-2077220505);
		Map4[StringTable2.Lookup(-2076909454)] = StringTable2.Lookup(-2077220452);
		Map4[StringTable2.Lookup(-2076909463)] = StringTable2.Lookup(-2077220452);
		Map4[StringTable2.Lookup(-2076909467)] = StringTable2.Lookup(-2077220421);
		Map4[StringTable2.Lookup(-2076909412)] = StringTable2.Lookup(-2077220421);
		Map4[StringTable2.Lookup(-2076909436)] = StringTable2.Lookup(-2077220438);
		Map4[StringTable2.Lookup(-2076909389)] = StringTable2.Lookup(-2077220438);
		// These three keys reuse the value from lines 558 and 559, so Map4 merges two groups that
		// Map1 keeps apart.
		Map4[StringTable2.Lookup(-2076907167)] = StringTable2.Lookup(-2077220566);
		Map4[StringTable2.Lookup(-2076909349)] = StringTable2.Lookup(-2077220566);
		Map4[StringTable2.Lookup(-2076909393)] = StringTable2.Lookup(-2077220566);
		Map4[StringTable2.Lookup(-2076909373)] = StringTable2.Lookup(-2077220401);
		Map4[StringTable2.Lookup(-2076874054)] = StringTable2.Lookup(-2077220356);
		Map4[StringTable2.Lookup(-2076908637)] = StringTable2.Lookup(-2077220372);
		Map4[StringTable2.Lookup(-2076908582)] = StringTable2.Lookup(-2077220372);
		Map4[StringTable2.Lookup(-2076873990)] = StringTable2.Lookup(-2077220843);
		Map4[StringTable2.Lookup(-2076908586)] = StringTable2.Lookup(-2077220843);
		Map4[StringTable2.Lookup(-2076874063)] = StringTable2.Lookup(-2077220806);
		Map4[StringTable2.Lookup(-2076908606)] = StringTable2.Lookup(-2077220806);
		Map4[StringTable2.Lookup(-2076908546)] = StringTable2.Lookup(-2077220806);
		Map4[StringTable2.Lookup(-2076873999)] = StringTable2.Lookup(-2077220822);
		Map4[StringTable2.Lookup(-2076908962)] = StringTable2.Lookup(-2077220822);
		Map4[StringTable2.Lookup(-2076873460)] = StringTable2.Lookup(-2077220773);
		Map4[StringTable2.Lookup(-2076908942)] = StringTable2.Lookup(-2077220773);
		Map4[StringTable2.Lookup(-2076908270)] = StringTable2.Lookup(-2077216779);
		Map4[StringTable2.Lookup(-2076908232)] = StringTable2.Lookup(-2077216779);
		Map4[StringTable2.Lookup(-2077218738)] = StringTable2.Lookup(-2077216779);
		Map4[StringTable2.Lookup(-2076908146)] = StringTable2.Lookup(-2077217198);
		Map4[StringTable2.Lookup(-2076908155)] = StringTable2.Lookup(-2077217198);
		Map4[StringTable2.Lookup(-2076908111)] = StringTable2.Lookup(-2077220738);
		Map4[StringTable2.Lookup(-2076908120)] = StringTable2.Lookup(-2077220738);
		Map4[StringTable2.Lookup(-2076874138)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908093)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908033)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908053)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908057)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908525)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908529)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908485)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908489)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908509)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908449)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908469)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908473)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908429)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908433)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908389)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908393)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908413)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076949314)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908372)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076908328)] = StringTable2.Lookup(-2077220755);
		Map4[StringTable2.Lookup(-2076874072)] = StringTable2.Lookup(-2077220717);
		Map4[StringTable2.Lookup(-2076908352)] = StringTable2.Lookup(-2077220717);
		Map4[StringTable2.Lookup(-2076908292)] = StringTable2.Lookup(-2077220717);
		Map4[StringTable2.Lookup(-2076873777)] = StringTable2.Lookup(-2077220734);
		Map4[StringTable2.Lookup(-2076907666)] = StringTable2.Lookup(-2077220734);
		Map4[StringTable2.Lookup(-2076874521)] = StringTable2.Lookup(-2077220701);
		Map4[StringTable2.Lookup(-2076907566)] = StringTable2.Lookup(-2077220701);
		Map4[StringTable2.Lookup(-2076907570)] = string.Empty;
		Map4[StringTable2.Lookup(-2077218638)] = string.Empty;
		Map4[StringTable2.Lookup(-2076907526)] = StringTable2.Lookup(-2077220643);
		Map4[StringTable2.Lookup(-2076907535)] = StringTable2.Lookup(-2077220643);
		Map4[StringTable2.Lookup(-2076907539)] = StringTable2.Lookup(-2077220616);
		Map4[StringTable2.Lookup(-2076907548)] = StringTable2.Lookup(-2077220616);
		Map4[StringTable2.Lookup(-2076907947)] = StringTable2.Lookup(-2077214806);
		Map4[StringTable2.Lookup(-2076907956)] = StringTable2.Lookup(-2077214806);
	}
	
	
	/// <summary>
	/// Has the same 157 keys as Map2 and Map4, but its grouping differs more from the others. Many
	/// separate Map1 groups collapse onto one shared value here, for example the value id
	/// -2077219965 used from line 665 onward.
	/// </summary>
	private static void FillMap3()
	{
		// Unlike in every other table, the first two keys get different values here. Code that
		// assumes these two keys are interchangeable gives different results in Map3.
		Map3[StringTable2.Lookup(-2076906621)] = StringTable2.Lookup(-2077220637);
		Map3[StringTable2.Lookup(-2076906566)] = StringTable2.Lookup(-2077220079);
		Map3[StringTable2.Lookup(-2076906570)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906579)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906880)] = StringTable2.Lookup(-2077220096);
		Map3[StringTable2.Lookup(-2076906817)] = StringTable2.Lookup(-2077220096);
		Map3[StringTable2.Lookup(-2076906837)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906841)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906786)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906803)] = string.Empty;
		Map3[StringTable2.Lookup(-2077215179)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906756)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906773)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906777)] = StringTable2.Lookup(-2077220055);
		Map3[StringTable2.Lookup(-2076906210)] = StringTable2.Lookup(-2077220055);
		Map3[StringTable2.Lookup(-2076906234)] = StringTable2.Lookup(-2077220014);
		Map3[StringTable2.Lookup(-2076906230)] = StringTable2.Lookup(-2077220014);
		Map3[StringTable2.Lookup(-2076906190)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906207)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906160)] = string.Empty;
		Map3[StringTable2.Lookup(-2076906164)] = StringTable2.Lookup(-2077219969);
		Map3[StringTable2.Lookup(-2076906117)] = StringTable2.Lookup(-2077219969);
		Map3[StringTable2.Lookup(-2076906141)] = StringTable2.Lookup(-2077219998);
		Map3[StringTable2.Lookup(-2076906086)] = StringTable2.Lookup(-2077219998);
		// This key shares its value with the 16-key group from line 673 and with the group at line
		// 640. In the other tables it gets its own value.
		Map3[StringTable2.Lookup(-2076906071)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906075)] = StringTable2.Lookup(-2077219950);
		Map3[StringTable2.Lookup(-2076905985)] = StringTable2.Lookup(-2077219950);
		Map3[StringTable2.Lookup(-2076906007)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076906468)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076906016)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076874028)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076906488)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076874119)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076906492)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076874109)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076874129)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906370)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906390)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906394)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906311)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906335)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906275)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906295)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076897217)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906299)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906255)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076906259)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076905703)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076905707)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076897277)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076905727)] = StringTable2.Lookup(-2077214758);
		Map3[StringTable2.Lookup(-2076905667)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076905676)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076890726)] = StringTable2.Lookup(-2077219908);
		Map3[StringTable2.Lookup(-2076905658)] = StringTable2.Lookup(-2077219908);
		Map3[StringTable2.Lookup(-2076874083)] = StringTable2.Lookup(-2077219924);
		Map3[StringTable2.Lookup(-2076905614)] = StringTable2.Lookup(-2077219924);
		Map3[StringTable2.Lookup(-2076905574)] = StringTable2.Lookup(-2077219924);
		Map3[StringTable2.Lookup(-2076905538)] = StringTable2.Lookup(-2077219924);
		Map3[StringTable2.Lookup(-2076905562)] = StringTable2.Lookup(-2077219924);
		Map3[StringTable2.Lookup(-2076905522)] = StringTable2.Lookup(-2077219924);
		Map3[StringTable2.Lookup(-2076896260)] = StringTable2.Lookup(-2077219924);
		Map3[StringTable2.Lookup(-2076905971)] = StringTable2.Lookup(-2077219924);
		Map3[StringTable2.Lookup(-2076905896)] = string.Empty;
		// This pair also splits: lines 702 and 703 map to different values here, while Map1, Map2
		// and Map4 give the pair one value.
		Map3[StringTable2.Lookup(-2076905900)] = StringTable2.Lookup(-2077219874);
		Map3[StringTable2.Lookup(-2076905917)] = StringTable2.Lookup(-2077219845);
		Map3[StringTable2.Lookup(-2076874128)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076905857)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076905877)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076905881)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076905837)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076905841)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076874604)] = StringTable2.Lookup(-2077219870);
		Map3[StringTable2.Lookup(-2076905797)] = StringTable2.Lookup(-2077219870);
		Map3[StringTable2.Lookup(-2076874585)] = StringTable2.Lookup(-2077220351);
		Map3[StringTable2.Lookup(-2076905744)] = StringTable2.Lookup(-2077220351);
		Map3[StringTable2.Lookup(-2076905748)] = StringTable2.Lookup(-2077220320);
		Map3[StringTable2.Lookup(-2076909285)] = StringTable2.Lookup(-2077220320);
		Map3[StringTable2.Lookup(-2076874045)] = StringTable2.Lookup(-2077220277);
		Map3[StringTable2.Lookup(-2076909289)] = StringTable2.Lookup(-2077220277);
		Map3[StringTable2.Lookup(-2076909250)] = StringTable2.Lookup(-2077220283);
		Map3[StringTable2.Lookup(-2076909259)] = StringTable2.Lookup(-2077220283);
		Map3[StringTable2.Lookup(-2076903949)] = StringTable2.Lookup(-2077220240);
		Map3[StringTable2.Lookup(-2076909219)] = StringTable2.Lookup(-2077220240);
		Map3[StringTable2.Lookup(-2076909201)] = StringTable2.Lookup(-2077220254);
		Map3[StringTable2.Lookup(-2076874092)] = StringTable2.Lookup(-2077220195);
		Map3[StringTable2.Lookup(-2076909157)] = StringTable2.Lookup(-2077220195);
		Map3[StringTable2.Lookup(-2076909161)] = StringTable2.Lookup(-2077220195);
		Map3[StringTable2.Lookup(-2076873286)] = StringTable2.Lookup(-2077220211);
		Map3[StringTable2.Lookup(-2076909181)] = StringTable2.Lookup(-2077220211);
		Map3[StringTable2.Lookup(-2076873300)] = StringTable2.Lookup(-2077220162);
		Map3[StringTable2.Lookup(-2076909515)] = StringTable2.Lookup(-2077220162);
		Map3[StringTable2.Lookup(-2076909454)] = StringTable2.Lookup(-2077220177);
		Map3[StringTable2.Lookup(-2076909463)] = StringTable2.Lookup(-2077220177);
		Map3[StringTable2.Lookup(-2076909467)] = StringTable2.Lookup(-2077220129);
		Map3[StringTable2.Lookup(-2076909412)] = StringTable2.Lookup(-2077220129);
		Map3[StringTable2.Lookup(-2076909436)] = StringTable2.Lookup(-2077220146);
		Map3[StringTable2.Lookup(-2076909389)] = StringTable2.Lookup(-2077220146);
		Map3[StringTable2.Lookup(-2076907167)] = StringTable2.Lookup(-2077220105);
		Map3[StringTable2.Lookup(-2076909349)] = StringTable2.Lookup(-2077220105);
		Map3[StringTable2.Lookup(-2076909393)] = StringTable2.Lookup(-2077220105);
		Map3[StringTable2.Lookup(-2076909373)] = StringTable2.Lookup(-2077220127);
		Map3[StringTable2.Lookup(-2076874054)] = StringTable2.Lookup(-2077219574);
		Map3[StringTable2.Lookup(-2076908637)] = StringTable2.Lookup(-2077219528);
		Map3[StringTable2.Lookup(-2076908582)] = StringTable2.Lookup(-2077219528);
		Map3[StringTable2.Lookup(-2076873990)] = StringTable2.Lookup(-2077219537);
		Map3[StringTable2.Lookup(-2076908586)] = StringTable2.Lookup(-2077219537);
		Map3[StringTable2.Lookup(-2076874063)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908606)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908546)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076873999)] = StringTable2.Lookup(-2077219511);
		Map3[StringTable2.Lookup(-2076908962)] = StringTable2.Lookup(-2077219511);
		Map3[StringTable2.Lookup(-2076873460)] = StringTable2.Lookup(-2077219462);
		Map3[StringTable2.Lookup(-2076908942)] = StringTable2.Lookup(-2077219462);
		Map3[StringTable2.Lookup(-2076908270)] = StringTable2.Lookup(-2077219485);
		Map3[StringTable2.Lookup(-2076908232)] = StringTable2.Lookup(-2077219485);
		Map3[StringTable2.Lookup(-2077218738)] = StringTable2.Lookup(-2077219485);
		Map3[StringTable2.Lookup(-2076908146)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076908155)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076908111)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076908120)] = StringTable2.Lookup(-2077219965);
		// The 21-key run from line 759 uses the same value as the three keys from line 745. In
		// this table the two groups become one.
		Map3[StringTable2.Lookup(-2076874138)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908093)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908033)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908053)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908057)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908525)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908529)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908485)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908489)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908509)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908449)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908469)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908473)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908429)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908433)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908389)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908393)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908413)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076949314)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908372)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076908328)] = StringTable2.Lookup(-2077219496);
		Map3[StringTable2.Lookup(-2076874072)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076908352)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076908292)] = StringTable2.Lookup(-2077219965);
		Map3[StringTable2.Lookup(-2076873777)] = StringTable2.Lookup(-2077219446);
		Map3[StringTable2.Lookup(-2076907666)] = StringTable2.Lookup(-2077219446);
		Map3[StringTable2.Lookup(-2076874521)] = StringTable2.Lookup(-2077219395);
		Map3[StringTable2.Lookup(-2076907566)] = StringTable2.Lookup(-2077219395);
		Map3[StringTable2.Lookup(-2076907570)] = string.Empty;
		Map3[StringTable2.Lookup(-2077218638)] = string.Empty;
		Map3[StringTable2.Lookup(-2076907526)] = StringTable2.Lookup(-2077219416);
		Map3[StringTable2.Lookup(-2076907535)] = StringTable2.Lookup(-2077219416);
		Map3[StringTable2.Lookup(-2076907539)] = StringTable2.Lookup(-2077219375);
		Map3[StringTable2.Lookup(-2076907548)] = StringTable2.Lookup(-2077219375);
		Map3[StringTable2.Lookup(-2076907947)] = StringTable2.Lookup(-2077219392);
		Map3[StringTable2.Lookup(-2076907956)] = StringTable2.Lookup(-2077219392);
	}
}
