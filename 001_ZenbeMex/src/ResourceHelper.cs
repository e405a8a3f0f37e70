/// <summary>
/// Turns numbered string keys into display text and fills message templates with arguments. An
/// AppContext switch, read once when the class first loads, picks one of two modes for every
/// member. In keys mode each getter returns its raw key, and each formatter joins the template and
/// its arguments with a separator instead of formatting them. Otherwise each getter looks the key
/// up through a ResourceManager that is built on first use and then shared. The FormatResource and
/// FormatResourceWithProvider overloads then fill the template with string.Format, and the provider
/// overloads pass a culture.
/// </summary>
internal static class ResourceHelper
{
	/// <summary>
	/// Set by GetResourceManager on its first call and reused after that. It stays null for the
	/// whole run in keys mode, because no getter reaches the manager then.
	/// </summary>
	private static global::System.Resources.ResourceManager resourceMan;

	/// <summary>
	/// Read once during type initialization. TryGetSwitch returns false when the switch named by
	/// StringTable.cgza(1246192632) was never set, so normal lookup is the default. A later
	/// AppContext.SetSwitch in the same process does not change this cached value.
	/// </summary>
	private static readonly bool s_usingResourceKeys = global::System.AppContext.TryGetSwitch(StringTable.cgza(1246192632), out bool usingResourceKeys) ? usingResourceKeys : false;

	/// <summary>
	/// Every formatter and, through GetResourceStringString, every getter checks this first. That
	/// one flag switches the whole class between returning raw keys and returning looked-up,
	/// formatted text.
	/// </summary>
	internal static bool IsKeysAsText() => s_usingResourceKeys;

	/// <summary>
	/// Shared by every GetText getter below. In keys mode it returns the key. Otherwise it returns
	/// the looked-up string, or null when the key or the whole resource is missing.
	/// </summary>
	private static string GetResourceStringString(string resourceKey) {
		// Returning here means the ResourceManager is never created in keys mode, so no resource
		// files need to exist in that mode.
		if (IsKeysAsText())
			return resourceKey;

		string resourceString = null;
		try {
			// GetString looks in CurrentUICulture first and falls back through parent cultures to
			// the neutral resources. It returns null when no resource set holds the key.
			resourceString = GetResourceManager().GetString(resourceKey);
		}
		catch (global::System.Resources.MissingManifestResourceException) { }

		// Callers must allow for null here. Passing a null result on as resourceFormat to a
		// formatting overload makes string.Format throw ArgumentNullException, although keys mode
		// would not reach string.Format.
		return resourceString;
	}

	/// <summary>
	/// Example: with template "{0} items" and p1 = 3, normal mode gives "3 items". Keys mode gives
	/// the template, the separator from StringTable.cgza(1247083913), then "3". The argument values
	/// stay visible even though no template is applied.
	/// </summary>
	internal static string FormatResource(string resourceFormat, object p1) {
		if (IsKeysAsText())
			return string.Join(StringTable.cgza(1247083913), resourceFormat, p1);

		// Uses the current culture. This throws FormatException when the template has a
		// placeholder with no matching argument, such as {1} when only p1 is given.
		return string.Format(resourceFormat, p1);
	}

	/// <summary>
	/// Follows the same two-mode rule with two arguments. Keys mode keeps the order template, p1,
	/// p2, each separated by the same separator string.
	/// </summary>
	internal static string FormatResource(string resourceFormat, object p1, object p2) {
		if (IsKeysAsText())
			return string.Join(StringTable.cgza(1247083913), resourceFormat, p1, p2);

		return string.Format(resourceFormat, p1, p2);
	}

	/// <summary>
	/// In keys mode string.Join calls ToString on each argument, and a null p2 or p3 gives empty
	/// text between two separators. Normal mode formats null as empty text as well.
	/// </summary>
	internal static string FormatResource(string resourceFormat, object p1, object p2, object p3) {
		if (IsKeysAsText())
			return string.Join(StringTable.cgza(1247083913), resourceFormat, p1, p2, p3);

		return string.Format(resourceFormat, p1, p2, p3);
	}

	/// <summary>
	/// A call such as FormatResource(fmt, null) binds here and not to the single-object overload,
	/// because object[] is the more specific conversion. args is then null, so fmt comes back
	/// unchanged. An empty array in keys mode gives the template followed by one trailing
	/// separator.
	/// </summary>
	internal static string FormatResource(string resourceFormat, params object[] args) {
		if (args != null) {
			if (IsKeysAsText())
				return resourceFormat + StringTable.cgza(1247083913) + string.Join(StringTable.cgza(1247083913), args);

			// The array itself becomes the argument list, so args[0] fills {0}, args[1] fills {1},
			// and so on.
			return string.Format(resourceFormat, args);
		}

		// Placeholders are left as literal text here. For example, "{0} failed" is returned
		// exactly as written.
		return resourceFormat;
	}

	/// <summary>
	/// The provider affects only normal mode. Keys mode ignores it, and string.Join uses each
	/// argument's ToString in the current culture. So 1.5 with an invariant provider becomes "1.5"
	/// in normal mode but follows the current culture's decimal mark in keys mode.
	/// </summary>
	internal static string FormatResourceWithProvider(global::System.IFormatProvider provider, string resourceFormat, object p1) {
		if (IsKeysAsText())
			return string.Join(StringTable.cgza(1247083913), resourceFormat, p1);

		// Numbers, dates and other IFormattable arguments are rendered with provider and not with
		// the current culture.
		return string.Format(provider, resourceFormat, p1);
	}

	/// <summary>
	/// Same two-mode rule with two arguments, and the provider is again used only when formatting
	/// actually happens.
	/// </summary>
	internal static string FormatResourceWithProvider(global::System.IFormatProvider provider, string resourceFormat, object p1, object p2) {
		if (IsKeysAsText())
			return string.Join(StringTable.cgza(1247083913), resourceFormat, p1, p2);

		return string.Format(provider, resourceFormat, p1, p2);
	}

	/// <summary>
	/// Three-argument form. Keys mode output is template, p1, p2, p3 joined by the same separator.
	/// </summary>
	internal static string FormatResourceWithProvider(global::System.IFormatProvider provider, string resourceFormat, object p1, object p2, object p3) {
		if (IsKeysAsText())
			return string.Join(StringTable.cgza(1247083913), resourceFormat, p1, p2, p3);

		return string.Format(provider, resourceFormat, p1, p2, p3);
	}

	/// <summary>
	/// A null args array returns the template untouched in both modes, as in the params
	/// FormatResource overload.
	/// </summary>
	internal static string FormatResourceWithProvider(global::System.IFormatProvider provider, string resourceFormat, params object[] args) {
		if (args != null) {
			if (IsKeysAsText())
				return resourceFormat + StringTable.cgza(1247083913) + string.Join(StringTable.cgza(1247083913), args);

			// Each array element fills the matching placeholder and is formatted with provider.
			return string.Format(provider, resourceFormat, args);
		}

		// No formatting is done, so the provider is not used on this path.
		return resourceFormat;
	}

	/// <summary>
	/// Built on the first lookup and cached in resourceMan. ResourceManager(Type) takes the base
	/// name from ResourceStrings' full name and loads from that type's assembly.
	/// </summary>
	internal static global::System.Resources.ResourceManager GetResourceManager() => resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager(typeof(ResourceStrings)));

	/// <summary>
	/// Every getter from here on follows one pattern. It asks StringTable.cgza for the key with the
	/// number that also ends its own name, then passes that key to GetResourceStringString. It
	/// therefore returns the key in keys mode, and the looked-up text or null otherwise.
	/// </summary>
	internal static string GetText1246189784() => GetResourceStringString(StringTable.cgza(1246189784));
	internal static string GetText1246189767() => GetResourceStringString(StringTable.cgza(1246189767));
	internal static string GetText1246189728() => GetResourceStringString(StringTable.cgza(1246189728));
	internal static string GetText1246189696() => GetResourceStringString(StringTable.cgza(1246189696));
	internal static string GetText1246189667() => GetResourceStringString(StringTable.cgza(1246189667));
	internal static string GetText1246189617() => GetResourceStringString(StringTable.cgza(1246189617));
	internal static string GetText1246189581() => GetResourceStringString(StringTable.cgza(1246189581));
	internal static string GetText1246191596() => GetResourceStringString(StringTable.cgza(1246191596));
	internal static string GetText1246191564() => GetResourceStringString(StringTable.cgza(1246191564));
	internal static string GetText1246191522() => GetResourceStringString(StringTable.cgza(1246191522));
	internal static string GetText1246191491() => GetResourceStringString(StringTable.cgza(1246191491));
	internal static string GetText1246191469() => GetResourceStringString(StringTable.cgza(1246191469));
	internal static string GetText1246191424() => GetResourceStringString(StringTable.cgza(1246191424));
	internal static string GetText1246191385() => GetResourceStringString(StringTable.cgza(1246191385));
	internal static string GetText1246191349() => GetResourceStringString(StringTable.cgza(1246191349));
	internal static string GetText1246191306() => GetResourceStringString(StringTable.cgza(1246191306));
	internal static string GetText1246191294() => GetResourceStringString(StringTable.cgza(1246191294));
	internal static string GetText1246191268() => GetResourceStringString(StringTable.cgza(1246191268));
	internal static string GetText1246191235() => GetResourceStringString(StringTable.cgza(1246191235));
	internal static string GetText1246191208() => GetResourceStringString(StringTable.cgza(1246191208));
	internal static string GetText1246191190() => GetResourceStringString(StringTable.cgza(1246191190));
	internal static string GetText1246191157() => GetResourceStringString(StringTable.cgza(1246191157));
	internal static string GetText1246191124() => GetResourceStringString(StringTable.cgza(1246191124));
	internal static string GetText1246191096() => GetResourceStringString(StringTable.cgza(1246191096));
	internal static string GetText1246191079() => GetResourceStringString(StringTable.cgza(1246191079));
	internal static string GetText1246191040() => GetResourceStringString(StringTable.cgza(1246191040));
	internal static string GetText1246191002() => GetResourceStringString(StringTable.cgza(1246191002));
	internal static string GetText1246190991() => GetResourceStringString(StringTable.cgza(1246190991));
	internal static string GetText1246190942() => GetResourceStringString(StringTable.cgza(1246190942));
	internal static string GetText1246190896() => GetResourceStringString(StringTable.cgza(1246190896));
	internal static string GetText1246190851() => GetResourceStringString(StringTable.cgza(1246190851));
	internal static string GetText1246190816() => GetResourceStringString(StringTable.cgza(1246190816));
	internal static string GetText1246190805() => GetResourceStringString(StringTable.cgza(1246190805));
	internal static string GetText1246190752() => GetResourceStringString(StringTable.cgza(1246190752));
	internal static string GetText1246190732() => GetResourceStringString(StringTable.cgza(1246190732));
	internal static string GetText1246190696() => GetResourceStringString(StringTable.cgza(1246190696));
	internal static string GetText1246190686() => GetResourceStringString(StringTable.cgza(1246190686));
	internal static string GetText1246190632() => GetResourceStringString(StringTable.cgza(1246190632));
	internal static string GetText1246190605() => GetResourceStringString(StringTable.cgza(1246190605));
	internal static string GetText1246188525() => GetResourceStringString(StringTable.cgza(1246188525));
	internal static string GetText1246188482() => GetResourceStringString(StringTable.cgza(1246188482));
	internal static string GetText1246188452() => GetResourceStringString(StringTable.cgza(1246188452));
	internal static string GetText1246188403() => GetResourceStringString(StringTable.cgza(1246188403));
	internal static string GetText1246188381() => GetResourceStringString(StringTable.cgza(1246188381));
	internal static string GetText1246188327() => GetResourceStringString(StringTable.cgza(1246188327));
	internal static string GetText1246188294() => GetResourceStringString(StringTable.cgza(1246188294));
	internal static string GetText1246188255() => GetResourceStringString(StringTable.cgza(1246188255));
	internal static string GetText1246188210() => GetResourceStringString(StringTable.cgza(1246188210));
	internal static string GetText1246188186() => GetResourceStringString(StringTable.cgza(1246188186));
	internal static string GetText1246188165() => GetResourceStringString(StringTable.cgza(1246188165));
	internal static string GetText1246188132() => GetResourceStringString(StringTable.cgza(1246188132));
	internal static string GetText1246188096() => GetResourceStringString(StringTable.cgza(1246188096));
	internal static string GetText1246188070() => GetResourceStringString(StringTable.cgza(1246188070));
	internal static string GetText1246188044() => GetResourceStringString(StringTable.cgza(1246188044));
	internal static string GetText1246188009() => GetResourceStringString(StringTable.cgza(1246188009));
	internal static string GetText1246187997() => GetResourceStringString(StringTable.cgza(1246187997));
	internal static string GetText1246187970() => GetResourceStringString(StringTable.cgza(1246187970));
	internal static string GetText1246187952() => GetResourceStringString(StringTable.cgza(1246187952));
	internal static string GetText1246187942() => GetResourceStringString(StringTable.cgza(1246187942));
	internal static string GetText1246187915() => GetResourceStringString(StringTable.cgza(1246187915));
	internal static string GetText1246187896() => GetResourceStringString(StringTable.cgza(1246187896));
	internal static string GetText1246187885() => GetResourceStringString(StringTable.cgza(1246187885));
	internal static string GetText1246187845() => GetResourceStringString(StringTable.cgza(1246187845));
	internal static string GetText1246187800() => GetResourceStringString(StringTable.cgza(1246187800));
	internal static string GetText1246187763() => GetResourceStringString(StringTable.cgza(1246187763));
	internal static string GetText1246187733() => GetResourceStringString(StringTable.cgza(1246187733));
	internal static string GetText1246187705() => GetResourceStringString(StringTable.cgza(1246187705));
	internal static string GetText1246187692() => GetResourceStringString(StringTable.cgza(1246187692));
	internal static string GetText1246187654() => GetResourceStringString(StringTable.cgza(1246187654));
	internal static string GetText1246187619() => GetResourceStringString(StringTable.cgza(1246187619));
	internal static string GetText1246187590() => GetResourceStringString(StringTable.cgza(1246187590));
	internal static string GetText1246187557() => GetResourceStringString(StringTable.cgza(1246187557));
	internal static string GetText1246187533() => GetResourceStringString(StringTable.cgza(1246187533));
	/// <summary>
	/// None of these getters caches its result. Each call repeats the key and resource lookup, so a
	/// change to CurrentUICulture between two calls can return text in a different language.
	/// </summary>
	internal static string GetText1246189557() => GetResourceStringString(StringTable.cgza(1246189557));
	internal static string GetText1246189508() => GetResourceStringString(StringTable.cgza(1246189508));
	internal static string GetText1246189456() => GetResourceStringString(StringTable.cgza(1246189456));
	internal static string GetText1246189411() => GetResourceStringString(StringTable.cgza(1246189411));
	internal static string GetText1246189379() => GetResourceStringString(StringTable.cgza(1246189379));
	internal static string GetText1246189340() => GetResourceStringString(StringTable.cgza(1246189340));
	internal static string GetText1246189316() => GetResourceStringString(StringTable.cgza(1246189316));
	internal static string GetText1246189270() => GetResourceStringString(StringTable.cgza(1246189270));
	internal static string GetText1246189225() => GetResourceStringString(StringTable.cgza(1246189225));
	internal static string GetText1246189192() => GetResourceStringString(StringTable.cgza(1246189192));
	internal static string GetText1246189144() => GetResourceStringString(StringTable.cgza(1246189144));
	internal static string GetText1246189114() => GetResourceStringString(StringTable.cgza(1246189114));
	internal static string GetText1246189072() => GetResourceStringString(StringTable.cgza(1246189072));
	internal static string GetText1246189017() => GetResourceStringString(StringTable.cgza(1246189017));
	internal static string GetText1246188989() => GetResourceStringString(StringTable.cgza(1246188989));
	internal static string GetText1246188944() => GetResourceStringString(StringTable.cgza(1246188944));
	internal static string GetText1246188905() => GetResourceStringString(StringTable.cgza(1246188905));
	internal static string GetText1246188868() => GetResourceStringString(StringTable.cgza(1246188868));
	internal static string GetText1246188843() => GetResourceStringString(StringTable.cgza(1246188843));
	internal static string GetText1246188831() => GetResourceStringString(StringTable.cgza(1246188831));
	internal static string GetText1246188796() => GetResourceStringString(StringTable.cgza(1246188796));
	internal static string GetText1246188745() => GetResourceStringString(StringTable.cgza(1246188745));
	internal static string GetText1246188714() => GetResourceStringString(StringTable.cgza(1246188714));
	internal static string GetText1246188673() => GetResourceStringString(StringTable.cgza(1246188673));
	internal static string GetText1246188631() => GetResourceStringString(StringTable.cgza(1246188631));
	internal static string GetText1246188570() => GetResourceStringString(StringTable.cgza(1246188570));
	internal static string GetText1246186475() => GetResourceStringString(StringTable.cgza(1246186475));
	internal static string GetText1246186442() => GetResourceStringString(StringTable.cgza(1246186442));
	internal static string GetText1246186400() => GetResourceStringString(StringTable.cgza(1246186400));
	internal static string GetText1246186368() => GetResourceStringString(StringTable.cgza(1246186368));
	internal static string GetText1246186333() => GetResourceStringString(StringTable.cgza(1246186333));
	internal static string GetText1246186291() => GetResourceStringString(StringTable.cgza(1246186291));
	internal static string GetText1246186270() => GetResourceStringString(StringTable.cgza(1246186270));
	internal static string GetText1246186224() => GetResourceStringString(StringTable.cgza(1246186224));
	internal static string GetText1246186199() => GetResourceStringString(StringTable.cgza(1246186199));
	internal static string GetText1246186182() => GetResourceStringString(StringTable.cgza(1246186182));
	internal static string GetText1246186164() => GetResourceStringString(StringTable.cgza(1246186164));
	internal static string GetText1246186138() => GetResourceStringString(StringTable.cgza(1246186138));
	internal static string GetText1246186127() => GetResourceStringString(StringTable.cgza(1246186127));
	internal static string GetText1246186089() => GetResourceStringString(StringTable.cgza(1246186089));
	internal static string GetText1246186056() => GetResourceStringString(StringTable.cgza(1246186056));
	internal static string GetText1246186012() => GetResourceStringString(StringTable.cgza(1246186012));
	internal static string GetText1246185981() => GetResourceStringString(StringTable.cgza(1246185981));
	internal static string GetText1246185941() => GetResourceStringString(StringTable.cgza(1246185941));
	internal static string GetText1246185891() => GetResourceStringString(StringTable.cgza(1246185891));
	internal static string GetText1246185861() => GetResourceStringString(StringTable.cgza(1246185861));
	internal static string GetText1246185818() => GetResourceStringString(StringTable.cgza(1246185818));
	internal static string GetText1246185781() => GetResourceStringString(StringTable.cgza(1246185781));
	internal static string GetText1246185742() => GetResourceStringString(StringTable.cgza(1246185742));
	internal static string GetText1246185682() => GetResourceStringString(StringTable.cgza(1246185682));
	internal static string GetText1246185650() => GetResourceStringString(StringTable.cgza(1246185650));
	internal static string GetText1246185618() => GetResourceStringString(StringTable.cgza(1246185618));
	internal static string GetText1246185575() => GetResourceStringString(StringTable.cgza(1246185575));
	internal static string GetText1246185542() => GetResourceStringString(StringTable.cgza(1246185542));
	internal static string GetText1246185507() => GetResourceStringString(StringTable.cgza(1246185507));
	internal static string GetText1246185475() => GetResourceStringString(StringTable.cgza(1246185475));
	/// <summary>
	/// The getters do not depend on each other or on call order. The only state they share is the
	/// lazily created ResourceManager and the keys-mode flag.
	/// </summary>
	internal static string GetText1246187473() => GetResourceStringString(StringTable.cgza(1246187473));
	internal static string GetText1246187433() => GetResourceStringString(StringTable.cgza(1246187433));
	internal static string GetText1246187376() => GetResourceStringString(StringTable.cgza(1246187376));
	internal static string GetText1246187340() => GetResourceStringString(StringTable.cgza(1246187340));
	internal static string GetText1246187290() => GetResourceStringString(StringTable.cgza(1246187290));
	internal static string GetText1246187249() => GetResourceStringString(StringTable.cgza(1246187249));
	internal static string GetText1246187217() => GetResourceStringString(StringTable.cgza(1246187217));
	internal static string GetText1246187184() => GetResourceStringString(StringTable.cgza(1246187184));
	internal static string GetText1246187144() => GetResourceStringString(StringTable.cgza(1246187144));
	internal static string GetText1246187104() => GetResourceStringString(StringTable.cgza(1246187104));
	internal static string GetText1246187077() => GetResourceStringString(StringTable.cgza(1246187077));
	internal static string GetText1246187046() => GetResourceStringString(StringTable.cgza(1246187046));
	internal static string GetText1246186994() => GetResourceStringString(StringTable.cgza(1246186994));
	internal static string GetText1246186957() => GetResourceStringString(StringTable.cgza(1246186957));
	internal static string GetText1246186913() => GetResourceStringString(StringTable.cgza(1246186913));
	internal static string GetText1246186885() => GetResourceStringString(StringTable.cgza(1246186885));
	internal static string GetText1246186845() => GetResourceStringString(StringTable.cgza(1246186845));
	internal static string GetText1246186807() => GetResourceStringString(StringTable.cgza(1246186807));
	internal static string GetText1246186760() => GetResourceStringString(StringTable.cgza(1246186760));
	internal static string GetText1246186716() => GetResourceStringString(StringTable.cgza(1246186716));
	internal static string GetText1246186679() => GetResourceStringString(StringTable.cgza(1246186679));
	internal static string GetText1246186635() => GetResourceStringString(StringTable.cgza(1246186635));
	internal static string GetText1246186583() => GetResourceStringString(StringTable.cgza(1246186583));
	internal static string GetText1246186535() => GetResourceStringString(StringTable.cgza(1246186535));
	internal static string GetText1246186508() => GetResourceStringString(StringTable.cgza(1246186508));
	/// <summary>
	/// When a getter's text contains placeholders, it is meant to be used as the template for one
	/// of the formatting overloads. Check for null before that call when the resource may be
	/// absent.
	/// </summary>
	internal static string GetText1246184421() => GetResourceStringString(StringTable.cgza(1246184421));
	internal static string GetText1246184386() => GetResourceStringString(StringTable.cgza(1246184386));
	internal static string GetText1246184362() => GetResourceStringString(StringTable.cgza(1246184362));
	internal static string GetText1246184336() => GetResourceStringString(StringTable.cgza(1246184336));
	internal static string GetText1246184311() => GetResourceStringString(StringTable.cgza(1246184311));
	internal static string GetText1246184285() => GetResourceStringString(StringTable.cgza(1246184285));
	internal static string GetText1246184257() => GetResourceStringString(StringTable.cgza(1246184257));
	internal static string GetText1246184239() => GetResourceStringString(StringTable.cgza(1246184239));
	internal static string GetText1246184208() => GetResourceStringString(StringTable.cgza(1246184208));
	internal static string GetText1246184169() => GetResourceStringString(StringTable.cgza(1246184169));
	internal static string GetText1246184131() => GetResourceStringString(StringTable.cgza(1246184131));
	internal static string GetText1246184107() => GetResourceStringString(StringTable.cgza(1246184107));
	internal static string GetText1246184084() => GetResourceStringString(StringTable.cgza(1246184084));
	internal static string GetText1246184049() => GetResourceStringString(StringTable.cgza(1246184049));
	internal static string GetText1246184024() => GetResourceStringString(StringTable.cgza(1246184024));
	internal static string GetText1246184012() => GetResourceStringString(StringTable.cgza(1246184012));
	internal static string GetText1246183939() => GetResourceStringString(StringTable.cgza(1246183939));
	internal static string GetText1246183905() => GetResourceStringString(StringTable.cgza(1246183905));
	internal static string GetText1246183886() => GetResourceStringString(StringTable.cgza(1246183886));
	internal static string GetText1246183848() => GetResourceStringString(StringTable.cgza(1246183848));
	internal static string GetText1246183812() => GetResourceStringString(StringTable.cgza(1246183812));
	internal static string GetText1246183757() => GetResourceStringString(StringTable.cgza(1246183757));
	internal static string GetText1246183691() => GetResourceStringString(StringTable.cgza(1246183691));
	internal static string GetText1246183641() => GetResourceStringString(StringTable.cgza(1246183641));
	internal static string GetText1246183604() => GetResourceStringString(StringTable.cgza(1246183604));
	internal static string GetText1246183547() => GetResourceStringString(StringTable.cgza(1246183547));
	internal static string GetText1246183491() => GetResourceStringString(StringTable.cgza(1246183491));
	internal static string GetText1246183437() => GetResourceStringString(StringTable.cgza(1246183437));
	internal static string GetText1246185418() => GetResourceStringString(StringTable.cgza(1246185418));
	internal static string GetText1246185369() => GetResourceStringString(StringTable.cgza(1246185369));
	internal static string GetText1246185334() => GetResourceStringString(StringTable.cgza(1246185334));
	internal static string GetText1246185287() => GetResourceStringString(StringTable.cgza(1246185287));
	internal static string GetText1246185245() => GetResourceStringString(StringTable.cgza(1246185245));
	internal static string GetText1246185194() => GetResourceStringString(StringTable.cgza(1246185194));
	internal static string GetText1246185153() => GetResourceStringString(StringTable.cgza(1246185153));
	internal static string GetText1246185116() => GetResourceStringString(StringTable.cgza(1246185116));
	internal static string GetText1246185061() => GetResourceStringString(StringTable.cgza(1246185061));
	internal static string GetText1246185020() => GetResourceStringString(StringTable.cgza(1246185020));
	internal static string GetText1246184947() => GetResourceStringString(StringTable.cgza(1246184947));
	internal static string GetText1246184908() => GetResourceStringString(StringTable.cgza(1246184908));
	internal static string GetText1246184857() => GetResourceStringString(StringTable.cgza(1246184857));
	internal static string GetText1246184829() => GetResourceStringString(StringTable.cgza(1246184829));
	internal static string GetText1246184761() => GetResourceStringString(StringTable.cgza(1246184761));
	internal static string GetText1246184717() => GetResourceStringString(StringTable.cgza(1246184717));
	internal static string GetText1246184648() => GetResourceStringString(StringTable.cgza(1246184648));
	internal static string GetText1246184582() => GetResourceStringString(StringTable.cgza(1246184582));
	internal static string GetText1246184512() => GetResourceStringString(StringTable.cgza(1246184512));
	internal static string GetText1246184455() => GetResourceStringString(StringTable.cgza(1246184455));
	/// <summary>
	/// A new getter added in this pattern needs a number that StringTable.cgza maps to a key, and a
	/// matching entry in the ResourceStrings resources. Without that entry it returns null outside
	/// keys mode.
	/// </summary>
	internal static string GetText1246182323() => GetResourceStringString(StringTable.cgza(1246182323));
	internal static string GetText1246182304() => GetResourceStringString(StringTable.cgza(1246182304));
	internal static string GetText1246182292() => GetResourceStringString(StringTable.cgza(1246182292));
	internal static string GetText1246182267() => GetResourceStringString(StringTable.cgza(1246182267));
	internal static string GetText1246182246() => GetResourceStringString(StringTable.cgza(1246182246));
	internal static string GetText1246182222() => GetResourceStringString(StringTable.cgza(1246182222));
	internal static string GetText1246182197() => GetResourceStringString(StringTable.cgza(1246182197));
	internal static string GetText1246182149() => GetResourceStringString(StringTable.cgza(1246182149));
	internal static string GetText1246182120() => GetResourceStringString(StringTable.cgza(1246182120));
	internal static string GetText1246182095() => GetResourceStringString(StringTable.cgza(1246182095));
	internal static string GetText1246182062() => GetResourceStringString(StringTable.cgza(1246182062));
	internal static string GetText1246182023() => GetResourceStringString(StringTable.cgza(1246182023));
	internal static string GetText1246181952() => GetResourceStringString(StringTable.cgza(1246181952));
	internal static string GetText1246181913() => GetResourceStringString(StringTable.cgza(1246181913));
	internal static string GetText1246181901() => GetResourceStringString(StringTable.cgza(1246181901));
	internal static string GetText1246181870() => GetResourceStringString(StringTable.cgza(1246181870));
	internal static string GetText1246181827() => GetResourceStringString(StringTable.cgza(1246181827));
	internal static string GetText1246181807() => GetResourceStringString(StringTable.cgza(1246181807));
	internal static string GetText1246181762() => GetResourceStringString(StringTable.cgza(1246181762));
	internal static string GetText1246181741() => GetResourceStringString(StringTable.cgza(1246181741));
	internal static string GetText1246181710() => GetResourceStringString(StringTable.cgza(1246181710));
	internal static string GetText1246181654() => GetResourceStringString(StringTable.cgza(1246181654));
	internal static string GetText1246181613() => GetResourceStringString(StringTable.cgza(1246181613));
	internal static string GetText1246181554() => GetResourceStringString(StringTable.cgza(1246181554));
	internal static string GetText1246181508() => GetResourceStringString(StringTable.cgza(1246181508));
	/// <summary>
	/// In keys mode this returns the key itself, so the output shows which entry was requested even
	/// when no resource files are present.
	/// </summary>
	internal static string GetText1246181449() => GetResourceStringString(StringTable.cgza(1246181449));
}
