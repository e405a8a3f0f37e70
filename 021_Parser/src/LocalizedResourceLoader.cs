/*
 * Looks up localized strings from per-culture XmlStringTable bundles. Localize tries the
 * configured culture first and then a fixed default culture. GetResourceSet serves a bundle from a
 * static cache or loads it, first from a file under the custom path and then from a manifest
 * resource of the given assembly. Loaded bundles are stored in the cache, which all instances
 * share and which is keyed only by culture name.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using GalnoRas.Parser.Data;

internal sealed class LocalizedResourceLoader : ILocalizer
{
    private readonly string resourceBaseName;

    private readonly System.Reflection.Assembly assembly;

    private readonly string customPath;

    private readonly CultureInfo culture;
    
    private readonly CultureInfo defaultCulture = CultureInfo.GetCultureInfo(ResourceStrings.azv(844101971));

    /// <summary>
    /// The cache is created lazily by GetCache. The volatile field lets the unlocked null check
    /// observe a dictionary that another thread has finished creating.
    /// </summary>
    private static volatile Dictionary<string, XmlStringTable> cache;
    
    private static readonly object cacheLock;

    private static readonly object bundleLock;
    
    public LocalizedResourceLoader(string resourceBaseName, System.Reflection.Assembly assembly)
    {
        this.resourceBaseName = resourceBaseName;
        this.assembly = assembly;
    }
    
    public LocalizedResourceLoader(string resourceBaseName, System.Reflection.Assembly assembly, string customPath, CultureInfo culture)
        : this(resourceBaseName, assembly)
    {
        this.customPath = customPath;
        this.culture = culture;
    }

    static LocalizedResourceLoader()
    {
        cacheLock = new object();
        bundleLock = new object();
    }

    private static Dictionary<string, XmlStringTable> GetCache()
    {
        if (cache == null)
        {
            lock (cacheLock)
            {
                // This is the second check. It keeps two threads that both saw null from creating
                // two dictionaries.
                if (cache != null)
                {
                    return cache;
                }
                
                cache = new Dictionary<string, XmlStringTable>();
            }
        }

        return cache;
    }
    
    public string Localize(string key)
    {
        string result = null;

        // Try to get value for given key
        if (this.culture != null)
        {
            result = this.LocalizeWithCulture(key, this.culture);
        }
        
        if (result == null)
        {
            // The configured culture can be null or can lack the key. In both cases the default
            // culture is tried, and null comes back if that fails too.
            result = this.LocalizeWithCulture(key, this.defaultCulture);
        }

        return result;
    }
    
    public string LocalizeWithCulture(string key, CultureInfo culture)
    {
        var bundle = this.GetResourceSet(culture);
        return bundle == null ? null : bundle.GetString(key);
    }
    
    internal XmlStringTable GetResourceSet(CultureInfo culture)
    {
        XmlStringTable bundle = null;

        // Try to load bundle from cache.
        var cultureName = culture.Name;
        bool containsKey;
        lock (bundleLock)
        {
            containsKey = GetCache().ContainsKey(cultureName);
        }

        // The existence check and the read take the lock separately, and loading happens outside
        // the lock. Two threads can therefore load the same culture, and the later write wins.
        if (containsKey)
        {
            lock (bundleLock)
            {
                bundle = GetCache()[cultureName];
            }
        }
        else
        {
            // Try to load bundle from custom path
            if (this.customPath != null)
            {
                bundle = this.LoadFromFile(culture);
            }

            // If the file wasn't found on custom path then load it from assembly resource.
            if (bundle == null)
            {
                // The manifest resource is used only when no custom path is set or when the file
                // is absent.
                bundle = this.LoadFromResource(culture);
            }

            // Cache the loaded bundle
            if (bundle != null)
            {
                lock (bundleLock)
                {
                    GetCache()[cultureName] = bundle;
                }
            }
        }

        return bundle;
    }

    protected string GetCultureFilePath(CultureInfo culture)
    {
        var fileName = string.Format(ResourceStrings.azv(844101959), culture.Name);
        // This method is only reached when customPath is not null, because GetResourceSet checks
        // it first.
        return Path.Combine(this.customPath, fileName);
    }
    
    protected string GetManifestResourceName(CultureInfo culture)
    {
        return string.Format(ResourceStrings.azv(844101988), this.resourceBaseName, culture.Name);
    }

    private XmlStringTable LoadFromFile(CultureInfo culture)
    {
        var resourceFile = this.GetCultureFilePath(culture);
        if (!File.Exists(resourceFile))
        {
            return null;
        }

        XmlStringTable bundle;
        using (var stream = new FileStream(resourceFile, FileMode.Open, FileAccess.Read))
        {
            bundle = new XmlStringTable(stream);
        }
        
        return bundle;
    }
    
    private XmlStringTable LoadFromResource(CultureInfo culture)
    {
        XmlStringTable bundle;
        var resourceManifestPath = this.GetManifestResourceName(culture);
        // GetManifestResourceStream returns null for an unknown name, and that case is reported as
        // a missing bundle.
        using (var stream = this.assembly.GetManifestResourceStream(resourceManifestPath))
        {
            if (stream == null)
            {
                return null;
            }

            bundle = new XmlStringTable(stream);
        }

        return bundle;
    }
}
