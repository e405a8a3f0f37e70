using SelneNo.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FontFamily = System.Drawing.FontFamily;
using FontStyle = SelneNo.FontStyle;

/// <summary>
/// Imaging font cache
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class FontCacheManager : SelneNo.DisposableObject
{
    /// <summary>
    /// Font family cache lock
    /// </summary>
    private static readonly object lockObj = new object();

    /// <summary>
    /// FontCache directory name
    /// </summary>
    internal static readonly string FontCacheFolderName = StringDecoder.DecodeString(312925818);

    /// <summary>
    /// system font cache path
    /// </summary>
    internal static readonly string CommonFontCacheDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), FontCacheFolderName);

    /// <summary>
    /// user font cache folder
    /// </summary>
    internal static readonly string UserFontCacheDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), FontCacheFolderName);

    /// <summary>
    /// Internal caches
    /// </summary>
    internal static readonly string[] FontCacheDirs = { UserFontCacheDir, CommonFontCacheDir };

    /// <summary>
    /// Font family cache
    /// </summary>
    [JsonProperty]
    private static FontCacheManager fontCacheInstance = null;

    [JsonProperty]
    private bool privateFontsPriority;

    [JsonProperty]
    private bool fontCacheUpdated;

    /// <summary>
    /// Keys are font file paths; each holds the faces cached for that file.
    /// </summary>
    [JsonProperty]
    private Dictionary<string, FontInfo[]> fontCache;

    /// <summary>
    /// Keys are PostScript names. Values are the face to use, possibly a sibling face of the same
    /// family.
    /// </summary>
    [JsonProperty]
    private Dictionary<string, FontInfo> adobeFontMap;

    [JsonProperty]
    private ManualFontRegistry manualFonts;

    /// <summary>
    /// Installed family name mapped to the styles GDI reports for it.
    /// </summary>
    [JsonProperty]
    private Dictionary<string, List<FontStyle>> availableGdiFonts;

    /// <summary>
    /// Families listed here are refused by LoadManualFontFamily.
    /// </summary>
    private Dictionary<string, FontInfo> removedFonts = new Dictionary<string, FontInfo>();

    /// <summary>
    /// Font family cache
    /// </summary>
    /// <returns>The cache instance.</returns>
    public static FontCacheManager GetInstance()
    {
        // Lazy singleton. Creating it reads the cache files from disk inside the lock.
        lock (lockObj)
        {
            if (fontCacheInstance == null)
            {
                fontCacheInstance = new FontCacheManager();
            }

            return fontCacheInstance;
        }
    }

    [JsonProperty]
    internal Dictionary<string, FontInfo> RemovedFonts
    {
        get { return removedFonts; }
        set { removedFonts = value; }
    }

    /// <summary>
    /// Newtonsoft calls this constructor and then overwrites the opted-in members, so InitCaches
    /// only provides defaults.
    /// </summary>
    [JsonConstructor]
    public FontCacheManager()
    {
        InitCaches();
    }

    /// <summary>
    /// Converts the font of the SelneNo.Font class of the specified System.Drawing.Font class.
    /// </summary>
    /// <param name="font">The SelneNo.Font instance to convert to a font.</param>
    /// <param name="createFontDelegate">font creating delegate</param>
    /// <returns></returns>
    public static System.Drawing.Font GetGdiFont(SelneNo.Font font, CurveFactory createFontDelegate)
    {
        lock (lockObj)
        {
            return GetInstance().ConvertFont(font, createFontDelegate);
        }
    }

    /// <summary>
    /// Get font by name
    /// </summary>
    /// <param name="fontName">The font name</param>
    /// <returns>The font if it was found; otherwise <b>null</b></returns>
    public static FontInfo FindAdobeFont(string fontName)
    {
        lock (lockObj)
        {
            return GetInstance().GetFontFamilyInternal(fontName);
        }
    }

    /// <summary>
    /// Clear Font Caches
    /// </summary>
    public static void ResetInstance()
    {
        lock (lockObj)
        {
            // After a reset, the next GetInstance builds a new instance and rereads the caches
            // from disk.
            if (fontCacheInstance != null)
            {
                fontCacheInstance.Dispose();
                fontCacheInstance = null;
            }
        }
    }

    /// <summary>
    /// Load installed fonts
    /// </summary>
    public void Reload()
    {
        // Clearing the flag makes the following load run instead of returning early.
        fontCacheUpdated = false;
        LoadFontCache(false);
    }

    /// <summary>
    /// Loads the fonts of a single path
    /// </summary>
    /// <param name="filePath">the file path</param>
    /// <returns><b>true</b> if fonts were loaded</returns>
    private bool LoadFonts(string filePath)
    {
        // Convenience overload: wraps one path in an array for the multi-path loader.
        return LoadFonts(new[] { filePath });
    }

    /// <summary>
    /// Load installed fonts
    /// </summary>
    /// <param name="reloadFonts">
    /// </param>
    internal void LoadFontCache(bool reloadFonts)
    {
        if (fontCacheUpdated)
        {
            return;
        }

        string parentDirectory = string.Empty;

        // Without a system folder, parentDirectory stays empty, and only the custom folders are
        // loaded below.
        if (!reloadFonts)
        {
            var fontFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.System);

            if (!string.IsNullOrEmpty(fontFolderPath))
            {
                parentDirectory = Path.Combine(Directory.GetParent(fontFolderPath).FullName, StringDecoder.DecodeString(312925928));
            }
        }

        lock (lockObj)
        {
            // Private fonts take priority exactly when only the custom folders were loaded.
            privateFontsPriority = reloadFonts;

            var customFonts = FontRegistry2.GetDefaultInstance().GetFontFiles();

            var customFontCount = customFonts.Length;

            var verifiedFontFolders = new List<string>(customFontCount);

            if (reloadFonts)
            {
                // only check the existence of directories
                for (int i = 0; i < customFontCount; i++)
                {
                    if (!string.IsNullOrEmpty(customFonts[i]))
                    {
                        if (Directory.Exists(customFonts[i]))
                        {
                            verifiedFontFolders.Add(customFonts[i]);
                        }
                    }
                }

                // Initialize font files.
                LoadFonts(verifiedFontFolders as IEnumerable<string>);
            }
            else
            {
                if (Directory.Exists(parentDirectory))
                {
                    verifiedFontFolders.Add(parentDirectory);
                }

                // Add the remaining path
                for (int i = 0; i < customFontCount; i++)
                {
                    if (!string.IsNullOrEmpty(customFonts[i]))
                    {
                        // new path must be confirmed
                        if (Directory.Exists(customFonts[i]))
                        {
                            verifiedFontFolders.Add(customFonts[i]);
                        }
                    }
                }

                // Removals are forgotten only when no Base64 fonts are registered; otherwise
                // they persist across loads.
                if (FontRegistry2.GetDefaultInstance().Base64Fonts.Count == 0)
                {
                    RemovedFonts.Clear();
                }
                // Initialize font files.
                LoadFonts(verifiedFontFolders as IEnumerable<string>);
            }
            // The GDI and PostScript maps are rebuilt only in the system-folder mode. The
            // custom-folder mode leaves them as they were.
            if (!reloadFonts)
            {
                RefreshCurrentCache();
            }
            fontCacheUpdated = true;
        }
    }

    /// <summary>
    /// The cache file is deleted before the caches are re-initialized, so LoadCaches cannot read
    /// the old data back. Reload then clears fontCacheUpdated so the load actually runs.
    /// </summary>
    internal void RebuildCache()
    {
        lock (lockObj)
        {
            ReleaseFiles();
            InitCaches();
            Reload();
        }
    }

    /// <summary>
    /// Release all Resources
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        // Dispose all managed resources.
        manualFonts.ReleaseFiles();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Releases the cache files
    /// </summary>
    private static void ReleaseFiles()
    {
        // Same order as LoadCaches. Only the first cache file that is deleted is removed.
        foreach (var fileItem in FontCacheDirs)
        {
            if (TryDeleteCacheFile(fileItem))
            {
                break;
            }
        }
    }

    /// <summary>
    /// Initializes the caches
    /// </summary>
    private void InitCaches()
    {
        manualFonts?.ReleaseFiles();
        manualFonts = new ManualFontRegistry();
        LoadCaches();
    }

    /// <summary>
    /// removes font families that never will be loaded
    /// </summary>
    /// <param name="fontCachePathes">List of font Directory pathes</param>
    /// <returns>true if some font families was refreshed</returns>
    private bool RefreshFontFamily(List<string> fontCachePathes)
    {
        string lastFontPath = default(string);
        KeyValuePair<string, FontInfo[]> currentItem = default(KeyValuePair<string, FontInfo[]>);
        List<string> cacheKeuesToDelete = null;
        // Cache keys missing from fontCachePathes are dropped; the faces they held are cleared
        // from the GDI map or marked removed.
        foreach (var fontCache in fontCache)
        {
            currentItem = fontCache;
            if (string.IsNullOrEmpty(currentItem.Key))
            {
                continue;
            }
            if (currentItem.Value != null)
            {
                lastFontPath = currentItem.Key;

                if (fontCachePathes.Contains(lastFontPath))
                {
                    continue;
                }

                if (cacheKeuesToDelete == null)
                {
                    cacheKeuesToDelete = new List<string>();
                }
                cacheKeuesToDelete.Add(lastFontPath);

                foreach (var cachedItem in currentItem.Value)
                {
                    var familyName = cachedItem?.FamilyName;
                    if (string.IsNullOrEmpty(familyName))
                    {
                        continue;
                    }
                    // IsFontAvailable returns true only when the family key exists, so this
                    // indexer cannot miss.
                    if (IsFontAvailable(familyName, cachedItem.Style))
                    {
                        // already available - don't need to deleted
                        availableGdiFonts[familyName].Remove(cachedItem.Style);
                        continue;
                    }
                    try
                    {
                        FontFamily fontFamily = LoadManualFontFamily(familyName, cachedItem.Style);
                        if (fontFamily is object)
                        {
                            // Once listed here, LoadManualFontFamily refuses this family for every
                            // style until RemovedFonts is cleared.
                            RemovedFonts.Add(familyName, cachedItem);
                            fontFamily.Dispose();
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }
        }

        var toRemove = cacheKeuesToDelete?.Count > 0;
        // Keys are removed after the enumeration, because removing from fontCache while it is
        // being enumerated throws InvalidOperationException.
        if (toRemove)
        {
            foreach (var key in cacheKeuesToDelete)
            {
                fontCache.Remove(key);
            }
        }
        return toRemove;
    }

    /// <summary>
    /// Loads the font caches from the cache folders
    /// </summary>
    private void LoadCaches()
    {
        // Initialize available GDI font dictionary.
        availableGdiFonts = new Dictionary<string, List<FontStyle>>();
        // Intialize adobe font dictionary.
        adobeFontMap = new Dictionary<string, FontInfo>();

        Dictionary<string, FontInfo[]> result = null;
        // The user cache is tried before the common one, and the first file that deserializes
        // wins. With none, the cache starts empty.
        foreach (var filePath in FontCacheDirs)
        {
            if (DeserializeBinary(filePath, out result))
            {
                break;
            }
        }

        fontCache = result ?? new Dictionary<string, FontInfo[]>();
    }

    /// <summary>
    /// Refreshes the current cache
    /// </summary>
    private void RefreshCurrentCache()
    {
        availableGdiFonts.Clear();
        FindAvailableFonts();
        // This is the same dictionary, cleared in place, so code holding adobeFontMap sees the
        // rebuilt contents.
        var newAdobeFontMap = adobeFontMap;
        newAdobeFontMap.Clear();
        var notFoundFontMetrics = new List<FontInfo>();
        foreach (var currentCachePair in fontCache)
        {
            foreach (var fontCacheItemOfLine in currentCachePair.Value)
            {
                // The first cache entry for a PostScript name decides it, so later files that
                // carry the same name are neither mapped nor sent to PaintFontMetrics.
                if (fontCacheItemOfLine?.PostScriptName is string postScriptName && !newAdobeFontMap.ContainsKey(postScriptName))
                {
                    // Only faces that GDI reports installed, or that the manual registry can load
                    // from their file, go into the map. The rest may still be mapped to a sibling
                    // face.
                    if (IsFontAvailable(fontCacheItemOfLine.FamilyName, fontCacheItemOfLine.Style) ||
                        IsLoaded(currentCachePair.Key, fontCacheItemOfLine.FamilyName, fontCacheItemOfLine.Style))
                    {
                        // setting only when enumerated or load manual fonts works
                        newAdobeFontMap.Add(postScriptName, fontCacheItemOfLine);
                    }
                    else
                    {
                        notFoundFontMetrics.Add(fontCacheItemOfLine);
                    }
                }
            }
        }
        PaintFontMetrics(notFoundFontMetrics);
    }

    /// <summary>
    /// Maps fonts that were not found to a regular or bold face of the same family
    /// </summary>
    /// <param name="notFoundFontMetrics">not found fonts</param>
    private void PaintFontMetrics(List<FontInfo> notFoundFontMetrics)
    {
        Dictionary<FontInfo, List<FontInfo>> regularNormalFontMetrics = null;
        FontInfo regularFontMerics = default(FontInfo);
        // Candidates are collected in a separate dictionary and added to adobeFontMap only after
        // this loop, because adding to a dictionary while enumerating its Values throws
        // InvalidOperationException.
        foreach (FontInfo palettizedFontMetric in adobeFontMap.Values)
        {
            regularFontMerics = palettizedFontMetric;
            foreach (var notFoundCachedMetric in notFoundFontMetrics)
            {
                // A missing face can only borrow from a found face of the same family with a
                // different style, and only a Regular or Bold face qualifies. For example, a
                // missing Italic face of a family whose Regular and Bold faces were found gets two
                // candidates here.
                if (regularFontMerics.FamilyName == notFoundCachedMetric.FamilyName && notFoundCachedMetric.Style != regularFontMerics.Style)
                {
                    if (regularFontMerics.Style == FontStyle.Bold || regularFontMerics.Style == FontStyle.Regular)
                    {
                        // points to regular styled
                        if (regularNormalFontMetrics == null)
                        {
                            regularNormalFontMetrics = new Dictionary<FontInfo, List<FontInfo>>();
                        }
                        if (!regularNormalFontMetrics.TryGetValue(notFoundCachedMetric, out var notFoundMetrics))
                        {
                            notFoundMetrics = new List<FontInfo>();
                            regularNormalFontMetrics.Add(notFoundCachedMetric, notFoundMetrics);
                        }
                        notFoundMetrics.Add(regularFontMerics);
                    }
                }
            }
        }
        if (regularNormalFontMetrics == null)
        {
            return;
        }
        FontInfo selected = null;
        foreach (var rnfmp in regularNormalFontMetrics)
        {
            selected = null;
            FontInfo notFoundMetric = rnfmp.Key;
            List<FontInfo> fontMetrics = rnfmp.Value;
            foreach (FontInfo toFind in fontMetrics)
            {
                // Prefer normal style
                if (toFind.Style == FontStyle.Regular)
                {
                    selected = toFind;
                    break;
                }
            }
            if (selected == null && fontMetrics.Count > 0)
            {
                selected = fontMetrics[0];
            }
            if (selected != null && !adobeFontMap.ContainsKey(notFoundMetric.PostScriptName))
            {
                adobeFontMap.Add(notFoundMetric.PostScriptName, selected);
            }
        }
    }

    /// <summary>
    /// Loads the manual font family
    /// </summary>
    /// <param name="familyName">The family name</param>
    /// <param name="style">The style</param>
    /// <returns>The <see cref="FontFamily"/> object</returns>
    private FontFamily LoadManualFontFamily(string familyName, FontStyle style)
    {
        var fontFamily = manualFonts.FindFamily(familyName, style);
        // A family in removedFonts is refused even when the registry resolves it, so
        // RefreshFontFamily's removals take effect here.
        if (fontFamily is object && fontFamily.IsStyleAvailable(GeometryConverter2.ToDrawing(style)) && !removedFonts.ContainsKey(familyName))
        {
            return fontFamily;
        }
        return null;
    }

    /// <summary>
    /// Load from cache or enumerating
    /// </summary>
    /// <param name="familyName">The family name</param>
    /// <param name="style">The style</param>
    /// <returns>Font object created by handing font file</returns>
    private FontFamily GetFontFamilyByFile(string familyName, FontStyle style)
    {
        FontFamily fontFamily;
        // In this mode the manual registry is discarded on every lookup, so files are registered
        // again each time through LoadFontFilesForFamily.
        if (RuntimePlatform.IsNeverEnabled())
        {
            manualFonts.ReleaseFiles();
            manualFonts = new ManualFontRegistry();
            fontFamily = null;
        }
        else
        {
            fontFamily = LoadManualFontFamily(familyName, style);
        }
        if (fontFamily == null)
        {
            // fallback - register the cached files of the family and try again
            LoadFontFilesForFamily(familyName, style);
            fontFamily = LoadManualFontFamily(familyName, style);
        }

        // Make sure to check the font name exactly.
        if (fontFamily?.Name == familyName && fontFamily.IsStyleAvailable((System.Drawing.FontStyle)style))
        {
            return fontFamily;
        }
        return null;
    }

    /// <summary>
    /// Registers the cached font files that contain the family
    /// </summary>
    /// <param name="familyName">The family name</param>
    /// <param name="style">The style</param>
    private void LoadFontFilesForFamily(string familyName, FontStyle style)
    {
        // In sorted mode, paths and faces are walked in key order, so the file that gets
        // registered is the same on every run regardless of dictionary order.
        bool sorted = RuntimePlatform.IsNeverEnabled();
        Dictionary<string, FontInfo[]> cacheEntries;
        if (sorted)
        {
            cacheEntries = fontCache.OrderBy(entry => entry.Key).ToDictionary(entry => entry.Key, entry => entry.Value);
        }
        else
        {
            cacheEntries = fontCache;
        }

        // Maps each matching file path to the style it will be registered under.
        var candidateFiles = new Dictionary<string, FontStyle>();
        foreach (var cacheEntry in cacheEntries)
        {
            FontInfo[] faces;
            if (sorted)
            {
                faces = cacheEntry.Value.OrderBy(face => face.FamilyName).ThenBy(face => face.Style).ToArray();
            }
            else
            {
                faces = cacheEntry.Value;
            }

            string filePath = cacheEntry.Key;
            foreach (FontInfo face in faces)
            {
                if (face.FamilyName != familyName)
                {
                    continue;
                }

                // Each candidate is recorded with the face's own style, the requested one if the
                // file has it, so the first match in sorted path order is registered below.
                if (sorted)
                {
                    if (face.Style == style || !candidateFiles.ContainsKey(filePath))
                    {
                        candidateFiles[filePath] = face.Style;
                    }
                }
                else
                {
                    // In unsorted mode, every file holding a face of the family is registered
                    // under the requested style, not the face's own style.
                    manualFonts.AddFile(filePath, style);
                }
            }
        }

        if (sorted)
        {
            bool added = false;
            string lastFilePath = string.Empty;
            foreach (var candidate in candidateFiles)
            {
                lastFilePath = candidate.Key;
                if (style == candidate.Value)
                {
                    manualFonts.AddFile(candidate.Key, style);
                    added = true;
                    break;
                }
            }

            // This fallback registers the last path seen, and only when that file still exists on
            // disk.
            if (!added && File.Exists(lastFilePath))
            {
                manualFonts.AddFile(lastFilePath, style);
            }
        }
    }

    /// <summary>
    /// Collects the files of each style
    /// </summary>
    private void FindAvailableFonts()
    {
        // Rebuilds availableGdiFonts from the installed font collection; styles GDI does not
        // report for a family are left out.
        using (var installedFonts = new System.Drawing.Text.InstalledFontCollection())
        {
            var fontFamilies = installedFonts.Families;

            for (var i = 0; i < fontFamilies.Length; i++)
            {
                var fontFamily = fontFamilies[i];

                if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Regular))
                {
                    AddFamilyFontStyle(fontFamily.Name, FontStyle.Regular);
                }

                if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Bold))
                {
                    AddFamilyFontStyle(fontFamily.Name, FontStyle.Bold);
                }

                if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Italic))
                {
                    AddFamilyFontStyle(fontFamily.Name, FontStyle.Italic);
                }

                // Bold and Italic together are checked as one combined style. IsFontAvailable
                // compares exact style values, so a combination not recorded here is never
                // reported available.
                if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))
                {
                    AddFamilyFontStyle(fontFamily.Name, FontStyle.Bold | FontStyle.Italic);
                }

                if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Strikeout))
                {
                    AddFamilyFontStyle(fontFamily.Name, FontStyle.Strikeout);
                }

                if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Underline))
                {
                    AddFamilyFontStyle(fontFamily.Name, FontStyle.Underline);
                }
            }
        }
    }

    /// <summary>
    /// Adds the FontFamily and FontStyle
    /// </summary>
    /// <param name="fontFamilyName">Name of the font family.</param>
    /// <param name="fontStyle">The font style.</param>
    private void AddFamilyFontStyle(string fontFamilyName, FontStyle fontStyle)
    {
        // Families without a name are skipped, so a null key never reaches the dictionary.
        if (fontFamilyName == null)
        {
            return;
        }

        var availibleFontStyles = availableGdiFonts;

        if (!availibleFontStyles.TryGetValue(fontFamilyName, out var styles))
        {
            styles = new List<FontStyle>();
            availibleFontStyles.Add(fontFamilyName, styles);
        }

        // Each style is stored once per family, so later checks never see duplicates.
        if (!styles.Contains(fontStyle))
        {
            styles.Add(fontStyle);
        }
    }

    /// <summary>
    /// Determines whether the font is available.
    /// </summary>
    /// <param name="fontFamilyName">Name of the font family.</param>
    /// <param name="fontStyle">The font style.</param>
    /// <returns>
    ///   <c>true</c> if [is font available] [the specified font family name]; otherwise, <c>false</c>.
    /// </returns>
    private bool IsFontAvailable(string fontFamilyName, FontStyle fontStyle)
    {
        string currentQueryFontName = fontFamilyName;

        if (currentQueryFontName == null)
        {
            return false;
        }

        var availableFonts = this.availableGdiFonts;

        if (availableFonts.TryGetValue(currentQueryFontName, out var styles))
        {
            return styles.Contains(fontStyle);
        }

        return false;
    }

    /// <summary>
    /// Gets FontFamily object by postScriptName
    /// </summary>
    /// <param name="postScriptName">The family name</param>
    /// <returns>The FontInfo object</returns>
    private FontInfo GetFontFamilyInternal(string postScriptName)
    {
        if (postScriptName == null)
        {
            return null;
        }
        // Loading takes lockObj itself, so it runs before this lock is taken.
        LoadFontCache(false);
        lock (lockObj)
        {
            if (adobeFontMap.TryGetValue(postScriptName, out var fontMetric))
            {
                return fontMetric;
            }

            return null;
        }
    }

    /// <summary>
    /// Find matching
    /// </summary>
    /// <param name="font">The font</param>
    /// <param name="createFontDelegate">font creating delegate</param>
    /// <returns>Converted GDI font</returns>
    private System.Drawing.Font ConvertFont(SelneNo.Font font, CurveFactory createFontDelegate)
    {
        // Whichever call loads the cache first decides the mode until Reload or RebuildCache
        // clears fontCacheUpdated. Off Windows this load uses the custom folders only and gives
        // private fonts priority. A later LoadFontCache(false) from FindAdobeFont is then a no-op.
        LoadFontCache(RuntimePlatform.IsNotWindows());

        // Private mode tries the manual files first and installed fonts second. The other mode
        // checks installed fonts first.
        if (privateFontsPriority)
        {
            FontFamily privateFontFamily = GetFontFamilyByFile(font.Name, font.Style);
            if (privateFontFamily is object)
            {
                return new System.Drawing.Font(privateFontFamily, font.Size, (System.Drawing.FontStyle)font.Style, font.Unit, (byte)font.CharacterSet);
            }
            if (IsFontAvailable(font.Name, font.Style))
            {
                return font.ToGdiFont();
            }
        }
        else
        {
            if (IsFontAvailable(font.Name, font.Style))
            {
                return font.ToGdiFont();
            }
            FontFamily fontFamily = LoadManualFontFamily(font.Name, font.Style);
            if (fontFamily is object)
            {
                return new System.Drawing.Font(fontFamily, font.Size, (System.Drawing.FontStyle)font.Style, font.Unit, (byte)font.CharacterSet);
            }
        }

        // The renamed font runs through the whole lookup again via GetGdiFont. Re-entering lockObj
        // on the same thread is allowed, because C# locks are reentrant.
        if (font.Name.Contains(StringDecoder.DecodeString(312476802)))
        {
            font = new SelneNo.Font(font.Name.Replace(StringDecoder.DecodeString(312476802), StringDecoder.DecodeString(312925717)), font.Size, font.Style, font.Unit);
            return GetGdiFont(font, createFontDelegate);
        }

        // The shared registry is consulted only after the installed and manual lookups and the
        // rename have all failed.
        if (!FontRegistry.IsUninitialized())
        {
            var availableFont = FontRegistry.GetInstance().FindFont(font.Name, (System.Drawing.FontStyle)font.Style);
            if (availableFont != null)
            {
                return FontResolver.GetFont(new FontSpec(font.Size, GeometryConverter2.ToDrawing(font.Style), availableFont), createFontDelegate());
            }
        }

        // The last resort keeps the requested size, style, unit and character set but uses the
        // system default family.
        return new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont.FontFamily, font.Size, (System.Drawing.FontStyle)font.Style, font.Unit, (byte)font.CharacterSet);
    }

    /// <summary>
    /// Keeps the manually registered font files
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private sealed class ManualFontRegistry
    {
        [JsonProperty]
        private int lastLoadedFont;

        private readonly PrivateFontRegistry registry = new PrivateFontRegistry();

        [JsonProperty]
        private List<ManualFontFile> files = new List<ManualFontFile>(10);

        /// <summary>
        /// Registers the files that were added since the last call
        /// </summary>
        /// <returns>the private font registry</returns>
        private PrivateFontRegistry LoadPendingFiles()
        {
            List<ManualFontFile> pendingFiles = files;
            // lastLoadedFont counts the entries already passed to the registry. Only files
            // appended since the last call get registered, and each file is registered once.
            int index = lastLoadedFont;
            while (index < pendingFiles.Count)
            {
                ManualFontFile file = pendingFiles[index];
                registry.AddFontFile(file.FileName, (System.Drawing.FontStyle)file.Style);
                index++;
                lastLoadedFont++;
            }
            return registry;
        }

        /// <summary>
        /// Adds a font file
        /// </summary>
        /// <param name="filePath">the file path</param>
        /// <param name="style">the style of the font</param>
        public void AddFile(string filePath, FontStyle style)
        {
            var file = new ManualFontFile(filePath, style);
            // Duplicates are detected by path and style together, so the same file added under two
            // styles gives two entries.
            if (files.Contains(file))
            {
                return;
            }
            files.Add(file);
        }

        /// <summary>
        /// Releases the registered font files
        /// </summary>
        public void ReleaseFiles()
        {
            // The registry is disposed before each registered file is released, and the list is
            // emptied afterwards.
            registry.Dispose();
            foreach (ManualFontFile file in files)
            {
                PrivateFontLoader.ReleaseFontFile(file.FileName, 10000);
            }
            files.Clear();
        }

        /// <summary>
        /// Gets the font family with the style
        /// </summary>
        /// <param name="familyName">the family name</param>
        /// <param name="style">the style</param>
        /// <returns>the font family</returns>
        public FontFamily FindFamily(string familyName, FontStyle style)
        {
            return LoadPendingFiles().ResolveFamily(familyName, (System.Drawing.FontStyle)style);
        }

        [JsonObject(MemberSerialization.OptIn)]
        internal struct ManualFontFile : IEquatable<ManualFontFile>
        {
            [JsonProperty]
            public string FileName;
            [JsonProperty]
            public FontStyle Style;

            public ManualFontFile(string fileName, FontStyle style)
            {
                FileName = fileName;
                Style = style;
            }
            public bool Equals(ManualFontFile other)
            {
                if (FileName == other.FileName)
                {
                    return Style == other.Style;
                }
                return false;
            }
            public override bool Equals(object obj)
            {
                if (obj is ManualFontFile)
                {
                    return Equals((ManualFontFile)obj);
                }
                return false;
            }
            public override int GetHashCode()
            {
                // Both fields that Equals compares feed the hash, so equal entries always hash
                // equally.
                return FileName.GetHashCode() * Style.GetHashCode();
            }
        }
    }
}
