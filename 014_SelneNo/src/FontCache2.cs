/*
 * Keeps a process-wide font cache that maps font names to parsed OpenType info and hands back
 * System.Drawing fonts. A lazily created singleton, guarded by one static lock, holds the font
 * infos read per file from a disk cache, the styles of installed families, and a private loader
 * that queues font files and registers them with a private font manager only when a family is
 * asked for. Refresh scans the system and extra font folders and, outside bmp mode, rebuilds the
 * name index from installed styles, registrable files and same-family fallbacks. CreateGdiFont
 * then tries installed and privately loaded families, a font source registry, and finally the
 * system default family.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using SelneNo.Extensions;
using SelneNo.FontParsing.OpenType.Serialization;
using FontFamilyCollection = System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<SelneNo.FontStyle>>;
using FontStyle = SelneNo.FontStyle;

[Configuration(FormatKind.Serializable)]
internal sealed partial class FontCache2 : SelneNo.DisposableObject
{
    /// <summary>
    /// Mode given to the last Refresh that ran past its early return; CreateGdiFont uses it to
    /// decide whether private fonts or installed fonts are tried first.
    /// </summary>
    [Serialized]
    private bool isBmpMode;

    /// <summary>
    /// Set at the end of Refresh; while true, Refresh returns at once, until Reload clears it.
    /// </summary>
    [Serialized]
    private bool isRefreshed;

    /// <summary>
    /// Font file path to the infos read from that file; filled from the first cache folder that
    /// loads, or empty when none does.
    /// </summary>
    [Serialized]
    private Dictionary<string, OpenTypeFontInfo[]> fontFileInfos;

    /// <summary>
    /// Full font name to its info, rebuilt by BuildFontInfoIndex and AddFallbackInfos and read by
    /// FindFontInfo.
    /// </summary>
    [Serialized]
    private Dictionary<string, OpenTypeFontInfo> fontInfosByName;

    [Serialized]
    private PrivateFontLoader fontLoader;

    /// <summary>
    /// Family name to the styles the installed font collection reports for it; IsInstalled reads
    /// it.
    /// </summary>
    [Serialized]
    private FontFamilyCollection installedFamilyStyles;

    /// <summary>
    /// Family names recorded by RemoveObsoleteFiles when a dropped file's family was still loaded;
    /// GetLoadedFamily returns null for any face listed here.
    /// </summary>
    private Dictionary<string, OpenTypeFontInfo> cachedFonts = new Dictionary<string, OpenTypeFontInfo>();

    [DefaultConstructor]
    public FontCache2()
    {
        // Every new instance starts with an empty loader and reads cached infos from disk.
        InitializeLoader();
    }

    internal static readonly string CacheFolderName = StringTable.GetString(1522776801);

    internal static readonly string CommonCacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), CacheFolderName);
    internal static readonly string LocalCacheFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), CacheFolderName);

    /// <summary>
    /// Order matters: loading and clearing try the per-user location first and stop at the first
    /// one that succeeds.
    /// </summary>
    internal static readonly string[] CacheFolders = new string[] { LocalCacheFolder, CommonCacheFolder };

    /// <summary>
    /// One lock for the singleton and for every rebuild or lookup of the indexes; C# locks are
    /// re-entrant, so Refresh locking again inside GetGdiFont does not block itself.
    /// </summary>
    private static readonly object SyncRoot = new object();

    [Serialized]
    private static FontCache2 instance = null;

    public static FontCache2 GetInstance()
    {
        lock (SyncRoot)
        {
            if (instance == null)
            {
                instance = new FontCache2();
            }

            return instance;
        }
    }

    [Serialized]
    internal Dictionary<string, OpenTypeFontInfo> CachedFonts
    {
        get { return cachedFonts; }
        set { cachedFonts = value; }
    }

    /// <summary>
    /// The whole lookup, including any Refresh it triggers, runs under the lock, so font creation
    /// is serialized across threads.
    /// </summary>
    public static Font GetGdiFont(SelneNo.Font font, DocumentContext context)
    {

        lock (SyncRoot)
        {
            return GetInstance().CreateGdiFont(font, context);
        }
    }

    public static OpenTypeFontInfo GetFontInfo(string face)
    {
        lock (SyncRoot)
        {
            return GetInstance().FindFontInfo(face);
        }
    }

    /// <summary>
    /// Disposing releases the loader's registered files; the next GetInstance builds a new cache
    /// and reads the disk cache again.
    /// </summary>
    public static void ReleaseInstance()
    {
        lock (SyncRoot)
        {
            if (instance != null)
            {
                instance.Dispose();
                instance = null;
            }
        }
    }

    /// <summary>
    /// Clearing the flag forces a rescan, always in non-bmp mode, so the name index is rebuilt.
    /// </summary>
    public void Reload()
    {
        isRefreshed = false;
        Refresh(false);
    }

    /// <summary>
    /// Wraps one path in an array for the folder overload.
    /// </summary>
    private bool UpdateFontFolders(string fontFile)
    {
        return UpdateFontFolders(new string[] { fontFile });
    }

    /// <summary>
    /// Rescans font folders and rebuilds indexes unless already refreshed. In bmp mode only
    /// existing additional folders are scanned and the name index is not rebuilt; otherwise the
    /// system font folder is scanned too when it exists.
    /// </summary>
    internal void Refresh(bool bmpMode)
    {
        // Already refreshed: nothing is rescanned until Reload or ResetCache clears the flag.
        if (isRefreshed)
        {
            return;
        }

        string fontFolderParent = String.Empty;
        if (!bmpMode)
        {
            string systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);

            if (!string.IsNullOrEmpty(systemFolder))
            {
                // The parent of the system folder is joined with a fixed folder name; if the
                // system folder is empty, fontFolderParent stays empty and the Directory.Exists
                // check below drops it.
                fontFolderParent = Path.Combine(Directory.GetParent(systemFolder).FullName, StringTable.GetString(1522776691));
            }
        }

        lock (SyncRoot)
        {
            isBmpMode = bmpMode;

            // Extra folders come from the font factory; null, empty or nonexistent entries are
            // skipped in both modes.
            string[] folders = FontFactory2.GetInstance().GetAdditionalFontFolder();
            int folderLength = folders.Length;
            List<string> searchFolders = new List<string>(folderLength);

            if (bmpMode)
            {
                for (int i = 0; i < folderLength; i++)
                {
                    if (!String.IsNullOrEmpty(folders[i]))
                    {
                        if (Directory.Exists(folders[i]))
                        {
                            searchFolders.Add(folders[i]);
                        }
                    }
                }

                UpdateFontFolders(searchFolders);
            }
            else
            {
                if (Directory.Exists(fontFolderParent))
                {
                    searchFolders.Add(fontFolderParent);
                }

                for (int i = 0; i < folderLength; i++)
                {
                    if (!String.IsNullOrEmpty(folders[i]))
                    {
                        if (Directory.Exists(folders[i]))
                        {
                            searchFolders.Add(folders[i]);
                        }
                    }
                }

                // With no registered OEM folders, the list of refused family names is emptied
                // before rescanning, so families dropped earlier can load again.
                if (FontFactory2.GetInstance().GetRegisteredOEMFolders().Count == 0)
                {
                    CachedFonts.Clear();
                }

                UpdateFontFolders(searchFolders);
            }

            // Bmp mode leaves the name index as it was; FindFontInfo's own Refresh(false) then
            // returns early because the flag below is set.
            if (!bmpMode)
            {
                BuildFontInfoIndex();
            }

            isRefreshed = true;
        }
    }

    /// <summary>
    /// Deletes the disk cache, replaces the loader and in-memory infos, then rescans, all while
    /// holding the lock.
    /// </summary>
    internal void ResetCache()
    {
        lock (SyncRoot)
        {
            ClearCacheFolders();

            InitializeLoader();
            Reload();
        }
    }

    /// <summary>
    /// Disposes the font manager and removes each queued file's font resource before the base
    /// cleanup runs.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        fontLoader.ReleaseHandles();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Stops at the first folder whose clear succeeds, in the same order LoadCachedInfos reads
    /// them.
    /// </summary>
    private static void ClearCacheFolders()
    {
        foreach (var cacheFolder in CacheFolders)
        {
            if (TryClearCache(cacheFolder))
            {
                break;
            }
        }
    }

    private void InitializeLoader()
    {
        // The old loader releases its files before a new, empty loader replaces it; the cached
        // infos are then read again from disk.
        fontLoader?.ReleaseHandles();
        fontLoader = new PrivateFontLoader();

        LoadCachedInfos();
    }

    /// <summary>
    /// Drops every cached file absent from filePaths and returns whether any was dropped. For each
    /// info of a dropped file, an installed style is removed from installedFamilyStyles; otherwise,
    /// if the private loader still provides the family, its name goes into CachedFonts so
    /// GetLoadedFamily refuses it from then on.
    /// </summary>
    private bool RemoveObsoleteFiles(List<string> filePaths)
    {
        List<string> pending = null;

        foreach (var kp in fontFileInfos)
        {
            if (!string.IsNullOrEmpty(kp.Key) && kp.Value != null)
            {
                string absoutePath = kp.Key;
                // List.Contains compares strings exactly, so a path spelled with different case
                // counts as obsolete.
                if (!filePaths.Contains(absoutePath))
                {
                    if (pending == null)
                    {
                        pending = new List<string>();
                    }

                    pending.Add(absoutePath);

                    foreach (var fontInfo in kp.Value)
                    {
                        var fontFamilyName = fontInfo?.FamilyName;

                        if (!string.IsNullOrEmpty(fontFamilyName))
                        {
                            if (IsInstalled(fontFamilyName, fontInfo.FamilyStyle))
                            {
                                // IsInstalled has just shown the key exists, so this indexer finds
                                // it.
                                installedFamilyStyles[fontFamilyName].Remove(fontInfo.FamilyStyle);
                            }
                            else
                            {
                                try
                                {
                                    // An ObjectDisposedException while probing leaves the family
                                    // out of CachedFonts.
                                    var family = GetLoadedFamily(fontFamilyName, fontInfo.FamilyStyle);
                                    if (family != null)
                                    {
                                        CachedFonts.Add(fontFamilyName, fontInfo);
                                        // The family only served as a probe, so it is disposed
                                        // here.
                                        family.Dispose();
                                    }
                                }
                                catch (ObjectDisposedException)
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        // pending stays null when nothing is obsolete, and a null count compares as false.
        var found = pending?.Count > 0;
        if (found)
        {
            // Keys are removed after the loop because a dictionary cannot change while it is
            // enumerated.
            foreach (var kp in pending)
            {
                fontFileInfos.Remove(kp);
            }
        }

        return found;
    }

    private void LoadCachedInfos()
    {
        // Both indexes start empty; they are filled later by BuildFontInfoIndex.
        installedFamilyStyles = new FontFamilyCollection();
        fontInfosByName = new Dictionary<string, OpenTypeFontInfo>();

        Dictionary<string, OpenTypeFontInfo[]> pending = null;
        foreach (var possibleFolder in CacheFolders)
        {
            if (TryLoadCache(possibleFolder, out pending))
            {
                break;
            }
        }

        // pending holds the out value of the last attempt; a null result becomes an empty
        // dictionary so later loops need no null check.
        if (pending == null)
        {
            pending = new Dictionary<string, OpenTypeFontInfo[]>();
        }

        fontFileInfos = pending;
    }

    /// <summary>
    /// Re-reads installed styles, then walks every cached info by full name: an info is indexed if
    /// its style is installed or its file can be registered, and the first info seen for a full
    /// name wins. Infos with a null full name are skipped; those that fail go to AddFallbackInfos.
    /// </summary>
    private void BuildFontInfoIndex()
    {
        installedFamilyStyles.Clear();

        CollectInstalledFamilies();

        // pendingFamilies is the same dictionary as fontInfosByName, so clearing and filling it
        // rebuilds the live index.
        var pendingFamilies = fontInfosByName;
        pendingFamilies.Clear();

        var warnnings = new List<OpenTypeFontInfo>();

        foreach (var rp in fontFileInfos)
        {
            foreach (OpenTypeFontInfo fontInfo in rp.Value)
            {
                var fontName = fontInfo?.FullName;
                if (fontName != null && !pendingFamilies.ContainsKey(fontName))
                {
                    // File registration is attempted only when the system does not already provide
                    // the style.
                    if (IsInstalled(fontInfo.FamilyName, fontInfo.FamilyStyle)
                        || TryRegisterFamily(rp.Key, fontInfo.FamilyName, fontInfo.FamilyStyle))
                    {
                        pendingFamilies.Add(fontName, fontInfo);
                    }
                    else
                    {
                        warnnings.Add(fontInfo);
                    }
                }
            }
        }

        this.AddFallbackInfos(warnnings);
    }

    /// <summary>
    /// Maps each failed info to an indexed info of the same family but another style, Regular
    /// preferred, else the first Bold match in index order. Example: a failed Italic info with Bold
    /// and Regular infos of its family indexed ends with its full name pointing to the Regular
    /// info.
    /// </summary>
    private void AddFallbackInfos(List<OpenTypeFontInfo> warnnings)
    {
        // Values is enumerated only in the first loop, before fontInfosByName is changed further
        // down.
        var infos = fontInfosByName.Values;
        Dictionary<OpenTypeFontInfo, List<OpenTypeFontInfo>> normalizedWarnings = null;

        foreach (var fi in infos)
        {
            foreach (var warningFontInfo in warnnings)
            {
                // Only a different style in the same family can stand in for a failed info.
                if (fi.FamilyName != warningFontInfo.FamilyName
                    || warningFontInfo.FamilyStyle == fi.FamilyStyle)
                {
                    continue;
                }

                // Substitutes are limited to Regular or Bold infos.
                if (fi.FamilyStyle != FontStyle.Bold
                    && fi.FamilyStyle != FontStyle.Regular)
                {
                    continue;
                }

                // Allocated on the first match, so the common case with no matches allocates
                // nothing.
                if (normalizedWarnings == null)
                {
                    normalizedWarnings = new Dictionary<OpenTypeFontInfo, List<OpenTypeFontInfo>>();
                }

                List<OpenTypeFontInfo> normalizedWarningList;
                if (!normalizedWarnings.TryGetValue(warningFontInfo, out normalizedWarningList))
                {
                    normalizedWarningList = new List<OpenTypeFontInfo>();
                    normalizedWarnings.Add(warningFontInfo, normalizedWarningList);
                }

                normalizedWarningList.Add(fi);
            }
        }

        if (normalizedWarnings == null)
        {
            return;
        }

        foreach (var warningNormalization in normalizedWarnings)
        {
            OpenTypeFontInfo normalizedWarning = null;

            OpenTypeFontInfo warning = warningNormalization.Key;
            var fontSubstitutions = warningNormalization.Value;

            // A Regular substitute is preferred over a Bold one.
            foreach (var f in fontSubstitutions)
            {
                if (f.FamilyStyle == FontStyle.Regular)
                {
                    normalizedWarning = f;
                    break;
                }
            }

            // Each list gets its first item as it is created, so this takes the first match when
            // no Regular one exists.
            if (normalizedWarning == null && fontSubstitutions.Count > 0)
            {
                normalizedWarning = fontSubstitutions[0];
            }

            if (normalizedWarning != null)
            {
                // The first failed info for a full name is kept; later ones sharing it are
                // skipped.
                if (!fontInfosByName.ContainsKey(warning.FullName))
                {
                    fontInfosByName.Add(warning.FullName, normalizedWarning);
                }
            }
        }
    }

    /// <summary>
    /// The loader registers any queued files first; the family is returned only if it has the style
    /// and its face is not in CachedFonts, else null.
    /// </summary>
    private FontFamily GetLoadedFamily(string face, global::SelneNo.FontStyle style)
    {
        var family = fontLoader.GetFamily(face, style);

        if (family != null && family.IsStyleAvailable(GraphicsConversions.ToDrawing(style)) && !CachedFonts.ContainsKey(face))
        {
            return family;
        }

        return null;
    }

    /// <summary>
    /// On POSIX the loader is replaced every time, so the family is registered from scratch;
    /// elsewhere an already loaded family is reused. The result must carry exactly the requested
    /// name and style, else null.
    /// </summary>
    private FontFamily LoadFamily(string face, global::SelneNo.FontStyle style)
    {
        FontFamily fontFamily;
        if (PlatformFlags2.IsPosixPlatform())
        {
            // Discarding the loader also releases its files, leaving only what RegisterFamilyFiles
            // adds below.
            fontLoader.ReleaseHandles();
            fontLoader = new PrivateFontLoader();
            fontFamily = null;
        }
        else
        {
            fontFamily = GetLoadedFamily(face, style);
        }

        if (fontFamily == null)
        {
            // Queues the family's files, then asks the loader again.
            RegisterFamilyFiles(face, style);
            fontFamily = GetLoadedFamily(face, style);
        }

        if (fontFamily != null
            && fontFamily.Name == face
            && fontFamily.IsStyleAvailable((System.Drawing.FontStyle)style))
        {
            return fontFamily;
        }

        return null;
    }

    /// <summary>
    /// On Windows every file of the family is added with the requested style. On POSIX one file is
    /// added: the first candidate whose style equals the request, else the last candidate seen if
    /// it exists. Each candidate is stored with the style of its font info, the requested one if
    /// the file has it.
    /// </summary>
    private void RegisterFamilyFiles(string face, global::SelneNo.FontStyle style)
    {
        var doRegister = PlatformFlags2.IsPosixPlatform();

        var candidates = new Dictionary<string, global::SelneNo.FontStyle>();
        foreach (var kp in fontFileInfos)
        {
            var fontInfos = kp.Value;
            var fontFile = kp.Key;

            foreach (var fontInfo in fontInfos)
            {
                if (fontInfo.FamilyName != face)
                {
                    continue;
                }

                if (doRegister)
                {
                    // A stored style is replaced only by one matching the request. Example,
                    // requesting Bold: infos Regular then Bold from one file store Bold; Bold then
                    // Regular also store Bold.
                    if (fontInfo.FamilyStyle == style || !candidates.ContainsKey(fontFile))
                    {
                        candidates[fontFile] = fontInfo.FamilyStyle;
                    }
                }
                else
                {
                    // On Windows the requested style is queued even for an info of another style;
                    // the loader ignores repeated file-and-style pairs.
                    fontLoader.AddFontFile(fontFile, style);
                }
            }
        }

        if (doRegister)
        {
            bool found = false;

            // Ends as the last candidate enumerated, or stays empty when there are none, which
            // File.Exists rejects.
            string fallbackFontFile = string.Empty;
            foreach (var kp in candidates)
            {
                fallbackFontFile = kp.Key;

                if (style == kp.Value)
                {
                    fontLoader.AddFontFile(kp.Key, style);
                    found = true;

                    break;
                }
            }

            if (!found && File.Exists(fallbackFontFile))
            {
                fontLoader.AddFontFile(fallbackFontFile, style);
            }
        }
    }

    /// <summary>
    /// Records which of six style combinations the system reports for each installed family; the
    /// collection is disposed even if probing throws.
    /// </summary>
    private void CollectInstalledFamilies()
    {
        InstalledFontCollection installedFontCollection = new InstalledFontCollection();
        try
        {
            foreach (var family in installedFontCollection.Families)
            {
                if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular))
                {
                    this.AddInstalledStyle(family.Name, FontStyle.Regular);
                }

                if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold))
                {
                    this.AddInstalledStyle(family.Name, FontStyle.Bold);
                }

                if (family.IsStyleAvailable(System.Drawing.FontStyle.Italic))
                {
                    this.AddInstalledStyle(family.Name, FontStyle.Italic);
                }

                if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))
                {
                    this.AddInstalledStyle(family.Name, FontStyle.Bold | FontStyle.Italic);
                }

                if (family.IsStyleAvailable(System.Drawing.FontStyle.Strikeout))
                {
                    this.AddInstalledStyle(family.Name, FontStyle.Strikeout);
                }

                if (family.IsStyleAvailable(System.Drawing.FontStyle.Underline))
                {
                    this.AddInstalledStyle(family.Name, FontStyle.Underline);
                }
            }
        }
        finally
        {
            installedFontCollection.Dispose();
        }
    }

    /// <summary>
    /// Null names are ignored, and each style is stored once per family.
    /// </summary>
    private void AddInstalledStyle(string face, global::SelneNo.FontStyle style)
    {
        if (face == null)
        {
            return;
        }

        var fontFamilyStyles = installedFamilyStyles;
        List<global::SelneNo.FontStyle> styles;
        if (!fontFamilyStyles.TryGetValue(face, out styles))
        {
            styles = new List<global::SelneNo.FontStyle>();
            fontFamilyStyles.Add(face, styles);
        }

        if (!styles.Contains(style))
        {
            styles.Add(style);
        }
    }

    /// <summary>
    /// True only for an exact style match; combined flags such as Bold with Italic count as a style
    /// of their own.
    /// </summary>
    private bool IsInstalled(string face, global::SelneNo.FontStyle style)
    {
        List<global::SelneNo.FontStyle> styles;
        return face != null && installedFamilyStyles.TryGetValue(face, out styles) && styles.Contains(style);
    }

    /// <summary>
    /// Refresh(false) builds the index on first use, before the lock is taken; lookups are by
    /// exact, case-sensitive full name, and a null face returns null without refreshing.
    /// </summary>
    private OpenTypeFontInfo FindFontInfo(string face)
    {
        if (face == null)
        {
            return null;
        }

        Refresh(false);
        lock (SyncRoot)
        {
            OpenTypeFontInfo info;
            if (fontInfosByName.TryGetValue(face, out info))
            {
                return info;
            }

            return null;
        }
    }

    /// <summary>
    /// Non-Windows platforms refresh in bmp mode, where private fonts are tried before installed
    /// ones; otherwise installed fonts come first. Failing both, a name containing a fixed
    /// substring is rewritten and the lookup restarts, then the font source registry is tried, and
    /// last the system default family.
    /// </summary>
    private global::System.Drawing.Font CreateGdiFont(global::SelneNo.Font font, DocumentContext context)
    {
        Refresh(PlatformFlags2.IsNonWindowsPlatform());

        if (isBmpMode)
        {
            var family = LoadFamily(font.Name, font.Style);
            if (family != null)
            {
                return new Font(family, font.Size, (System.Drawing.FontStyle)font.Style, (GraphicsUnit)font.Unit, (byte)font.CharacterSet);
            }

            if (IsInstalled(font.Name, font.Style))
            {
                return font.ToGdiFont();
            }
        }
        else
        {
            if (IsInstalled(font.Name, font.Style))
            {
                return font.ToGdiFont();
            }

            var family = GetLoadedFamily(font.Name, font.Style);
            if (family != null)
            {
                return new global::System.Drawing.Font(family,
                        font.Size,
                        (System.Drawing.FontStyle)font.Style,
                        (GraphicsUnit)font.Unit,
                        (byte)font.CharacterSet);
            }
        }

        if (font.Name.Contains(StringTable.GetString(1522882797)))
        {
            // The rewritten font keeps name, size, style and unit but not the character set, and
            // the lookup starts over through GetGdiFont.
            font = new global::SelneNo.Font(font.Name.Replace(StringTable.GetString(1522882797), StringTable.GetString(1522776782)), font.Size, font.Style, font.Unit);
            return GetGdiFont(font, context);
        }

        if (!FontSourceRegistry.IsCreated())
        {
            var fontMetrics = FontSourceRegistry.GetInstance().FindFont(font.Name, (System.Drawing.FontStyle)font.Style);
            if (fontMetrics != null)
            {
                return FontFactory.CreateFont(new TextFont(font.Size, GraphicsConversions.ToDrawing(font.Style), fontMetrics), context.Invoke());
            }
        }

        // Last resort: the system default family with the requested size, style, unit and
        // character set.
        return new Font(SystemFonts.DefaultFont.FontFamily,
            font.Size,
            (System.Drawing.FontStyle)font.Style,
            (GraphicsUnit)font.Unit,
            (byte)font.CharacterSet);
    }

    /// <summary>
    /// Returns whether owner provides the family and style; if not, queues fontFile with owner's
    /// loader and checks again, counting any exception as not loaded.
    /// </summary>
    private sealed class FamilyLoader
    {
        public FontCache2 owner;

        public string familyName;

        public global::SelneNo.FontStyle style;

        public string fontFile;

        internal bool TryLoadFamily()
        {
            var family = owner.GetLoadedFamily(familyName, style);
            if (family == null)
            {
                try
                {
                    owner.fontLoader.AddFontFile(fontFile, style);
                    family = owner.GetLoadedFamily(familyName, style);
                }
                catch (Exception)
                {

                }
            }

            return family != null;
        }
    }

    private sealed class FontFileScanner
    {
        public string folder;

        public List<string> files;

        /// <summary>
        /// Appends every file under folder and its subfolders matching a fixed pattern to files,
        /// which must already exist, and always returns true.
        /// </summary>
        internal bool ScanFontFiles()
        {
            string[] file = PathHelper.FindFiles(folder, StringTable.GetString(1522930764), SearchOption.AllDirectories);
            files.AddRange(file);
            return true;
        }
    }

    /// <summary>
    /// Pairs a font file path with a parser holder; reads the whole file into memory, and
    /// LogFileName passes the path with a fixed prefix to ExceptionGuard.HandleIgnored.
    /// </summary>
    private sealed class FontFileSource
    {
        public string fontFile;

        public FontParserHolder holder;

        internal byte[] ReadBytes()
        {
            return File.ReadAllBytes(this.fontFile);
        }

        internal void LogFileName()
        {
            ExceptionGuard.HandleIgnored(StringTable.GetString(1522776594) + this.fontFile);
        }
    }

    private sealed class FontStorageOpener
    {
        public int index;

        /// <summary>
        /// Opens CacheFolders[index] for reading and writing, creating it if missing; the caller
        /// owns the stream and must dispose it.
        /// </summary>
        internal FileStream OpenFileStream()
        {
            var fs = new FileStream(CacheFolders[this.index], FileMode.OpenOrCreate, FileAccess.ReadWrite);
            return fs;
        }
    }

    private sealed class FileDeleter
    {
        public string path;

        /// <summary>
        /// Reports true whether or not the file existed; a failed delete surfaces as an exception.
        /// </summary>
        internal bool DeleteIfExists()
        {
            if (File.Exists(this.path))
            {
                File.Delete(this.path);
            }

            return true;
        }
    }

    /// <summary>
    /// Queues distinct file-and-style entries and hands them to the font manager lazily;
    /// loadedCount is how many entries the manager has already received.
    /// </summary>
    [Configuration(FormatKind.Serializable)]
    private sealed class PrivateFontLoader
    {
        [Serialized]
        private int loadedCount;

        private readonly PrivateFontManager fontManager = new PrivateFontManager();

        [Serialized]
        private List<FontFileEntry> entries = new List<FontFileEntry>(10);

        public PrivateFontLoader()
        {
        }

        /// <summary>
        /// Feeds entries from loadedCount onward, so each is added once. Example: five entries with
        /// loadedCount 3 add entries 3 and 4 and leave loadedCount at 5.
        /// </summary>
        private PrivateFontManager GlobalCollection()
        {
            var list = entries;

            var i = loadedCount;
            while (i < list.Count)
            {
                var entry = list[i];
                fontManager.AddFontFile2(entry.fontFile, (System.Drawing.FontStyle)entry.style);
                ++i;
                loadedCount++;
            }

            return fontManager;
        }

        /// <summary>
        /// Repeated file-and-style pairs are ignored; entries keep the order in which they were
        /// added.
        /// </summary>
        public void AddFontFile(string fontFile, global::SelneNo.FontStyle style)
        {
            var entry = new FontFileEntry(fontFile, style);
            if (entries.Contains(entry))
            {
                return;
            }

            entries.Add(entry);
        }

        /// <summary>
        /// Disposes the manager and removes each file's font resource, then empties the list; in
        /// this class a new loader replaces this one after each call, except on disposal.
        /// </summary>
        public void ReleaseHandles()
        {
            fontManager.Dispose();

            foreach (var entry in entries)
            {
                FontFileCleaner.RemoveFontResource(entry.fontFile, 10000);
            }

            entries.Clear();
        }

        /// <summary>
        /// Registers any queued entries before searching, so files added since the last lookup are
        /// visible.
        /// </summary>
        public FontFamily GetFamily(string face, global::SelneNo.FontStyle style)
        {
            var privateFontManager = GlobalCollection();
            FontFamily fontFamily = privateFontManager.FindFontFamily(face, (System.Drawing.FontStyle)style);

            return fontFamily;
        }

        [Configuration(FormatKind.Serializable)]
        internal struct FontFileEntry : IEquatable<FontFileEntry>
        {
            [Serialized]
            public string fontFile;

            [Serialized]
            public global::SelneNo.FontStyle style;

            public FontFileEntry(string font, global::SelneNo.FontStyle stl)
            {
                this.fontFile = font;
                this.style = stl;
            }

            public bool Equals(FontFileEntry other)
            {
                return this.fontFile == other.fontFile
                       && this.style == other.style;
            }

            public override bool Equals(object obj)
            {
                return obj is FontFileEntry && this.Equals((FontFileEntry)obj);
            }

            public override int GetHashCode()
            {
                // Equal path and style give equal hashes, matching Equals.
                return this.fontFile.GetHashCode() * this.style.GetHashCode();
            }
        }
    }

    private sealed class FontParserHolder
    {
        public FontParser parser;
    }

    private sealed class EmbeddedFontParser
    {
        public byte[] data;

        public FontFileSource source;

        /// <summary>
        /// source and its holder's parser must be set before this is called.
        /// </summary>
        internal EntryCollectionHolder[] ParseFonts()
        {
            return source.holder.parser.GetPureFontProperties(data);
        }
    }
}
