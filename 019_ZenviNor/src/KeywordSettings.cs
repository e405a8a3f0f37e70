/*
 * Fills a ConfigNode2 with fixed word lists and bindings read from ResourceStrings2 by numeric id,
 * and gives it its own PathBuilder5 resolver. Every constructor runs InitializeKeywords, so each
 * instance starts with the same Keywords, Includes, Errors, Notes, Tags and Functions lists and
 * the same two bindings. The naming constructors first set location, name, parent and attributes
 * through the base class. GetContext and GetResolver return the two private fields as overrides of
 * ConfigNode2 members.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class KeywordSettings : ConfigNode2 {
	private RegistryContext context;

	private PathBuilder5 resolver;

	/// <summary>
	/// Builds the lists before the resolver. InitializeKeywords does not touch the resolver, so
	/// this order and the reverse order used below give the same result.
	/// </summary>
	public KeywordSettings() {
		InitializeKeywords();
		resolver = new PathBuilder5();
	}

	/// <summary>
	/// Sets name, parent and attributes first, then creates the resolver, then builds the lists.
	/// The attributes Hashtable is handed on as given.
	/// </summary>
	public KeywordSettings(string name, Hashtable attributes, ConfigNode2 parent) {
		SetName(name);
		SetParent(parent);
		SetAttributes(attributes);
		resolver = new PathBuilder5();
		InitializeKeywords();
	}

	/// <summary>
	/// Works like the three-argument form, except that the location is set before anything else.
	/// </summary>
	public KeywordSettings(string name, string location, Hashtable attributes, ConfigNode2 parent) {
		SetLocation(location);
		SetName(name);
		SetParent(parent);
		SetAttributes(attributes);
		resolver = new PathBuilder5();
		InitializeKeywords();
	}

	/// <summary>
	/// Each list is replaced by a new List&lt;string&gt; instead of being appended to, so the lists
	/// hold exactly the entries below. The bindings, by contrast, are added to whatever collection
	/// GetBindings returns.
	/// </summary>
	private void InitializeKeywords() {
		// Five keyword strings, each looked up by its id.
		Keywords = new List<string>(new string[] {
			ResourceStrings2.GetString(-922973028),
			ResourceStrings2.GetString(-922973074),
			ResourceStrings2.GetString(-922973061),
			ResourceStrings2.GetString(-922973097),
			ResourceStrings2.GetString(-922973152)
		});
		// Three include strings.
		Includes = new List<string>(new string[] {
			ResourceStrings2.GetString(-922973130),
			ResourceStrings2.GetString(-923666857),
			ResourceStrings2.GetString(-923391859)
		});
		// Three error strings.
		Errors = new List<string>(new string[] {
			ResourceStrings2.GetString(-922973125),
			ResourceStrings2.GetString(-922769410),
			ResourceStrings2.GetString(-922973164)
		});
		// Four note strings.
		Notes = new List<string>(new string[] {
			ResourceStrings2.GetString(-923391418),
			ResourceStrings2.GetString(-922972689),
			ResourceStrings2.GetString(-922776270),
			ResourceStrings2.GetString(-922972688)
		});
		// Ten tag strings.
		Tags = new List<string>(new string[] {
			ResourceStrings2.GetString(-922972736),
			ResourceStrings2.GetString(-922972720),
			ResourceStrings2.GetString(-922972753),
			ResourceStrings2.GetString(-922972738),
			ResourceStrings2.GetString(-922972800),
			ResourceStrings2.GetString(-922972770),
			ResourceStrings2.GetString(-922972818),
			ResourceStrings2.GetString(-922972804),
			ResourceStrings2.GetString(-922972854),
			ResourceStrings2.GetString(-922972839)
		});
		// Fifty-nine function strings, kept in the order listed.
		Functions = new List<string>(new string[] {
			ResourceStrings2.GetString(-923508770),
			ResourceStrings2.GetString(-923508879),
			ResourceStrings2.GetString(-923391467),
			ResourceStrings2.GetString(-922768996),
			ResourceStrings2.GetString(-922972884),
			ResourceStrings2.GetString(-923302736),
			ResourceStrings2.GetString(-922978651),
			ResourceStrings2.GetString(-922972868),
			ResourceStrings2.GetString(-922972902),
			ResourceStrings2.GetString(-922978688),
			ResourceStrings2.GetString(-923513995),
			ResourceStrings2.GetString(-923513992),
			ResourceStrings2.GetString(-923514040),
			ResourceStrings2.GetString(-923512105),
			ResourceStrings2.GetString(-922972426),
			ResourceStrings2.GetString(-923435927),
			ResourceStrings2.GetString(-922773687),
			ResourceStrings2.GetString(-922773722),
			ResourceStrings2.GetString(-922769031),
			ResourceStrings2.GetString(-922972466),
			ResourceStrings2.GetString(-922972452),
			ResourceStrings2.GetString(-923514100),
			ResourceStrings2.GetString(-923519617),
			ResourceStrings2.GetString(-923514086),
			ResourceStrings2.GetString(-923513613),
			ResourceStrings2.GetString(-923513664),
			ResourceStrings2.GetString(-923513633),
			ResourceStrings2.GetString(-923513684),
			ResourceStrings2.GetString(-922768276),
			ResourceStrings2.GetString(-922978703),
			ResourceStrings2.GetString(-922972504),
			ResourceStrings2.GetString(-922978736),
			ResourceStrings2.GetString(-923513670),
			ResourceStrings2.GetString(-922972542),
			ResourceStrings2.GetString(-922767669),
			ResourceStrings2.GetString(-922767814),
			ResourceStrings2.GetString(-922767863),
			ResourceStrings2.GetString(-922768953),
			ResourceStrings2.GetString(-923511329),
			ResourceStrings2.GetString(-923513541),
			ResourceStrings2.GetString(-922972515),
			ResourceStrings2.GetString(-922972568),
			ResourceStrings2.GetString(-922769250),
			ResourceStrings2.GetString(-922769299),
			ResourceStrings2.GetString(-923431705),
			ResourceStrings2.GetString(-922773706),
			ResourceStrings2.GetString(-922773745),
			ResourceStrings2.GetString(-922769177),
			ResourceStrings2.GetString(-922769166),
			ResourceStrings2.GetString(-922978782),
			ResourceStrings2.GetString(-922769204),
			ResourceStrings2.GetString(-922769241),
			ResourceStrings2.GetString(-922768161),
			ResourceStrings2.GetString(-923513009),
			ResourceStrings2.GetString(-922972606),
			ResourceStrings2.GetString(-923513072),
			ResourceStrings2.GetString(-923516680),
			ResourceStrings2.GetString(-923516792),
			ResourceStrings2.GetString(-923506455)
		});
		// Two different key ids are bound to one shared value id, so both keys get the same value
		// string.
		GetBindings().Add(ResourceStrings2.GetString(-923320733), ResourceStrings2.GetString(-923332216));
		GetBindings().Add(ResourceStrings2.GetString(-923301314), ResourceStrings2.GetString(-923332216));
	}

	public override RegistryContext GetContext() {
		return context;
	}

	public override PathBuilder5 GetResolver() {
		return resolver;
	}
}
