/*
 * Resolves fonts from a lazily built cache that lists every file in the configured folders plus
 * fonts registered by name. Folder changes go through SetFolders, which drops the cache and the
 * stored default font under syncRoot, so the next lookup rebuilds them through GetFontCache and
 * CreateFontCache. FindFont tries an exact match in the cache, then the shared FontCacheRegistry,
 * and only then the cache with the fallback setting. FindDefaultFont briefly switches to the
 * provider's folders when the cache holds no font and restores the caller's settings afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Aspose.PSD.Exceptions;

internal sealed class FontManager : FontResolver
{
    /// <summary>
    /// Shared instance returned by GetDefault. It is built with the parameterless constructor, so
    /// it starts with fallback allowed.
    /// </summary>
    private static readonly FontManager defaultInstance = new FontManager();
    [AutoporterFlagAttribute(false)]
    public FontManager()
        : this(new AppDataPathProvider())
    {
        this.SetAllowFallback(true);
    }

    /// <summary>
    /// Registered fonts are kept as Base64Resource entries titled with the lowercased name, and
    /// CreateFontCache reads them when it builds the cache.
    /// </summary>
    private readonly ArrayList customFonts = new ArrayList();
    private readonly object syncRoot = new object();
    private readonly dzp typefaceProvider;
    private string defaultFontName;
    private string[] fontFolders;
    private bool searchRecursively;
    /// <summary>
    /// Cached result of FindDefaultFont; SetFolders clears it together with the cache.
    /// </summary>
    private doh defaultFont;
    /// <summary>
    /// Built on first use by GetFontCache; null means the next lookup rebuilds it from the current
    /// folders and custom fonts.
    /// </summary>
    private FontCache2 fontCache;
    private bool allowFallback;

    public FontManager(dzp typefaceProvider)
    {
        this.typefaceProvider = typefaceProvider;
        try
        {
            // If folders fail to load, the constructor still completes with an empty folder list
            // when no folders were set.
            this.ReloadFolders();
        }
        catch (Exception)
        {
            this.fontFolders = this.fontFolders ?? new string[0];
        }
    }

    /// <summary>
    /// The parameterless constructor runs first and reloads the provider's folders. This then
    /// copies the other manager's folders, always searched recursively, and its default font name,
    /// but not its custom fonts.
    /// </summary>
    public FontManager(FontManager fontSettings)
        : this()
    {
        this.SetFolders(fontSettings.GetFolders(), true);
        this.defaultFontName = fontSettings.defaultFontName;
    }

    public string DefaultFontName() { return defaultFontName; }

    public void SetDefaultFontName(string value) { defaultFontName = value; }

    [AutoporterFlagAttribute(false)]
    public string[] GetSourceFolders()
    {
        return this.typefaceProvider.guz();
    }

    public void SetFolder(string fontFolder)
    {
        var fontFolders = new[] { fontFolder };
        this.SetFolders(fontFolders, false);
    }

    /// <summary>
    /// Stores the given array itself, not a copy. Clearing the cache and the default font under the
    /// lock makes the next lookup rebuild from the new folders, and a null array throws before
    /// anything changes.
    /// </summary>
    public void SetFolders(string[] fontFolders, bool searchRecursively)
    {
        if (fontFolders == null)
        {
            throw new ArgumentNullException("fontFolders");
        }

        lock (this.syncRoot)
        {
            this.fontFolders = fontFolders;
            this.searchRecursively = searchRecursively;
            this.fontCache = null;
            this.defaultFont = null;
        }
    }

    public string[] GetFolders()
    {
        return (string[])this.fontFolders.Clone();
    }

    public void ReloadFolders()
    {
        this.SetFolders(this.typefaceProvider.guz(), true);
        // Registered custom fonts are dropped as well, so a rebuilt cache holds no earlier
        // registrations.
        this.customFonts.Clear();
        this.defaultFontName = this.typefaceProvider.guz();
    }

    public override doh FindFont(
        string fontFamily,
        FontStyle fontStyle)
    {
        // The first pass runs without fallback, so an exact match in the local cache wins over the
        // shared registry.
        doh fMetrics = this.GetFontCache().FindFont(fontFamily, fontStyle, false);
        if (fMetrics != null)
        {
            return fMetrics;
        }

        if (!FontCacheRegistry.IsInstanceNull())
        {
            doh geometryFontFontMetric = FontCacheRegistry.Instance().FindFont(fontFamily, fontStyle);
            if (geometryFontFontMetric != null)
            {
                return geometryFontFontMetric;
            }
        }

        // The last pass lets the cache fall back to another font when AllowFallback is true.
        return this.GetFontCache().FindFont(fontFamily, fontStyle, this.AllowFallback());
    }

    /// <summary>
    /// A name that is already registered, compared case-insensitively, is ignored, so the first
    /// path wins. Registering does not drop an existing cache, so the font only appears after
    /// SetFolders or ReloadFolders forces a rebuild.
    /// </summary>
    public void RegisterFont(string name, string filePath)
    {
        lock (this.syncRoot)
        {
            if (this.FindCustomFont(name) != null)
            {
                return;
            }

            var fontAlias = new Base64Resource();
            fontAlias.SetEncodedData(filePath);
            fontAlias.SetTitle(name.ToLower());

            this.customFonts.Add(fontAlias);
        }
    }

    public Base64Resource FindCustomFont(string name)
    {
        // Throws on a null name. The search runs under the lock.
        name = name.ToLower();
        lock (this.syncRoot)
        {
            foreach (Base64Resource fontAlias in this.customFonts)
            {
                if (fontAlias.GetTitle() == name)
                {
                    return fontAlias;
                }
            }
        }

        return null;
    }

    internal override doh FindFontByStyle(FontStyle fontStyle)
    {
        return this.GetFontCache().FindFont(this.defaultFontName, fontStyle, this.AllowFallback());
    }

    /// <summary>
    /// When the cache has no font at all, the provider's folders are loaded for a moment to find a
    /// regular default font. The caller's folders, recursion setting, custom fonts and default
    /// font name are then put back.
    /// </summary>
    internal override doh FindDefaultFont()
    {
        doh result = this.GetFontCache().FindAnyFont();
        if (result == null)
        {
            // The temporary reload runs only once; later calls reuse defaultFont until SetFolders
            // clears it.
            if (this.defaultFont == null)
            {
                var fontFolders = this.fontFolders;
                var searchRecursively = this.searchRecursively;
                // A copy is needed because ReloadFolders clears this same list.
                var customFonts = new ArrayList(this.customFonts);
                var defaultFontName = this.defaultFontName;
                this.ReloadFolders();
                this.defaultFont = this.FindFontByStyle(FontStyle.Regular);
                if (this.defaultFont == null)
                {
                    this.defaultFont = this.GetFontCache().FindFont(SystemFonts.DefaultFont.FontFamily.Name, FontStyle.Regular, this.AllowFallback());
                }

                // Kept in a local because SetFolders on the next line sets defaultFont back to
                // null.
                var defaultFont = this.defaultFont;
                this.SetFolders(fontFolders, searchRecursively);
                this.customFonts.Clear();
                this.customFonts.AddRange(customFonts);
                this.defaultFontName = defaultFontName;
                result = this.defaultFont = defaultFont;
            }
            else
            {
                result = this.defaultFont;
            }
        }

        return result;
    }

    /// <summary>
    /// Double-checked locking: the field is read once without the lock and checked again inside it,
    /// so only one thread builds the cache and the others get the finished instance.
    /// </summary>
    private FontCache2 GetFontCache()
    {
        var fontCache = this.fontCache;
        if (fontCache == null)
        {
            lock (this.syncRoot)
            {
                fontCache = this.fontCache;
                if (fontCache == null)
                {
                    fontCache = this.fontCache = this.CreateFontCache();
                }
            }
        }

        return fontCache;
    }

    [AutoporterFlagAttribute(false)]
    private FontCache2 CreateFontCache()
    {
        string[] fontFolders;
        var searchRecursively = false;
        // Folders and the recursion flag are read together under the lock so both come from the
        // same SetFolders call.
        lock (this.syncRoot)
        {
            fontFolders = this.GetFolders();
            searchRecursively = this.searchRecursively;
        }

        // Keyed by file path, so a file reached through overlapping folders is listed once.
        IDictionary fontFilesMap = new Dictionary<string, string>();

        foreach (var fontFolder in fontFolders)
        {
            if (StringUtil.auku(fontFolder))
            {
                // Collect the font files of the folder.
                CollectFontFiles(fontFolder, searchRecursively, fontFilesMap);

                if (RuntimeInfo.ahwj())
                {
                    continue;
                }

                // Registry paths are added only for a folder equal to one of the provider's
                // folders, once per such folder, and never when RuntimeInfo.ahwj() is true.
                foreach (var platformDir in this.typefaceProvider.guz())
                {
                    if (platformDir != fontFolder)
                    {
                        continue;
                    }

                    EnvironmentUtil.ReadRegistryPaths(fontFilesMap);
                    break;
                }
            }
        }

        var typefaces = new List<ChangeHandler>();
        foreach (Base64Resource fontAlias in this.customFonts)
        {
            typefaces.Add(fontAlias);
        }

        foreach (string filePath in fontFilesMap.Keys)
        {
            typefaces.Add(new FileSource(filePath));
        }

        return new FontCache2(typefaces.ToArray());
    }

    /// <summary>
    /// Collects the font files of a folder.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="fontFilesMap">The font name to file path map.</param>
    /// <param name="searchRecursively">
    /// A value specifying whether to search recursively in sub-folders during font folder search.
    /// </param>
    [AutoporterFlagAttribute(false)]
    private static void CollectFontFiles(string path, bool searchRecursively, IDictionary fontFilesMap)
    {
        // Every file is taken regardless of extension. The recursive call catches its own errors,
        // so an unreadable subfolder stops only its own branch while its siblings and the parent's
        // files are kept.
        try
        {
            // Collect the files of the folder.
            string[] filePaths = Directory.GetFiles(path);

            foreach (var filePath in filePaths)
            {
                fontFilesMap[filePath] = filePath;
            }

            // Search in subfolders...
            if (searchRecursively)
            {
                string[] subPaths = Directory.GetDirectories(path);

                foreach (var subPath in subPaths)
                {
                    CollectFontFiles(subPath, true, fontFilesMap);
                }
            }
        }
        catch (Exception)
        {
            // Skip all exceptions while searching font files.
        }
    }

    public static FontManager GetDefault()
    {
        return FontManager.defaultInstance;
    }

    public ArrayList CustomFonts()
    {
        return customFonts;
    }

    public bool AllowFallback()
    {
        return allowFallback;
    }

    public void SetAllowFallback(bool value)
    {
        allowFallback = value;
    }
}
