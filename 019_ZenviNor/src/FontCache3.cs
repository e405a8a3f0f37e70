/*
 * Resolves a requested font to something renderable, using an index of font files that ReadCache
 * loads from a user cache file, or else a shared one, and that later folder scans update. Static
 * entry points go through a lazily created singleton under syncRoot, and each lookup first calls
 * Initialize. Initialize gathers the existing configured folders, plus the system font folder
 * unless custom-only mode is set, passes them to ScanFolders and, outside custom-only mode,
 * rebuilds the tag index with substitutes. Resolution tries registered system styles and faces
 * loaded from copies in a temporary directory, then a name rewrite, then a handler registry, and
 * finally a wide preset font. Disposal deletes the tracked temporary copies.
 */
using ZenviNor;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Keeps an index of the available font files and resolves fonts for text rendering.
/// </summary>
internal sealed partial class FontCache3 : DisposableObject
{
    /// <summary>
    /// Both cache paths use the same relative name, one under common and one under per-user
    /// application data; LoadCache checks the per-user path first.
    /// </summary>
    private static readonly string sharedCachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), ResourceStrings2.GetString(-923757237));
    private static readonly string userCachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ResourceStrings2.GetString(-923757237));
    /// <summary>
    /// ResetTempDirectory wipes and recreates this directory on construction, and CopyFontFiles
    /// copies font files into it.
    /// </summary>
    private static readonly string tempFontDirectory = Path.Combine(Path.GetTempPath(), ResourceStrings2.GetString(-923757272));

    /// <summary>
    /// Guards the singleton, and Initialize and FindFontInternal take it too; C# locks are
    /// reentrant, so those nested acquisitions from the static entry points do not deadlock.
    /// </summary>
    private static readonly object syncRoot = new object();
    private static FontCache3 instance = null;

    /// <summary>
    /// Set by Initialize; it picks the order in which ResolveFontInternal tries copied files and
    /// registered styles.
    /// </summary>
    private bool customFoldersOnly;
    /// <summary>
    /// Once true, Initialize returns at once; Refresh clears it to force a rescan.
    /// </summary>
    private bool initialized;
    /// <summary>
    /// Font file paths with the fonts each file holds.
    /// </summary>
    private Dictionary<string, FormatSpec[]> fontFiles;
    /// <summary>
    /// Known fonts by their tag.
    /// </summary>
    private Dictionary<string, FormatSpec> fontsByTag;
    /// <summary>
    /// LoadFace replaces this tracker on Unix for each lookup.
    /// </summary>
    private TempFileTracker tempFiles;
    /// <summary>
    /// Styles registered for each font family.
    /// </summary>
    private Dictionary<string, List<FontStyles>> registeredStyles;
    /// <summary>
    /// Family name to spec; FindFace(family, style) skips any family present here, and
    /// RemoveMissingFiles adds to it.
    /// </summary>
    private Dictionary<string, FormatSpec> loadedFonts = new Dictionary<string, FormatSpec>();

    public FontCache3()
    {
        // Only the cache is read here; folders are first scanned when Initialize runs.
        Init();
    }

    /// <summary>
    /// Returns the live dictionary, and Initialize and RemoveMissingFiles change it in place.
    /// </summary>
    internal Dictionary<string, FormatSpec> GetLoadedFonts()
    {
        return loadedFonts;
    }

    internal void SetLoadedFonts(Dictionary<string, FormatSpec> value)
    {
        loadedFonts = value;
    }

    /// <summary>
    /// Gets the single shared instance.
    /// </summary>
    public static FontCache3 GetInstance()
    {
        // The lock makes concurrent first calls build a single instance.
        lock (syncRoot)
        {
            if (instance == null)
                instance = new FontCache3();
            return instance;
        }
    }

    /// <summary>
    /// The lock is held for the whole resolution, including any file copies, and the recursive call
    /// in ResolveFontInternal reenters it.
    /// </summary>
    public static TextFont ResolveFont(FontSpec spec, ValueFactory2 factory)
    {
        lock (syncRoot)
        {
            return GetInstance().ResolveFontInternal(spec, factory);
        }
    }

    public static FormatSpec FindFont(string name)
    {
        lock (syncRoot)
        {
            return GetInstance().FindFontInternal(name);
        }
    }

    /// <summary>
    /// Disposing deletes the tracked temp files; the next GetInstance builds a fresh instance that
    /// rereads the cache and wipes the temp directory.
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
    /// Scans the font folders once. Unless only the configured folders are used, the system font folder is scanned too.
    /// </summary>
    internal void Initialize(bool customOnly)
    {
        if (initialized)
            return;

        string[] folders;
        List<string> existingFolders;
        // The system font folder is derived as a sibling of the system directory, for example
        // C:\Windows\System32 gives C:\Windows plus a resource-named subfolder.
        string systemFontFolder = string.Empty;
        if (!customOnly)
        {
            string systemFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // When no system folder exists, systemFontFolder stays empty, Directory.Exists fails
            // on it and it is skipped.
            if (!string.IsNullOrEmpty(systemFolder))
                systemFontFolder = Path.Combine(Directory.GetParent(systemFolder).FullName, ResourceStrings2.GetString(-923709106));
        }

        lock (syncRoot)
        {
            customFoldersOnly = customOnly;
            existingFolders = new List<string>();
            // Null, empty and nonexistent registry paths are filtered out before scanning.
            folders = FontRegistry2.GetInstance().GetPaths();
            int count = folders.Length;
            if (customOnly)
            {
                for (int i = 0; i < count; i++)
                {
                    if (!string.IsNullOrEmpty(folders[i]) && Directory.Exists(folders[i]))
                        existingFolders.Add(folders[i]);
                }
                ScanFolders(existingFolders.ToArray());
            }
            else
            {
                // The system folder goes first, so it precedes the configured folders in scan
                // order.
                if (Directory.Exists(systemFontFolder))
                    existingFolders.Add(systemFontFolder);
                for (int i = 0; i < count; i++)
                {
                    if (!string.IsNullOrEmpty(folders[i]) && Directory.Exists(folders[i]))
                        existingFolders.Add(folders[i]);
                }
                // With no registry entries, the loaded-fonts map is cleared before the scan.
                if (FontRegistry2.GetInstance().GetEntries().Count == 0)
                    GetLoadedFonts().Clear();
                ScanFolders(existingFolders.ToArray());
            }

            // In custom-only mode neither the tag index nor the registered styles are rebuilt, so
            // FindFont sees only what the last full initialization left, which is empty after
            // construction.
            if (!customOnly)
                RebuildIndex();

            // Set last, so an exception during scanning leaves it false and the next call scans
            // again.
            initialized = true;
        }
    }

    private FormatSpec FindFontInternal(string name)
    {
        // A no-op once initialized, so an earlier custom-only initialization stays in effect.
        Initialize(false);
        lock (syncRoot)
        {
            // An unknown tag yields null rather than an exception.
            if (fontsByTag.ContainsKey(name))
                return fontsByTag[name];
            return null;
        }
    }

    private TextFont ResolveFontInternal(FontSpec spec, ValueFactory2 factory)
    {
        Initialize(false);
        // Custom-only mode prefers faces loaded from copied font files and falls back to
        // registered system styles; the other mode checks registered styles first.
        if (customFoldersOnly)
        {
            FontFace face = LoadFace(spec.GetName(), spec.GetFontStyle());
            if (face != null)
                return new TextFont(face, spec.GetSize(), (FontStyle3)spec.GetFontStyle(), (UnitKind)spec.GetUnit(), (byte)spec.GetRendering());
            if (IsRegistered(spec.GetName(), spec.GetFontStyle()))
                return ImageHelpers.ToRasterImage(spec);
        }
        else
        {
            if (IsRegistered(spec.GetName(), spec.GetFontStyle()))
                return ImageHelpers.ToRasterImage(spec);
            FontFace face = FindFace(spec.GetName(), spec.GetFontStyle());
            if (face != null)
                return new TextFont(face, spec.GetSize(), (FontStyle3)spec.GetFontStyle(), (UnitKind)spec.GetUnit(), (byte)spec.GetRendering());
        }

        // A name containing one resource string is rewritten with another, and resolution starts
        // over through the public entry point, which reenters the lock.
        if (spec.GetName().Contains(ResourceStrings2.GetString(-923757312)))
        {
            spec = new FontSpec(spec.GetName().Replace(ResourceStrings2.GetString(-923757312), ResourceStrings2.GetString(-923757296)), spec.GetSize(), spec.GetFontStyle(), spec.GetUnit());
            return ResolveFont(spec, factory);
        }

        // The handler registry is used only when it has an instance; a matching layout is loaded
        // through FontCache2 with the factory's value, in points.
        if (!HandlerRegistry3.HasNoInstance())
        {
            TextLayout5 layout = HandlerRegistry3.GetInstance().Resolve(spec.GetName(), (FontStyle3)spec.GetFontStyle());
            if (layout != null)
                return FontCache2.LoadFont(new TextFont2(spec.GetSize(), GeometryConverter3.ToInternal(spec.GetFontStyle()), layout), factory.Invoke(), UnitKind.Point);
        }

        // Last resort: the wide preset's family with the requested size, style, unit and
        // rendering, so this path never yields null.
        return new TextFont(FontPresets.CreateWideFont().GetFamily(), spec.GetSize(), (FontStyle3)spec.GetFontStyle(), (UnitKind)spec.GetUnit(), (byte)spec.GetRendering());
    }

    public void Refresh()
    {
        // Clearing the flag forces a full rescan, and calling with false also leaves custom-only
        // mode.
        initialized = false;
        Initialize(false);
    }

    private void Init()
    {
        tempFiles = new TempFileTracker();
        ResetTempDirectory();
        LoadCache();
    }

    /// <summary>
    /// Wraps a single folder for the array overload.
    /// </summary>
    private bool ScanFolders(string folder)
    {
        return ScanFolders(new string[] { folder });
    }

    /// <summary>
    /// Drops the font files that are not in the given list.
    /// </summary>
    /// <returns>True if any file was dropped.</returns>
    private bool RemoveMissingFiles(List<string> existingFiles)
    {
        // Paths are collected here and removed after the loop, because removing from a Dictionary
        // while enumerating it throws.
        List<string> removedFiles = new List<string>();
        foreach (KeyValuePair<string, FormatSpec[]> pair in fontFiles)
        {
            string filePath = pair.Key;
            if (existingFiles.Contains(filePath))
                continue;

            removedFiles.Add(filePath);
            FormatSpec[] specs = pair.Value;
            for (int i = 0; i < specs.Length; i++)
            {
                FormatSpec spec = specs[i];
                // For each font in a vanished file, a registered system style is dropped;
                // otherwise a face still loaded from temp copies is recorded in loaded fonts, so
                // FindFace(family, style) skips that family from then on.
                if (IsRegistered(spec.GetSource(), spec.GetStyle()))
                {
                    registeredStyles[spec.GetSource()].Remove(spec.GetStyle());
                }
                else
                {
                    // ObjectDisposedException raised while touching the face is ignored.
                    ExceptionGuard.TryInvoke(() =>
                    {
                        FontFace face = FindFace(spec.GetSource(), spec.GetStyle());
                        if (face != null)
                        {
                            GetLoadedFonts().Add(spec.GetSource(), spec);
                            face.Dispose();
                        }
                    }, new Type[] { typeof(ObjectDisposedException) }, null);
                }
            }
        }

        foreach (string filePath in removedFiles)
        {
            fontFiles.Remove(filePath);
        }
        return removedFiles.Count > 0;
    }

    private void LoadCache()
    {
        // The style and tag maps start empty; the per-user cache wins over the shared one, and
        // with neither the file map starts empty.
        registeredStyles = new Dictionary<string, List<FontStyles>>();
        fontsByTag = new Dictionary<string, FormatSpec>();
        if (File.Exists(userCachePath))
        {
            fontFiles = ReadCache(userCachePath);
            return;
        }
        if (File.Exists(sharedCachePath))
        {
            fontFiles = ReadCache(sharedCachePath);
            return;
        }
        fontFiles = new Dictionary<string, FormatSpec[]>();
    }

    private static void DeleteFileSafely(string path)
    {
        // Exceptions listed as ignorable by ExceptionGuard are swallowed, so a failed delete does
        // not stop the caller.
        ExceptionGuard.TryInvoke(() =>
        {
            if (File.Exists(path))
                File.Delete(path);
        }, ExceptionGuard.IgnorableExceptions, null);
    }

    private void RebuildIndex()
    {
        // Registered styles are rebuilt first because the indexing test below consults
        // IsRegistered.
        registeredStyles.Clear();
        RegisterSystemFonts();
        fontsByTag.Clear();
        List<FormatSpec> unresolved = new List<FormatSpec>();
        foreach (KeyValuePair<string, FormatSpec[]> pair in fontFiles)
        {
            foreach (FormatSpec spec in pair.Value)
            {
                // The first spec claiming a tag, in dictionary enumeration order, wins, and later
                // duplicates are skipped.
                if (fontsByTag.ContainsKey(spec.GetTag()))
                    continue;

                // A spec is indexed when its family and style are a registered system style or
                // VerifyFontFile confirms it in its file; otherwise it waits for a substitute.
                if (IsRegistered(spec.GetSource(), spec.GetStyle()) || VerifyFontFile(pair.Key, spec.GetSource(), spec.GetStyle()))
                    fontsByTag.Add(spec.GetTag(), spec);
                else
                    unresolved.Add(spec);
            }
        }
        AddSubstitutes(unresolved);
    }

    /// <summary>
    /// For fonts that could not be found, uses a regular (or else bold) font of the same family.
    /// </summary>
    private void AddSubstitutes(List<FormatSpec> unresolved)
    {
        // For each unresolved spec, this collects indexed specs of the same family with a
        // different style that is exactly Bold or Regular.
        Dictionary<FormatSpec, List<FormatSpec>> candidates = new Dictionary<FormatSpec, List<FormatSpec>>();
        foreach (FormatSpec known in fontsByTag.Values)
        {
            foreach (FormatSpec missing in unresolved)
            {
                if (known.GetSource() == missing.GetSource() && missing.GetStyle() != known.GetStyle())
                {
                    if (known.GetStyle() == FontStyles.Bold || known.GetStyle() == FontStyles.Regular)
                    {
                        if (!candidates.ContainsKey(missing))
                            candidates.Add(missing, new List<FormatSpec>());
                        candidates[missing].Add(known);
                    }
                }
            }
        }

        // Regular is preferred, else the first candidate: a missing Arial Italic with indexed
        // Arial Bold and Arial Regular maps the Italic tag to the Regular spec.
        foreach (KeyValuePair<FormatSpec, List<FormatSpec>> pair in candidates)
        {
            FormatSpec substitute = null;
            FormatSpec missing = pair.Key;
            List<FormatSpec> list = pair.Value;
            foreach (FormatSpec item in list)
            {
                if (item.GetStyle() == FontStyles.Regular)
                {
                    substitute = item;
                    break;
                }
            }
            if (substitute == null && list.Count > 0)
                substitute = list[0];
            // Two unresolved specs can share a tag, so the guard stops a second Add of the same
            // key.
            if (substitute != null && !fontsByTag.ContainsKey(missing.GetTag()))
                fontsByTag.Add(missing.GetTag(), substitute);
        }
    }

    /// <summary>
    /// Only file sizes are compared: a missing target counts as different, and two files of equal
    /// size count as the same.
    /// </summary>
    private static bool IsDifferentFile(string path, string otherPath)
    {
        if (!File.Exists(path))
            return true;
        FileInfo file = new FileInfo(path);
        FileInfo otherFile = new FileInfo(otherPath);
        return file.Length != otherFile.Length;
    }

    /// <summary>
    /// Appends a counter from 0 to 254 before the extension, so d/f.ttf becomes d/f0.ttf; if all
    /// are taken, the original path is returned.
    /// </summary>
    private static string GetFreeFileName(string path)
    {
        if (!File.Exists(path))
            return path;

        string directory = Path.GetDirectoryName(path);
        string name = Path.GetFileNameWithoutExtension(path);
        string extension = Path.GetExtension(path);
        for (int i = 0; i < 255; i++)
        {
            string candidate = string.Concat(directory, Path.DirectorySeparatorChar, name, i, extension);
            if (!File.Exists(candidate))
                return candidate;
        }
        return path;
    }

    /// <summary>
    /// Loads any newly tracked files, then returns the first face of the family that supports the
    /// style, unless the family is already in loaded fonts.
    /// </summary>
    private FontFace FindFace(string family, FontStyles style)
    {
        FontFace result = null;
        foreach (FontFace face in tempFiles.LoadTrackedFonts())
        {
            if (face != null && face.GetFamilyName() == family && face.SupportsStyle(GeometryConverter3.ToInternal(style)) && !GetLoadedFonts().ContainsKey(family))
            {
                result = face;
                break;
            }
        }
        return result;
    }

    private FontFace LoadFace(string family, FontStyles style)
    {
        FontFace face;
        // On Unix, the old copies are deleted and a new tracker starts, so only the copy
        // CopyFontFiles picks gets loaded; elsewhere an already loaded face of the family is
        // reused.
        if (RuntimeHelper.GetPlatform() == PlatformKind.Unix)
        {
            tempFiles.DeleteTrackedFiles();
            tempFiles = new TempFileTracker();
            face = null;
        }
        else
        {
            face = FindFace(family);
        }

        if (face == null)
        {
            // Files are copied only when no loaded face of the family exists.
            CopyFontFiles(family, style);
            face = FindFace(family);
        }

        // A face that lacks the requested style is rejected, so the caller falls through to its
        // other strategies.
        if (face != null && face.GetFamilyName() == family && face.SupportsStyle((FontStyle3)style))
            return face;
        return null;
    }

    private FontFace FindFace(string family)
    {
        FontFace result = null;
        foreach (FontFace face in tempFiles.LoadTrackedFonts())
        {
            if (face != null && face.GetFamilyName() == family)
            {
                result = face;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Copies the files of a font family to the temporary font directory and tracks them.
    /// </summary>
    private void CopyFontFiles(string family, FontStyles style)
    {
        // On Unix every copy is collected and only one is tracked; elsewhere each copy is tracked
        // as made.
        bool collectCopies = RuntimeHelper.GetPlatform() == PlatformKind.Unix;
        Dictionary<string, FontStyles> copies = new Dictionary<string, FontStyles>();
        foreach (KeyValuePair<string, FormatSpec[]> pair in fontFiles)
        {
            string filePath = pair.Key;
            string extension = Path.GetExtension(filePath);
            FormatSpec[] specs = pair.Value;
            for (int i = 0; i < specs.Length; i++)
            {
                FormatSpec spec = specs[i];
                if (spec.GetSource() != family)
                    continue;

                // The target name joins the family, a resource separator, the style and the
                // original extension, so each style of a family gets its own name.
                string fileName = string.Concat(spec.GetSource(), ResourceStrings2.GetString(-923331280), spec.GetStyle(), extension);
                string target = Path.Combine(tempFontDirectory, fileName);
                // Elsewhere an existing copy of the same size is reused; on Unix a fresh copy
                // always goes to a free name.
                if (IsDifferentFile(target, filePath) || RuntimeHelper.GetPlatform() == PlatformKind.Unix)
                {
                    target = GetFreeFileName(target);
                    File.Copy(filePath, target, true);
                }

                if (collectCopies)
                    copies.Add(target, spec.GetStyle());
                else
                    tempFiles.TrackFile(target);
            }
        }

        // On Unix, the copy with the requested style is tracked, or else the last copy made.
        if (collectCopies)
        {
            bool found = false;
            string lastCopy = string.Empty;
            foreach (KeyValuePair<string, FontStyles> copy in copies)
            {
                lastCopy = copy.Key;
                if (style == copy.Value)
                {
                    tempFiles.TrackFile(copy.Key);
                    found = true;
                    break;
                }
            }
            // If nothing was copied, lastCopy stays empty, File.Exists fails on it and nothing is
            // tracked.
            if (!found && File.Exists(lastCopy))
                tempFiles.TrackFile(lastCopy);
        }
    }

    private static void ResetTempDirectory()
    {
        // Deletes the directory recursively, ignoring failures, then creates it; Create does
        // nothing if the directory still exists.
        DirectoryInfo directory = new DirectoryInfo(tempFontDirectory);
        if (directory.Exists)
        {
            try
            {
                directory.Delete(true);
            }
            catch
            {
            }
        }
        directory.Create();
    }

    private void RegisterSystemFonts()
    {
        // Every style each registry face supports is registered, including combined Bold and
        // Italic, and the registry is disposed afterwards.
        using (ResourceRegistry2 registry = new ResourceRegistry2())
        {
            FontFace[] faces = registry.GetItemArray();
            for (int i = 0; i < faces.Length; i++)
            {
                FontFace face = faces[i];
                if (face.SupportsStyle(FontStyle3.Regular))
                    Register(face.GetFamilyName(), FontStyles.Regular);
                if (face.SupportsStyle(FontStyle3.Bold))
                    Register(face.GetFamilyName(), FontStyles.Bold);
                if (face.SupportsStyle(FontStyle3.Italic))
                    Register(face.GetFamilyName(), FontStyles.Italic);
                if (face.SupportsStyle(FontStyle3.Bold | FontStyle3.Italic))
                    Register(face.GetFamilyName(), FontStyles.Bold | FontStyles.Italic);
                if (face.SupportsStyle(FontStyle3.Strikeout))
                    Register(face.GetFamilyName(), FontStyles.Strikeout);
                if (face.SupportsStyle(FontStyle3.Underline))
                    Register(face.GetFamilyName(), FontStyles.Underline);
            }
        }
    }

    private void Register(string family, FontStyles style)
    {
        // A family's list is created on first use, and repeated styles are not added twice.
        if (!registeredStyles.ContainsKey(family))
            registeredStyles.Add(family, new List<FontStyles>());
        if (!registeredStyles[family].Contains(style))
            registeredStyles[family].Add(style);
    }

    private bool IsRegistered(string family, FontStyles style)
    {
        if (!registeredStyles.ContainsKey(family))
            return false;
        return registeredStyles[family].Contains(style);
    }

    /// <summary>
    /// Adds all files of a directory and its subdirectories to the list.
    /// </summary>
    private static void CollectFiles(string directory, List<string> files)
    {
        // Walks subfolders recursively; an ignorable exception stops that folder's walk but keeps
        // the files already added.
        if (Directory.Exists(directory))
        {
            ExceptionGuard.TryInvoke(() =>
            {
                DirectoryInfo info = new DirectoryInfo(directory);
                foreach (FileInfo file in info.GetFiles())
                {
                    files.Add(file.FullName);
                }
                foreach (DirectoryInfo subdirectory in info.GetDirectories())
                {
                    CollectFiles(subdirectory.FullName, files);
                }
            }, ExceptionGuard.IgnorableExceptions, null);
        }
    }

    protected override void ReleaseManagedResources()
    {
        // Disposal deletes the temporary font copies.
        tempFiles.DeleteTrackedFiles();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Tracks the temporary font files and loads their font faces.
    /// </summary>
    private sealed class TempFileTracker
    {
        /// <summary>
        /// Holds the faces loaded from tracked files, and DeleteTrackedFiles disposes it.
        /// </summary>
        private ModuleLoader loader = new ModuleLoader();
        private List<string> trackedFiles = new List<string>(10);
        /// <summary>
        /// Index of the last file given to the loader, where -1 means none, so each file is loaded
        /// only once.
        /// </summary>
        private int lastLoadedIndex = -1;

        public void TrackFile(string path)
        {
            // Duplicate paths are ignored, so a file is never loaded twice.
            if (trackedFiles.Contains(path))
                return;
            trackedFiles.Add(path);
        }

        public void DeleteTrackedFiles()
        {
            // The loader is disposed before the files are deleted; LoadFace then creates a new
            // tracker.
            loader.Dispose();
            foreach (string path in trackedFiles)
            {
                if (!File.Exists(path))
                    continue;
                try
                {
                    File.Delete(path);
                }
                catch
                {
                }
            }
        }

        public FontFace[] LoadTrackedFonts()
        {
            // With three tracked files and lastLoadedIndex 0, files 1 and 2 are loaded and the
            // index ends at 2.
            for (int index = lastLoadedIndex + 1; index < trackedFiles.Count; index++)
            {
                loader.LoadFile(trackedFiles[index]);
                lastLoadedIndex++;
            }
            return loader.GetItemArray();
        }
    }
}
