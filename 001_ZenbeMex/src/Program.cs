/*
 * Builds, once, case-insensitive tables that map element names and their aliases to a canonical
 * name, and canonical names to integer ids, then uses those tables to create objects and nodes by
 * name. The static constructor fills the tables through RegisterObject, RegisterProperty,
 * RegisterNode and RegisterIds before any public method runs. CreateObject and GetId turn an
 * element name into a canonical name with cxgw, look up its id in objectIds, and throw
 * ProcessingException3 on either miss. CreateNode uses cxgx and picks a node type from the
 * canonical name alone. The ...For variants first take the name from czge().
 */
using System;
using System.Collections.Generic;

internal static partial class MathSymbolRegistry {
	/// <summary>
	/// Maps an alias to its canonical object name; RegisterProperty also stores its prefixed keys
	/// here. Keys compare with OrdinalIgnoreCase, so aliases that differ only in case collide and
	/// the later registration wins.
	/// </summary>
	static readonly IDictionary<string, string> objectAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// Maps an alias to its canonical node name; only RegisterNode fills it.
	/// </summary>
	static readonly IDictionary<string, string> nodeAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	/// <summary>
	/// Maps a canonical object name to its id. Many names share one id: every name in the 0x080
	/// list maps to 128, so an id does not identify a single name.
	/// </summary>
	static readonly IDictionary<string, int> objectIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// Runs once, before the class is first used. The dictionaries already exist here because
	/// static field initializers run before the static constructor body. RegisterObject and
	/// RegisterNode write with the indexer, so an alias given twice keeps its last canonical name.
	/// A repeated name in the RegisterIds calls throws instead, which surfaces as a
	/// TypeInitializationException and leaves the whole class unusable.
	/// </summary>
	static MathSymbolRegistry() {
		// The first argument becomes the canonical name. Every later argument, string or other
		// object, is added as an alias through its ToString() text.
		RegisterObject(StringTable.cgza(1247082406),
				StringTable.cgza(1246069724)
		);

		// Non-string aliases such as these fields are keyed by the text their ToString() returns,
		// not by the object.
		RegisterObject(StringTable.cgza(1246130744),
				plt.djth,
				yl.zzi,
				yl.zzn,
				yl.zzk,
				yl.zzh,
				yl.zzm,
				yl.zzj,
				yl.zzl,
				yl.zzo
		);

		RegisterObject(StringTable.cgza(1246130731),
				plt.djti,
				yl.zzr,
				yl.zzw,
				yl.zzt,
				yl.zzq,
				yl.zzv,
				yl.zzs,
				yl.zzu,
				yl.zzx
		);

		RegisterObject(StringTable.cgza(1246130726),
				plt.djtj,
				yl.aaaa,
				yl.aaaf,
				yl.aaac,
				yl.zzz,
				yl.aaae,
				yl.aaab,
				yl.aaad,
				yl.aaag
		);

		RegisterObject(StringTable.cgza(1246130767),
				StringTable.cgza(1246107229),
				ObjectIdentifiers.RootSevenChild1Sub2
		);

		RegisterObject(StringTable.cgza(1246065330),
				StringTable.cgza(1246069710)
		);

		// A call with no aliases only makes the name map to itself.
		RegisterObject(StringTable.cgza(1246039497));

		RegisterObject(StringTable.cgza(1246103959),
				nwh.dacc,
				nwh.dacz,
				nwh.dacd,
				nwh.dacf,
				nwh.dacb,
				nwh.dacw,
				nwh.dadc,
				nwh.dadf,
				nwh.dact,
				nwh.dace
		);

		RegisterObject(StringTable.cgza(1246103937),
				nwh.dach,
				nwh.dada,
				nwh.daci,
				nwh.dack,
				nwh.dacg,
				nwh.dacx,
				nwh.dadd,
				nwh.dadg,
				nwh.dacu,
				nwh.dacj
		);

		RegisterObject(StringTable.cgza(1246103923),
				nwh.dacm,
				nwh.dadb,
				nwh.dacn,
				nwh.dacp,
				nwh.dacl,
				nwh.dacy,
				nwh.dade,
				nwh.dadh,
				nwh.dacv,
				nwh.daco
		);

		RegisterObject(StringTable.cgza(1246103917),
				gyd.boxz,
				gyd.boyc
		);

		RegisterObject(StringTable.cgza(1246103891),
				gyd.boya,
				gyd.boyd
		);

		RegisterObject(StringTable.cgza(1246103873),
				gyd.boyb,
				gyd.boye
		);

		RegisterObject(StringTable.cgza(1246071975),
				ObjectIdentifiers.RootFourChild2
		);

		RegisterObject(StringTable.cgza(1246036646));

		RegisterObject(StringTable.cgza(1246103863));

		RegisterObject(StringTable.cgza(1246107160),
				StringTable.cgza(1246107183),
				StringTable.cgza(1246107151),
				CertificateAlgorithmIds.ccae
		);

		RegisterObject(StringTable.cgza(1247471039),
				KeyWrapAlgorithmIds.dfno,
				KeyWrapAlgorithmIds.dfnq,
				KeyWrapAlgorithmIds.dfnn,
				KeyWrapAlgorithmIds.dfnp
		);

		RegisterObject(StringTable.cgza(1246071999),
				StringTable.cgza(1246103842),
				StringTable.cgza(1246143081),
				KeyWrapAlgorithmIds.dfnr
		);

		RegisterObject(StringTable.cgza(1246130705),
				CertificateAlgorithmIds.cbyc,
				CertificateAlgorithmIds.cbzw
		);

		RegisterObject(StringTable.cgza(1246107365),
				StringTable.cgza(1246107368),
				StringTable.cgza(1246107349),
				KeyAgreementAlgorithmIds.auzb
		);

		RegisterObject(StringTable.cgza(1246103825));

		RegisterObject(StringTable.cgza(1246103821));

		RegisterObject(StringTable.cgza(1246071978),
				ObjectIdentifiers.RootSixIdentifier
		);

		RegisterObject(StringTable.cgza(1246103801));

		RegisterObject(StringTable.cgza(1247471029),
				CertificateAlgorithmIds.cbyd,
				CertificateAlgorithmIds.cbzx
		);

		RegisterObject(StringTable.cgza(1247470900),
				StringTable.cgza(1246106481),
				CertificateAlgorithmIds.cbye
		);

		RegisterObject(StringTable.cgza(1246107291),
				StringTable.cgza(1246166291)
		);

		RegisterObject(StringTable.cgza(1246166238));

		RegisterObject(StringTable.cgza(1246166169));

		RegisterObject(StringTable.cgza(1246103787));

		RegisterObject(StringTable.cgza(1246103780));

		RegisterObject(StringTable.cgza(1246065349),
				bac.ahaf,
				bac.ahae
		);

		RegisterObject(StringTable.cgza(1246103766));

		RegisterObject(StringTable.cgza(1246164394));

		RegisterObject(StringTable.cgza(1246162994));

		RegisterObject(StringTable.cgza(1246164103));

		RegisterObject(StringTable.cgza(1246103744));

		RegisterObject(StringTable.cgza(1246103732));

		RegisterObject(StringTable.cgza(1246103704));

		RegisterObject(StringTable.cgza(1246103683));

		RegisterObject(StringTable.cgza(1246103677));

		RegisterObject(StringTable.cgza(1246161565));

		RegisterObject(StringTable.cgza(1246161371));

		RegisterObject(StringTable.cgza(1246161265));

		// A property is stored in objectAliases under prefixed keys, not under its bare name.
		RegisterProperty(StringTable.cgza(1247030884));

		RegisterProperty(StringTable.cgza(1247363214));

		RegisterProperty(StringTable.cgza(1247030866),
				lax.cmsh
		);

		RegisterProperty(StringTable.cgza(1247031032),
				CertificateAlgorithmIds.cbyj,
				lax.cmsi
		);

		RegisterProperty(StringTable.cgza(1247031029),
				CertificateAlgorithmIds.cbyk
		);

		RegisterProperty(StringTable.cgza(1247031008),
				CertificateAlgorithmIds.cbyl
		);

		RegisterProperty(StringTable.cgza(1247030995),
				CertificateAlgorithmIds.cbym
		);

		RegisterProperty(StringTable.cgza(1247030990),
				CertificateAlgorithmIds.cbyn
		);

		RegisterProperty(StringTable.cgza(1246130573),
				CertificateAlgorithmIds.cbyo
		);

		RegisterProperty(StringTable.cgza(1246130590));

		RegisterProperty(StringTable.cgza(1246130531),
				CertificateAlgorithmIds.cbyp
		);

		RegisterProperty(StringTable.cgza(1246130556));

		RegisterProperty(StringTable.cgza(1246104532));

		RegisterProperty(StringTable.cgza(1246104491));

		RegisterProperty(StringTable.cgza(1246104458));

		RegisterProperty(StringTable.cgza(1246104425));

		RegisterProperty(StringTable.cgza(1246104392));

		RegisterProperty(StringTable.cgza(1246068258),
				yl.zyw
		);

		RegisterProperty(StringTable.cgza(1246068243),
				yl.zyx
		);

		RegisterProperty(StringTable.cgza(1246068236),
				yl.zyy
		);

		RegisterProperty(StringTable.cgza(1246068221),
				yl.zyz
		);

		RegisterProperty(StringTable.cgza(1246068109));

		RegisterProperty(StringTable.cgza(1246076910),
				lax.cmsk
		);

		RegisterProperty(StringTable.cgza(1246103663),
				lax.cmsj
		);

		RegisterProperty(StringTable.cgza(1246068013),
				ofp.dcel
		);

		RegisterProperty(StringTable.cgza(1246067955),
				ofp.dcem
		);

		// Node names go into nodeAliases and get no entry in objectIds. CreateNode, not the id
		// lookup, decides what each one becomes.
		RegisterNode(StringTable.cgza(1246109488),
				StringTable.cgza(1246109487)
		);

		RegisterNode(StringTable.cgza(1246072080));

		RegisterNode(StringTable.cgza(1246159850),
				AlgorithmIds.cojv,
				dvs.avjo,
				dvs.avjp,
				dvs.avjq,
				dvs.avjr,
				AlgorithmIds.cojw,
				dvs.avjs,
				dvs.avjt,
				dvs.avju,
				dvs.avjv
		);

		RegisterNode(StringTable.cgza(1246074704),
				StringTable.cgza(1246107050)
		);

		RegisterNode(StringTable.cgza(1246148808));

		RegisterNode(StringTable.cgza(1246148804),
				AlgorithmIds.cojx,
				dvs.avjw,
				dvs.avjx,
				dvs.avjy,
				dvs.avjz
		);

		RegisterNode(StringTable.cgza(1246074778));

		RegisterNode(StringTable.cgza(1246068030),
				StringTable.cgza(1246103643),
				StringTable.cgza(1246103625)
		);

		RegisterNode(StringTable.cgza(1246103612),
				StringTable.cgza(1246103590)
		);

		RegisterNode(StringTable.cgza(1246072292),
				StringTable.cgza(1246144258),
				StringTable.cgza(1246144117),
				jfd.cffd
		);

		RegisterNode(StringTable.cgza(1246152230),
				StringTable.cgza(1246143808),
				jfd.cffe
		);

		RegisterNode(StringTable.cgza(1246103561));

		RegisterNode(StringTable.cgza(1246068045),
				StringTable.cgza(1246105595),
				StringTable.cgza(1246105579)
		);

		RegisterNode(StringTable.cgza(1246105560));

		RegisterNode(StringTable.cgza(1246105547));

		RegisterNode(StringTable.cgza(1247520445),
				CertificateAlgorithmIds.cbwz
		);

		RegisterNode(StringTable.cgza(1246105542));

		RegisterNode(StringTable.cgza(1246105525));

		RegisterNode(StringTable.cgza(1246109630),
				jfd.cffb
		);

		RegisterNode(StringTable.cgza(1246109609),
				jfd.cffc
		);

		// Ids are assigned after all aliases. A name may appear in only one RegisterIds call,
		// because RegisterIds uses Add. Each canonical name given to RegisterObject above is also
		// listed in one of these calls.
		RegisterIds(0x040, StringTable.cgza(1247471039));

		RegisterIds(0x050, StringTable.cgza(1246164394));

		// Every name in this list gets the same id, 0x080 (128).
		RegisterIds(0x080,
				StringTable.cgza(1246130744),
				StringTable.cgza(1246103959),
				StringTable.cgza(1246130767),
				StringTable.cgza(1246103917),
				StringTable.cgza(1246071975),
				StringTable.cgza(1246103863),
				StringTable.cgza(1246071999),
				StringTable.cgza(1246103825),
				StringTable.cgza(1246105511),
				StringTable.cgza(1246105489),
				StringTable.cgza(1246105475),
				StringTable.cgza(1246105469),
				StringTable.cgza(1246071978),
				StringTable.cgza(1246103801),
				StringTable.cgza(1247471029),
				StringTable.cgza(1247470900),
				StringTable.cgza(1246107291),
				StringTable.cgza(1246103780),
				StringTable.cgza(1246065349),
				StringTable.cgza(1246162994),
				StringTable.cgza(1246164103),
				StringTable.cgza(1246161265),
				StringTable.cgza(1246161565),
				StringTable.cgza(1246161371)
		);

		RegisterIds(0x0a0,
				StringTable.cgza(1246105441),
				StringTable.cgza(1246130479)
		);

		// Every name here gets 0x0c0 (192), including the first object registered above.
		RegisterIds(0x0c0,
				StringTable.cgza(1247082406),
				StringTable.cgza(1246130731),
				StringTable.cgza(1246103937),
				StringTable.cgza(1246103891),
				StringTable.cgza(1246130705),
				StringTable.cgza(1246105429),
				StringTable.cgza(1246103787),
				StringTable.cgza(1246103766),
				StringTable.cgza(1246103683)
		);

		RegisterIds(0x0e0,
				StringTable.cgza(1246130346),
				StringTable.cgza(1246105413),
				StringTable.cgza(1246130456),
				StringTable.cgza(1246105385),
				StringTable.cgza(1246130396)
		);

		RegisterIds(0x0100,
				StringTable.cgza(1246130726),
				StringTable.cgza(1246039497),
				StringTable.cgza(1246103923),
				StringTable.cgza(1246065330),
				StringTable.cgza(1246103873),
				StringTable.cgza(1246036646),
				StringTable.cgza(1246107160),
				StringTable.cgza(1246107365),
				StringTable.cgza(1246103821),
				StringTable.cgza(1246105372),
				StringTable.cgza(1246130335),
				StringTable.cgza(1246105336),
				StringTable.cgza(1246130447),
				StringTable.cgza(1246105324),
				StringTable.cgza(1246130375),
				StringTable.cgza(1246166238),
				StringTable.cgza(1246166169),
				StringTable.cgza(1246103744),
				StringTable.cgza(1246103677)
		);

		RegisterIds(0x0120, StringTable.cgza(1246105303));

		RegisterIds(0x0180,
				StringTable.cgza(1246130316),
				StringTable.cgza(1246105275),
				StringTable.cgza(1246130430)
		);

		RegisterIds(0x0200,
				StringTable.cgza(1246105263),
				StringTable.cgza(1246130289),
				StringTable.cgza(1246105227),
				StringTable.cgza(1246130413),
				StringTable.cgza(1246103732)
		);

		RegisterIds(0x0400, StringTable.cgza(1246103704));
	}

	/// <summary>
	/// Adds each name with the given id. Dictionary.Add throws ArgumentException when a name,
	/// compared ignoring case, is already present, so a repeat fails the static constructor instead
	/// of overwriting. An empty vals adds nothing.
	/// </summary>
	static void RegisterIds(int id, params string[] vals) {
		foreach (string val in vals) {
			objectIds.Add(val, id);
		}
	}

	/// <summary>
	/// Maps the canonical name to itself, then maps each alias to it. Writes use the indexer, so
	/// registering an alias again silently moves it to the new name. A null alias throws
	/// NullReferenceException at ToString().
	/// </summary>
	static void RegisterObject(string k, params object[] c) {
		objectAliases[k] = k;

		foreach (var i in c) {
			objectAliases[i.ToString()] = k;
		}
	}

	/// <summary>
	/// Uses the same scheme as RegisterObject but writes into nodeAliases, so a node and an object
	/// can share an alias without clashing.
	/// </summary>
	static void RegisterNode(string k, params object[] c) {
		nodeAliases[k] = k;

		foreach (var i in c) {
			nodeAliases[i.ToString()] = k;
		}
	}

	/// <summary>
	/// Builds the canonical key tk by putting one fixed prefix before k. It then maps tk, and k
	/// under two other prefixes, to tk in objectAliases; any extra aliases also map to tk. A
	/// property is therefore reachable through three prefixed spellings, while this method never
	/// registers the bare k.
	/// </summary>
	static void RegisterProperty(string k, params object[] c) {
		string tk = StringTable.cgza(1246105215) + k;
		objectAliases[tk] = tk;
		objectAliases[StringTable.cgza(1246105204) + k] = tk;
		objectAliases[StringTable.cgza(1246105184) + k] = tk;

		foreach (var i in c) {
			objectAliases[i.ToString()] = tk;
		}
	}

	/// <summary>
	/// Resolves through the identifier's czge() text, so it fails exactly as CreateObject does for
	/// that text.
	/// </summary>
	public static wyi CreateObjectFor(AlgorithmIdentifier2 xmlElementType) {
		return CreateObject(xmlElementType.czge());
	}

	/// <summary>
	/// Fails in two steps with different messages: first when cxgw gives no canonical name, then
	/// when that name has no id (LookupId returns -1). The resolved name then selects the class,
	/// and each instance receives the id found. These comparisons use ==, which is ordinal and
	/// case-sensitive, unlike the dictionary lookups.
	/// </summary>
	public static wyi CreateObject(string xmlElementName) {
		var collapsedElementName = cxgw(xmlElementName);
		if (collapsedElementName == null)
			throw new ProcessingException3(StringTable.cgza(1246105180) + xmlElementName + StringTable.cgza(1246109519));

		int mathObjectType = LookupId(collapsedElementName);
		if (mathObjectType == -1)
			throw new ProcessingException3(StringTable.cgza(1246105180) + xmlElementName + StringTable.cgza(1247267759) + collapsedElementName + StringTable.cgza(1246105152));

		// This one name yields a SessionKeyGenerator. The next check gives two names a ubb, and
		// every other name gets a plain wyi.
		if (collapsedElementName == StringTable.cgza(1247471039)) {
			return new SessionKeyGenerator(mathObjectType);
		}

		if ((collapsedElementName == StringTable.cgza(1246071999)) || (collapsedElementName == StringTable.cgza(1246130705))) {
			return new ubb(mathObjectType);
		}

		return new wyi(mathObjectType);
	}

	/// <summary>
	/// Resolves through czge() and then behaves exactly as CreateNode.
	/// </summary>
	public static IEditableList CreateNodeFor(AlgorithmIdentifier2 xmlElementType) {
		return CreateNode(xmlElementType.czge());
	}

	/// <summary>
	/// Unlike CreateObject, no id is involved. The canonical name from cxgx is tested against the
	/// branches in order, and the first match returns a new node. A name that resolves but matches
	/// no branch reaches the final exception, whose message holds both the given and the resolved
	/// name.
	/// </summary>
	public static IEditableList CreateNode(string xmlElementName) {
		var collapsedElementName = cxgx(xmlElementName);
		if (collapsedElementName == null)
			throw new ProcessingException3(StringTable.cgza(1246105129) + xmlElementName + StringTable.cgza(1246109519));

		if (collapsedElementName == StringTable.cgza(1246109488))
			return new qjc();
		if (collapsedElementName == StringTable.cgza(1246072080))
			return new xnb();
		// This branch tests through TypeNamer.bsgp instead of ==, and it passes the resolved name
		// to the new node.
		if (TypeNamer.bsgp(collapsedElementName, StringTable.cgza(1246159850)))
			return new ooz(collapsedElementName);
		if (collapsedElementName == StringTable.cgza(1246072292))
			return new hqv();
		if (collapsedElementName == StringTable.cgza(1246152230))
			return new leh();
		if (collapsedElementName == StringTable.cgza(1246103561))
			return new egd();
		if (collapsedElementName == StringTable.cgza(1246068045))
			return new vzf();
		if (collapsedElementName == StringTable.cgza(1246105560))
			return new EncryptionProvider();
		if (collapsedElementName == StringTable.cgza(1246105547))
			return new has();
		// Two canonical names share the wwa node type.
		if ((collapsedElementName == StringTable.cgza(1247520445)) || (collapsedElementName == StringTable.cgza(1246105542)))
			return new wwa();
		if (collapsedElementName == StringTable.cgza(1246105525))
			return new oob();
		if (collapsedElementName == StringTable.cgza(1246109630))
			return new hpy();
		if (collapsedElementName == StringTable.cgza(1246109609))
			return new SourceReaderFactory();

		throw new ProcessingException3(StringTable.cgza(1246105129) + xmlElementName + StringTable.cgza(1247267759) + collapsedElementName + StringTable.cgza(1246105152));
	}

	/// <summary>
	/// Resolves through czge() and returns the same id GetId would.
	/// </summary>
	internal static int GetIdFor(AlgorithmIdentifier2 xmlElementType) {
		return GetId(xmlElementType.czge());
	}

	/// <summary>
	/// Runs the same two checks with the same messages as CreateObject, but returns the id without
	/// building anything. For example, a name that resolves into the 0x0c0 list returns 192.
	/// </summary>
	internal static int GetId(string xmlElementName) {
		var collapsedElementName = cxgw(xmlElementName);
		if (collapsedElementName == null)
			throw new ProcessingException3(StringTable.cgza(1246105180) + xmlElementName + StringTable.cgza(1246109519));

		int mathObjectType = LookupId(collapsedElementName);
		if (mathObjectType == -1)
			throw new ProcessingException3(StringTable.cgza(1246105180) + xmlElementName + StringTable.cgza(1247267759) + collapsedElementName + StringTable.cgza(1246105152));

		return mathObjectType;
	}

	/// <summary>
	/// -1 is the not-found sentinel. Every registered id is positive, so the sentinel cannot
	/// collide with a real id.
	/// </summary>
	static int LookupId(string key) {
		int result;
		if (!objectIds.TryGetValue(key, out result))
			return -1;

		return result;
	}
}
