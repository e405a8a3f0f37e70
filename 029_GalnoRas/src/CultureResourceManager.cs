/// <summary>
/// Looks up localized strings in XmlResourceReader sets, one set per culture. Localize(key) asks
/// the preferred culture first, if one was given, and falls back to a fixed default culture
/// whenever that gives null. GetResourceSet first checks a static cache that every instance shares
/// and that is keyed only by culture name; the cache is created once under a double-checked lock,
/// and all reads and writes go through entriesLock. On a cache miss it tries a file in the resource
/// directory, if one is set, and then the assembly's manifest resource. Only readers it finds are
/// cached, so a culture with no resources is searched again on every call.
/// </summary>
internal sealed class CultureResourceManager : ILocalizer {
    private static volatile System.Collections.Generic.Dictionary<string, XmlResourceReader> cache;
    private static readonly object cacheLock = new object();
    private static readonly object entriesLock = new object();
    public CultureResourceManager(string resourceBaseName, System.Reflection.Assembly assembly) { this.resourceBaseName = resourceBaseName; this.assembly = assembly; }
    public CultureResourceManager(string resourceBaseName, System.Reflection.Assembly assembly, string resourceDirectory, System.Globalization.CultureInfo preferredCulture) : this(resourceBaseName, assembly) { this.resourceDirectory = resourceDirectory; this.preferredCulture = preferredCulture; }
    private static System.Collections.Generic.Dictionary<string, XmlResourceReader> GetCache() { if (cache == null) { lock (cacheLock) { if (cache == null) { cache = new System.Collections.Generic.Dictionary<string, XmlResourceReader>(); } } } return cache; }
    public string Localize(string key) { string text = null; if (preferredCulture != null) { text = Localize(key, preferredCulture); } if (text == null) { return Localize(key, defaultCulture); } return text; }
    public string Localize(string key, System.Globalization.CultureInfo culture) { XmlResourceReader reader = this.GetResourceSet(culture); if (reader == null) { return null; } return reader.GetEntry(key); }
    internal XmlResourceReader GetResourceSet(System.Globalization.CultureInfo culture) {
        XmlResourceReader reader = null;
        string cultureName = culture.Name;
        bool isCached;
        lock (entriesLock) { isCached = GetCache().ContainsKey(cultureName); }
        if (isCached) {
            lock (entriesLock) { reader = GetCache()[cultureName]; }
        } else {
            if (resourceDirectory != null) { reader = LoadFromFile(culture); }
            if (reader == null) { reader = LoadFromAssembly(culture); }
            if (reader != null) {
                lock (entriesLock) { GetCache()[cultureName] = reader; }
            }
        }
        return reader;
    }
    protected string BuildFilePath(System.Globalization.CultureInfo culture) { string fileName = string.Format(StringTable.Lookup(678470332), (object)culture.Name); return System.IO.Path.Combine(resourceDirectory, fileName); }
    protected string BuildResourceName(System.Globalization.CultureInfo culture) { return string.Format(StringTable.Lookup(678470301), (object)resourceBaseName, (object)culture.Name); }
    private XmlResourceReader LoadFromFile(System.Globalization.CultureInfo culture) { string path = BuildFilePath(culture); if (!System.IO.File.Exists(path)) { return null; } using (System.IO.FileStream stream = new System.IO.FileStream(path, System.IO.FileMode.Open)) { return new XmlResourceReader(stream); } }
    private XmlResourceReader LoadFromAssembly(System.Globalization.CultureInfo culture) { string resourceName = BuildResourceName(culture); using (System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName)) { if (stream == null) { return null; } return new XmlResourceReader(stream); } }
    private readonly System.Globalization.CultureInfo defaultCulture = System.Globalization.CultureInfo.GetCultureInfo(StringTable.Lookup(678470304));
    private readonly string resourceBaseName;
    private readonly System.Reflection.Assembly assembly;
    private readonly string resourceDirectory;
    private readonly System.Globalization.CultureInfo preferredCulture;
}
