/*
 * Resolves a requested Aspose font to a System.Drawing font by scanning the system and configured
 * font folders. It keeps a per-file table of parsed OpenType face info, loaded from and saved to a
 * cache file in the local or common application data folder. The static entry points share one
 * instance, created lazily under a static lock, and each of them runs Initialize first: it gathers
 * font files, reconciles the per-file table and, unless only custom folders are used, rebuilds the
 * name, family and installed-style lookups. Fonts that are not installed are copied into a temp
 * folder and loaded into a private font collection. Requests still unmatched fall back to a
 * registry lookup and then to a default family name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.Extensions;
using Aspose.PSD.FontParsing.OpenType.Serialization;
using Font = Aspose.PSD.Font;
using FontFamily = System.Drawing.FontFamily;
using FontStyle = Aspose.PSD.FontStyle;
using SmFont = System.Drawing.Font;

internal sealed partial class FontCache : DisposableObject
{
    /// <summary>
    /// Machine-wide cache file location; LoadCache reads it only when the per-user file at
    /// localCachePath does not exist.
    /// </summary>
    static readonly string commonCachePath = Path.Combine(Environment.GetFolderPath(
            Environment.SpecialFolder.CommonApplicationData),
        CoreResources.csh_FontInfoFile);

    /// <summary>
    /// Per-user cache file location, checked before the common one.
    /// </summary>
    static readonly string localCachePath =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            CoreResources.csh_FontInfoFile);

    /// <summary>
    /// Folder that receives copies of non-installed font files. It is wiped and recreated whenever
    /// an instance is constructed, so files from an earlier instance do not survive.
    /// </summary>
    static readonly string tempFontFolder = Path.Combine(Path.GetTempPath(), CoreResources.csh_CacheFolder);

    /// <summary>
    /// Guards the shared instance and every static entry point; Initialize and
    /// FindFontInfoByNameCore lock it again, which works because Monitor locks are reentrant on the
    /// same thread.
    /// </summary>
    static readonly object syncRoot = new object();

    static FontCache instance;
    /// <summary>
    /// Created on the first RegisterCacheDeletion call and reused after that.
    /// </summary>
    static ExceptionGuard.VoidOperation deleteCacheOperation;
    static ExceptionGuard.VoidOperation saveCacheOperation;
    static ExceptionGuard.ResultOperation<FileStream> openCommonCacheOperation;
    static ExceptionGuard.ResultOperation<FileStream> openLocalCacheOperation;
    /// <summary>
    /// Family names present here are passed to PrivateFontStore.FindFamily as an exclusion set, so
    /// such families are never served from the private collection; Initialize clears it when no
    /// custom fonts are registered.
    /// </summary>
    Dictionary<string, OpenTypeFontInfo> fontMap = new Dictionary<string, OpenTypeFontInfo>();
    /// <summary>
    /// Records which mode the last real initialization used; GetFontCore reads it to choose whether
    /// private or installed fonts are tried first.
    /// </summary>
    bool customFoldersOnly;
    /// <summary>
    /// Once set, Initialize returns at once whatever mode is requested, so the first call decides
    /// the mode until Invalidate clears the flag.
    /// </summary>
    bool initialized;
    /// <summary>
    /// Font file path mapped to the faces parsed from that file; this is the table persisted in the
    /// cache file and the source for every other lookup.
    /// </summary>
    Dictionary<string, OpenTypeFontInfo[]> fontsByFile;
    /// <summary>
    /// Keyed by PostScript name, or family name when that is null; the first face added for a key
    /// wins.
    /// </summary>
    Dictionary<string, OpenTypeFontInfo> fontInfosByName;
    PrivateFontStore privateFonts;
    /// <summary>
    /// Family name mapped to the styles GDI reports for installed families; IsInstalled needs an
    /// exact style match, so Bold|Italic is an entry of its own.
    /// </summary>
    Dictionary<string, List<FontStyle>> installedStyles;
    Dictionary<string, List<OpenTypeFontInfo>> fontsByFamily;

    /// <summary>
    /// Construction loads the cache file and resets the temp folder, but does not scan folders;
    /// that is left to the first Initialize.
    /// </summary>
    public FontCache()
    {
        InitializeState();
    }

    internal Dictionary<string, OpenTypeFontInfo> GetFontMap()
    {
        return fontMap;
    }

    internal void SetFontMap(Dictionary<string, OpenTypeFontInfo> map)
    {
        fontMap = map;
    }

    Dictionary<string, List<OpenTypeFontInfo>> GetFontsByFamily()
    {
        return fontsByFamily;
    }

    void SetFontsByFamily(Dictionary<string, List<OpenTypeFontInfo>> fonts)
    {
        fontsByFamily = fonts;
    }

    /// <summary>
    /// Lazily creates the shared instance; after ResetInstance the next call builds a fresh one,
    /// which reloads the cache and wipes the temp folder again.
    /// </summary>
    public static FontCache GetInstance()
    {
        lock (syncRoot)
        {
            if (instance == null) instance = new FontCache();
            return instance;
        }
    }

    /// <summary>
    /// The lock covers the whole resolution, including any font file copying and the recursive
    /// retry for names ending in " Cyr)".
    /// </summary>
    public static SmFont GetFont(Font font, ResultFactory2 factory)
    {
        SmFont result;
        lock (syncRoot)
        {
            result = GetInstance().GetFontCore(font, factory);
        }

        return result;
    }

    public static OpenTypeFontInfo FindFontInfoByName(string name)
    {
        OpenTypeFontInfo result;
        lock (syncRoot)
        {
            result = GetInstance().FindFontInfoByNameCore(name);
        }

        return result;
    }

    public static OpenTypeFontInfo FindRegularFontInfo(string familyName)
    {
        OpenTypeFontInfo result;
        lock (syncRoot)
        {
            result = GetInstance().FindRegularFontInfoCore(familyName);
        }

        return result;
    }

    /// <summary>
    /// Disposing the instance deletes the font files its private store copied to the temp folder.
    /// </summary>
    public static void ResetInstance()
    {
        lock (syncRoot)
        {
            if (instance != null)
            {
                instance.Dispose();
                instance = null;
            }
        }
    }


    /// <summary>
    /// The folder scan runs without checking the flag again under the lock, so two threads can both
    /// scan before either sets it. Example: on Unix with customOnly false,
    /// "/usr/share/fonts/truetype" is scanned together with every configured folder that exists.
    /// </summary>
    internal void Initialize(bool customOnly)
    {
        if (initialized) return;
        string[] folders;
        string systemFolder = string.Empty;
        List<string> existingFolders;
        if (!customOnly)
        {
            PlatformKind2 platform = EnvironmentUtil.GetPlatformKind();
            if (platform == PlatformKind2.Windows)
                systemFolder = "C:/Windows/Fonts/";
            else if (platform == PlatformKind2.Unix)
                systemFolder = "/usr/share/fonts/truetype";
            else
            {
                // On other platforms the fonts folder is taken as a sibling of the system folder,
                // for example a system path of X/system32 gives X/fonts.
                string systemPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
                if (!string.IsNullOrEmpty(systemPath))
                {
                    DirectoryInfo parent = Directory.GetParent(systemPath);
                    systemFolder = Path.Combine(parent.FullName, "fonts");
                }
            }
        }

        lock (syncRoot)
        {
            customFoldersOnly = customOnly;
            existingFolders = new List<string>();
            folders = FontManager.GetDefault().GetFolders();

            int count = folders.Length;
            if (customOnly)
            {
                for (int i = 0; i < count; i++)
                    if (!string.IsNullOrEmpty(folders[i]) && Directory.Exists(folders[i])) existingFolders.Add(folders[i]);

                AddFolders(existingFolders.ToArray());
            }
            else
            {
                // The system folder goes first, so its files are collected before those of the
                // configured folders.
                if (Directory.Exists(systemFolder)) existingFolders.Add(systemFolder);
                for (int i = 0; i < count; i++)
                    if (!string.IsNullOrEmpty(folders[i]) && Directory.Exists(folders[i])) existingFolders.Add(folders[i]);

                // With no custom fonts registered, the family exclusion map is emptied, and
                // private lookups may then return any family.
                if (FontManager.GetDefault().CustomFonts().Count == 0) GetFontMap().Clear();

                AddFolders(existingFolders.ToArray());
            }

            // In custom-only mode the name, family and installed-style lookups are not rebuilt and
            // keep whatever state they already had.
            if (!customOnly) RebuildFontInfos();
            initialized = true;
        }
    }

    /// <summary>
    /// A family with a single face returns that face whatever its style; otherwise only a face
    /// whose style is exactly Regular is returned, so a family holding only Bold and Italic gives
    /// null.
    /// </summary>
    OpenTypeFontInfo FindRegularFontInfoCore(string familyName)
    {
        Initialize(false);
        List<OpenTypeFontInfo> infos;
        if (GetFontsByFamily().TryGetValue(familyName, out infos))
        {
            if (infos.Count == 1) return infos[0];
            foreach (OpenTypeFontInfo info in infos)
                if (info.Style == FontStyle.Regular)
                    return info;
        }

        return null;
    }

    /// <summary>
    /// Returns a SystemCopy of the stored info rather than the entry held in the lookup.
    /// </summary>
    OpenTypeFontInfo FindFontInfoByNameCore(string name)
    {
        Initialize(false);
        lock (syncRoot)
        {
            if (fontInfosByName.ContainsKey(name)) return fontInfosByName[name].SystemCopy();

            return null;
        }
    }

    /// <summary>
    /// Resolution order: in custom-only mode a private copy is tried before an installed font,
    /// otherwise the installed font comes first. Then names containing " Cyr)" are retried without
    /// that suffix, then the registry, then a default family. Example: "Foo (Bar Cyr)" is retried
    /// as "Foo (Bar)".
    /// </summary>
    SmFont GetFontCore(Font font, ResultFactory2 factory)
    {
        Initialize(RuntimeInfo.UseCustomFontsOnly());
        if (customFoldersOnly)
        {
            FontFamily family = LoadPrivateFamily(font.Name, font.Style);
            if (family != null) return new SmFont(family, font.Size, (System.Drawing.FontStyle)font.Style, (System.Drawing.GraphicsUnit)font.Unit, (byte)font.CharacterSet);


            // An installed match is still accepted in custom-only mode when no private family
            // loaded.
            if (IsInstalled(font.Name, font.Style)) return font.ToGdiFont();
        }
        else
        {
            if (IsInstalled(font.Name, font.Style)) return font.ToGdiFont();

            FontFamily family = FindPrivateFamily(font.Name, font.Style);
            if (family != null) return new SmFont(family, font.Size, (System.Drawing.FontStyle)font.Style, (System.Drawing.GraphicsUnit)font.Unit, (byte)font.CharacterSet);
        }

        if (font.Name.Contains(" Cyr)"))
        {
            font = new Font(font.Name.Replace(" Cyr)", ")"), font.Size, font.Style, font.Unit);
            // Goes through the public entry point again, so the retried name passes every step
            // from the start.
            return GetFont(font, factory);
        }

        string defaultName;
        if (EnvironmentUtil.GetPlatformKind() == PlatformKind2.Windows)
            defaultName = FontManager.GetDefault().DefaultFontName();
        else
            defaultName = SystemFonts.DefaultFont.FontFamily.Name;


        // The registry is used only when it has already been created; the call does not create it.
        if (!FontCacheRegistry.IsInstanceNull())
        {
            FontInfo info = FontCacheRegistry.Instance().FindFont(font.Name, (System.Drawing.FontStyle)font.Style);
            if (info != null)
            {
                SmFont result = FontResolver2.CreateFont(
                    new TextFontMetrics(font.Size, GdiConversions.FromDrawingFontStyle(font.Style), info), factory());
                return result;
            }
        }

        // The last fallback keeps the requested size, style, unit and character set and only swaps
        // the family name.
        return new SmFont(defaultName, font.Size, (System.Drawing.FontStyle)font.Style, (System.Drawing.GraphicsUnit)font.Unit, (byte)font.CharacterSet);
    }

    /// <summary>
    /// Clearing the flag forces a full rescan, even if the first initialization ran in custom-only
    /// mode, and always rebuilds in system mode.
    /// </summary>
    public void Invalidate()
    {
        initialized = false;
        Initialize(false);
    }

    /// <summary>
    /// Both cache files are removed; IO exceptions of the ignored kinds are swallowed, so a locked
    /// or missing file does not throw.
    /// </summary>
    internal static void RegisterCacheDeletion()
    {
        if (deleteCacheOperation == null) deleteCacheOperation = new ExceptionGuard.VoidOperation(DeleteCacheFiles);
        ExceptionGuard.TryInvoke(deleteCacheOperation, ExceptionGuard.IgnoredIoExceptions, null);
    }

    /// <summary>
    /// The temp folder is emptied before the cache loads, so private copies from an earlier
    /// instance are gone before any lookup runs.
    /// </summary>
    void InitializeState()
    {
        privateFonts = new PrivateFontStore();
        RecreateTempFolder();
        LoadCache();
    }

    bool AddFolder(string folder) => AddFolders(new[] { folder });

    /// <summary>
    /// Only files not already in the table are parsed; a file that yields no faces is left out, so
    /// it is parsed again on the next scan. The cache is saved only when a file was added or
    /// removed.
    /// </summary>
    bool AddFolders(string[] folders)
    {
        bool changed = false;
        List<OpenTypeFontInfo> infos = new List<OpenTypeFontInfo>();
        List<string> files = new List<string>();

        foreach (string folder in folders) CollectFontFiles(folder, files);

        OpenTypeFontInfo[] fileInfos;
        foreach (string file in files)
            if (!fontsByFile.ContainsKey(file))
            {
                fileInfos = ReadFontInfos(file);
                infos.AddRange(fileInfos);
                // infos is cleared after each file, so this count covers only the current file's
                // faces.
                if (infos.Count > 0)
                {
                    fontsByFile.Add(file, infos.ToArray());
                    infos.Clear();
                    if (!changed) changed = true;
                }
            }

        // files holds every path found in this scan, so a cached file outside the scanned folders
        // counts as missing and is dropped as well.
        if (RemoveMissingFiles(files) && !changed) changed = true;
        if (changed) SaveCache();

        return changed;
    }

    /// <summary>
    /// Removed keys are collected first and deleted after the loop, because changing a Dictionary
    /// while enumerating it throws.
    /// </summary>
    bool RemoveMissingFiles(List<string> files)
    {
        var removed = new List<string>();

        foreach (var entry in fontsByFile)
        {
            var file = entry.Key;
            if (!files.Contains(file))
            {
                removed.Add(file);

                OpenTypeFontInfo[] infos = entry.Value;
                for (var i = 0; i < infos.Length; i++)
                {
                    var holder = new FontInfoHolder();
                    holder.FontInfo = infos[i];
                    var context = new FontLookupContext();
                    context.Holder = holder;
                    context.Owner = this;
                    context.FamilyName = holder.FontInfo.FamilyName ?? holder.FontInfo.FullName;
                    // For an installed family the face's style is removed from the installed-style
                    // list directly; otherwise removal goes through the context delegate, with
                    // ObjectDisposedException ignored.
                    if (IsInstalled(context.FamilyName, holder.FontInfo.Style))
                        installedStyles[context.FamilyName].Remove(holder.FontInfo.Style);
                    else
                        ExceptionGuard.TryInvoke(new ExceptionGuard.VoidOperation(context.RemoveInstalledStyle),
                            new[] { typeof(ObjectDisposedException) }, null);
                }
            }
        }

        foreach (var file in removed) fontsByFile.Remove(file);
        return removed.Count > 0;
    }

    /// <summary>
    /// The per-user cache file wins over the common one; when neither exists or loading yields
    /// null, the table starts empty.
    /// </summary>
    void LoadCache()
    {
        installedStyles = new Dictionary<string, List<FontStyle>>();
        fontInfosByName = new Dictionary<string, OpenTypeFontInfo>();
        SetFontsByFamily(new Dictionary<string, List<OpenTypeFontInfo>>());

        if (File.Exists(localCachePath))
            fontsByFile = LoadCacheFile(localCachePath);
        else if (File.Exists(commonCachePath)) fontsByFile = LoadCacheFile(commonCachePath);
        if (fontsByFile == null) fontsByFile = new Dictionary<string, OpenTypeFontInfo[]>();
    }

    /// <summary>
    /// The path travels in a holder object because the guarded call takes a parameterless delegate.
    /// </summary>
    static void DeleteFileSafe(string filePath)
    {
        var holder = new FilePathHolder();
        holder.FilePath = filePath;
        ExceptionGuard.TryInvoke(new ExceptionGuard.VoidOperation(holder.DeleteFile), ExceptionGuard.IgnoredIoExceptions, null);
    }

    /// <summary>
    /// Installed styles are reloaded before the loop because IsInstalled decides which faces get a
    /// name entry. Every face is still added to its family list, whether or not it received a name
    /// entry.
    /// </summary>
    void RebuildFontInfos()
    {
        installedStyles.Clear();
        LoadInstalledFonts();
        fontInfosByName.Clear();
        GetFontsByFamily().Clear();

        string familyName;
        List<OpenTypeFontInfo> unresolved = new List<OpenTypeFontInfo>();

        foreach (KeyValuePair<string, OpenTypeFontInfo[]> entry in fontsByFile)
        foreach (OpenTypeFontInfo info in entry.Value)
        {
            familyName = info.FamilyName ?? info.FullName;

            string key = info.PostScriptName ?? familyName;
            if (!fontInfosByName.ContainsKey(key))
            {
                // A face that is neither installed nor loadable from its file gets no name entry
                // here and is passed to MapStyleVariants instead.
                if (IsInstalled(familyName, info.Style) || CanLoadFont(entry.Key, familyName, info.Style))
                    fontInfosByName.Add(key, info);
                else
                    unresolved.Add(info);
            }

            List<OpenTypeFontInfo> familyInfos;
            if (!GetFontsByFamily().TryGetValue(familyName, out familyInfos)) GetFontsByFamily()[familyName] = familyInfos = new List<OpenTypeFontInfo>();

            familyInfos.Add(info);
        }

        MapStyleVariants(unresolved);
    }

    /// <summary>
    /// Each unresolved face is mapped to a resolved face of the same family but a different style,
    /// and only Regular or Bold faces qualify, with Regular preferred. Example: family X has
    /// Regular and Bold resolved and Italic unresolved; Italic's key then points to the Regular
    /// info.
    /// </summary>
    void MapStyleVariants(List<OpenTypeFontInfo> unresolved)
    {
        var candidates = new Dictionary<OpenTypeFontInfo, List<OpenTypeFontInfo>>();
        var known = fontInfosByName.Values;
        foreach (OpenTypeFontInfo knownInfo in known)
            foreach (OpenTypeFontInfo info in unresolved)
            {
                if (!(knownInfo.FamilyName != info.FamilyName) && info.Style != knownInfo.Style)
                    if (knownInfo.Style == FontStyle.Bold || knownInfo.Style == FontStyle.Regular)
                    {
                        if (!candidates.ContainsKey(info)) candidates.Add(info, new List<OpenTypeFontInfo>());

                        candidates[info].Add(knownInfo);
                    }
            }

        {
            foreach (KeyValuePair<OpenTypeFontInfo, List<OpenTypeFontInfo>> entry in candidates)
            {
                OpenTypeFontInfo chosen = null;
                OpenTypeFontInfo info = entry.Key;
                List<OpenTypeFontInfo> variants = entry.Value;
                foreach (OpenTypeFontInfo variant in variants)
                    if (variant.Style == FontStyle.Regular)
                    {
                        chosen = variant;
                        break;
                    }

                // With no Regular candidate, the first Bold candidate found is used.
                if (chosen == null && variants.Count > 0) chosen = variants[0];

                // Unresolved faces are only added when their key was absent; the key is built the
                // same way as earlier, and the first face mapped to a key wins.
                string key = info.PostScriptName ?? info.FamilyName ?? info.FullFontName;
                if (chosen != null && !fontInfosByName.ContainsKey(key)) fontInfosByName.Add(key, chosen);
            }
        }
    }


    /// <summary>
    /// Only the file sizes are compared, so a target of the same length is reused without copying.
    /// </summary>
    static bool IsCopyRequired(string targetPath, string sourcePath)
    {
        if (!File.Exists(targetPath)) return true;

        FileInfo target = new FileInfo(targetPath);
        FileInfo source = new FileInfo(sourcePath);
        return !(target.Length == source.Length);
    }

    /// <summary>
    /// Tries suffixes 0 to 254 before the extension, for example "Fam - Bold.ttf" becomes "Fam -
    /// Bold0.ttf". If every one of them exists, the original path is returned and later
    /// overwritten.
    /// </summary>
    static string GetUniqueFileName(string filePath)
    {
        if (!File.Exists(filePath)) return filePath;

        string directory = Path.GetDirectoryName(filePath);
        string name = Path.GetFileNameWithoutExtension(filePath);
        string extension = Path.GetExtension(filePath);
        for (int i = 0; i < 255; i++)
        {
            string candidate = directory + Path.DirectorySeparatorChar + name + i + extension;
            if (!File.Exists(candidate)) return candidate;
        }

        return filePath;
    }

    FontFamily FindPrivateFamily(string familyName, FontStyle style) => privateFonts.FindFamily(familyName, style, GetFontMap());

    /// <summary>
    /// On Mono the private store is disposed, its copied files deleted and a new store created on
    /// every call, so a single requested file is reloaded each time. The result must match the name
    /// exactly and offer the requested style.
    /// </summary>
    FontFamily LoadPrivateFamily(string familyName, FontStyle style)
    {
        FontFamily family;
        if (RuntimeInfo.IsMono())
        {
            privateFonts.DisposeAndDeleteFiles();
            privateFonts = new PrivateFontStore();
            family = null;
        }
        else
        {
            family = FindPrivateFamily(familyName, style);
        }

        if (family == null)
        {
            CopyFontFiles(familyName, style);
            family = FindPrivateFamily(familyName, style);
        }

        if (family != null && family.Name == familyName && family.IsStyleAvailable((System.Drawing.FontStyle)style)) return family;

        return null;
    }

    /// <summary>
    /// Copies every face file of the family into the temp folder. On Mono only the file whose style
    /// matches is registered, and when none matches the last path seen is used; elsewhere all
    /// copies are registered.
    /// </summary>
    void CopyFontFiles(string familyName, FontStyle style)
    {
        bool singleFile = RuntimeInfo.IsMono();
        Dictionary<string, FontStyle> copiedStyles;
        string targetPath, sourcePath, selectedPath;
        Dictionary<string, OpenTypeFontInfo[]> files = fontsByFile;
        copiedStyles = new Dictionary<string, FontStyle>();
        foreach (KeyValuePair<string, OpenTypeFontInfo[]> entry in files)
        {
            OpenTypeFontInfo[] infos = entry.Value;
            sourcePath = entry.Key;
            string extension = Path.GetExtension(sourcePath);
            foreach (OpenTypeFontInfo info in infos)
                if (info.FamilyName == familyName)
                {
                    // Naming the copy by family and style lets the size check in IsCopyRequired
                    // find and reuse earlier copies.
                    string fileName = info.FamilyName + " - " + info.Style + extension;
                    targetPath = Path.Combine(tempFontFolder, fileName);

                    if (IsCopyRequired(targetPath, sourcePath))
                    {
                        targetPath = GetUniqueFileName(targetPath);
                        File.Copy(sourcePath, targetPath, true);
                    }

                    if (singleFile)
                        copiedStyles.Add(targetPath, info.Style);
                    else
                        privateFonts.AddFontFile(targetPath);
                }
        }

        if (singleFile)
        {
            bool found = false;
            selectedPath = string.Empty;
            foreach (KeyValuePair<string, FontStyle> copied in copiedStyles)
            {
                selectedPath = copied.Key;
                if (style == copied.Value)
                {
                    privateFonts.AddFontFile(copied.Key);
                    found = true;
                    break;
                }
            }

            if (!found && File.Exists(selectedPath)) privateFonts.AddFontFile(selectedPath);
        }
    }

    /// <summary>
    /// A failed delete is ignored; Create does nothing when the folder still exists, so old files
    /// can remain.
    /// </summary>
    static void RecreateTempFolder()
    {
        var folder = new DirectoryInfo(tempFontFolder);
        if (folder.Exists)
            try
            {
                folder.Delete(true);
            }
            catch { }

        folder.Create();
    }

    /// <summary>
    /// Checks six GDI style flags for each family; the collection is disposed when the method ends.
    /// </summary>
    void LoadInstalledFonts()
    {
        using InstalledFontCollection collection = new InstalledFontCollection();
        foreach (FontFamily family in collection.Families)
        {
            if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular)) AddInstalledStyle(family.Name, FontStyle.Regular);

            if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold)) AddInstalledStyle(family.Name, FontStyle.Bold);

            if (family.IsStyleAvailable(System.Drawing.FontStyle.Italic)) AddInstalledStyle(family.Name, FontStyle.Italic);

            if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))
                AddInstalledStyle(family.Name, FontStyle.Bold | FontStyle.Italic);

            if (family.IsStyleAvailable(System.Drawing.FontStyle.Strikeout)) AddInstalledStyle(family.Name, FontStyle.Strikeout);

            if (family.IsStyleAvailable(System.Drawing.FontStyle.Underline)) AddInstalledStyle(family.Name, FontStyle.Underline);
        }
    }

    void AddInstalledStyle(string familyName, FontStyle style)
    {
        if (!installedStyles.ContainsKey(familyName)) installedStyles.Add(familyName, new List<FontStyle>());

        if (!installedStyles[familyName].Contains(style)) installedStyles[familyName].Add(style);
    }

    bool IsInstalled(string familyName, FontStyle style) => installedStyles.ContainsKey(familyName) && installedStyles[familyName].Contains(style);

    /// <summary>
    /// Folders that do not exist are skipped. IO exceptions of the ignored kinds during the scan
    /// are swallowed, so files found before the failure stay in the list.
    /// </summary>
    static void CollectFontFiles(string folder, List<string> files)
    {
        var state = new DirectoryScanState();
        state.Path = folder;
        state.Files = files;

        if (Directory.Exists(state.Path))
        {
            ExceptionGuard.TryInvoke(new ExceptionGuard.VoidOperation(state.CollectFiles), ExceptionGuard.IgnoredIoExceptions, null);
        }
    }

    /// <summary>
    /// Temp font copies are deleted when the instance is disposed.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        privateFonts.DisposeAndDeleteFiles();
        base.ReleaseManagedResources();
    }

    static void DeleteCacheFiles()
    {
        if (File.Exists(commonCachePath)) File.Delete(commonCachePath);

        if (File.Exists(localCachePath)) File.Delete(localCachePath);
    }

    static void OnDeserialized()
    {
    }

    /// <summary>
    /// OpenOrCreate creates an empty file when none exists, so opening also creates the file.
    /// </summary>
    static FileStream OpenCommonCacheStream() => new FileStream(commonCachePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);

    static FileStream OpenLocalCacheStream() => new FileStream(localCachePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);

    sealed partial class FontLookupContext
    {
        public FontInfoHolder Holder;
        public string FamilyName;
        public FontCache Owner;
    }

    /// <summary>
    /// Keeps the copied font file paths and loads them into a GDI private collection only when a
    /// lookup needs them.
    /// </summary>
    sealed class PrivateFontStore
    {
        PrivateFontCollection fontCollection = new PrivateFontCollection();
        List<string> files = new List<string>(10);
        /// <summary>
        /// Index of the last file already added to the collection; -1 means none has been loaded.
        /// </summary>
        int loadedIndex = -1;

        /// <summary>
        /// Records the path only; loading waits until LoadPendingFiles, and a path already recorded
        /// is ignored.
        /// </summary>
        public void AddFontFile(string filePath)
        {
            if (files.Contains(filePath)) return;

            files.Add(filePath);
        }

        /// <summary>
        /// After this the collection is disposed, so the owner replaces the store before any
        /// further use.
        /// </summary>
        public void DisposeAndDeleteFiles()
        {
            fontCollection.Dispose();
            foreach (string file in files)
                if (File.Exists(file))
                    try
                    {
                        File.Delete(file);
                    }
                    catch { }
        }

        /// <summary>
        /// Loads only the files recorded since the last call. Example: with three files and
        /// loadedIndex 0, files 1 and 2 are added and loadedIndex becomes 2.
        /// </summary>
        public FontFamily[] LoadPendingFiles()
        {
            int next = loadedIndex + 1;
            while (next < files.Count)
            {
                fontCollection.AddFontFile(files[next]);
                next++;
                loadedIndex++;
            }

            return fontCollection.Families;
        }

        /// <summary>
        /// Returns the first loaded family whose name matches exactly and that has the style,
        /// unless that name is a key of the exclusion map.
        /// </summary>
        public FontFamily FindFamily(string familyName, FontStyle style, Dictionary<string, OpenTypeFontInfo> excluded)
        {
            FontFamily result = null;
            foreach (FontFamily family in LoadPendingFiles())
                if (family != null && family.Name == familyName && family.IsStyleAvailable(GdiConversions.FromDrawingFontStyle(style)) && !excluded.ContainsKey(familyName))
                {
                    result = family;
                    break;
                }

            return result;
        }
    }

    sealed partial class DirectoryScanState
    {
        public string Path;
        public List<string> Files;
    }

    sealed partial class FilePathHolder
    {
        public string FilePath;
    }

    sealed class FontLookupState
    {
        public FontCache Cache;
        public string FamilyName;
        public string FileName;
        public FontStyle Style;
    }

    sealed class FontMapState
    {
        public Dictionary<string, OpenTypeFontInfo[]> FontMap;
        public string Key;
    }

    sealed class FontDataState
    {
        public byte[] Data;
        public SystemFontLoader Stream;
        public string FilePath;
    }

    sealed class FontInfoHolder
    {
        public OpenTypeFontInfo FontInfo;
    }
}
