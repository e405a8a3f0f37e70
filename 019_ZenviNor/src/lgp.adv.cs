/*
 * Keeps a lock-guarded map from font name to NameIndex and resolves a name plus FontStyle2 to an
 * IShapeDocument handle. Construction fills the map in one of two ways: from a scanned default
 * font directory through FontCache.GetFonts, or from a caller's directory through
 * FontCache.LoadFonts. GetDefaultFontsPath picks that default by platform, preferring the
 * candidate folder that holds the most matching files. Lookups and bulk add or remove take
 * syncLock, and GetEntries hands out the map itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class FontRegistry
{
    /// <summary>
    /// Set once by an InitFonts overload during construction; the parameterless overload never
    /// leaves it null.
    /// </summary>
    private Dictionary<string, NameIndex> fonts;

    private readonly object syncLock = new object();

    public FontRegistry(string dirPath)
    {
        if (string.IsNullOrEmpty(dirPath))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-922952156));
        }

        // Trailing backslashes are removed so that a directory given with or without a final
        // separator compares equal to the default path.
        string xdirPath = Path.GetFullPath(dirPath).TrimEnd(new char[] { '\\', '\\' });
        string pathStr = null;
        // If the default path cannot be found, pathStr stays null, the comparison below fails, and
        // the given directory is loaded instead.
        try
        {
            pathStr = this.GetDefaultFontsPath();
        }
        catch (Exception) { }

        // On a case-insensitive match the default loader is reused, which swallows errors;
        // otherwise the untrimmed dirPath goes to FontCache.LoadFonts.
        if (string.Compare(xdirPath, pathStr, StringComparison.CurrentCultureIgnoreCase) == 0)
        {
            this.InitFonts();
        }
        else
        {
            this.InitFonts(dirPath);
        }
    }

    private FontRegistry()
    {
        this.InitFonts();
    }

    /// <summary>
    /// Counts files matching the resource pattern in path and all its subdirectories; a missing
    /// directory counts as zero instead of throwing.
    /// </summary>
    private int CountFontFiles(string path)
    {
        var fontExt = ResourceStrings2.GetString(-923721417);
        return Directory.Exists(path) ? Directory.GetFiles(path, fontExt, SearchOption.AllDirectories).Length : 0;
    }

    private string GetDefaultFontsPath()
    {
        string[] path;
        var fontsPath = string.Empty;
        var fontFilesCount = 0;
        // The cast PlatformID value selects the candidate list; values not listed in the cases
        // take the environment-variable branch.
        var platform = (int) Environment.OSVersion.Platform;
        var CommonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        var SystemFonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);

        path = null;
        switch (platform)
        {
            case 7:
                path = new[]
                {
                    Path.Combine(CommonApplicationData,ResourceStrings2.GetString(-922952173)),
                    SystemFonts, ResourceStrings2.GetString(-923705553),
                    ResourceStrings2.GetString(-923705544),ResourceStrings2.GetString(-922976122)
                };
                break;

            case 4:
                // A marker file switches this platform to the same candidate list used for value
                // 6.
                if (File.Exists(ResourceStrings2.GetString(-922807163)))
                {
                    path = new[]
                    {
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ResourceStrings2.GetString(-922976131)),
                        ResourceStrings2.GetString(-922976183),ResourceStrings2.GetString(-922976220)
                    };
                }
                else
                {
                    path = new[]
                    {
                        Path.Combine(CommonApplicationData,ResourceStrings2.GetString(-922952173)),
                        SystemFonts,ResourceStrings2.GetString(-923705553),ResourceStrings2.GetString(-923705544),
                        ResourceStrings2.GetString(-922976122)
                    };
                }
                break;

            case 6:
                path = new[]
                {
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                    ResourceStrings2.GetString(-922976131)),
                    ResourceStrings2.GetString(-922976183),ResourceStrings2.GetString(-922976220)
                };
                break;
            case 128:
                throw new NotSupportedException(ResourceStrings2.GetString(-922951705));
            default:
                // This branch returns a combined path directly, without counting any font files in
                // it.
                var winDir = Environment.GetEnvironmentVariable(ResourceStrings2.GetString(-922951743));

                if (string.IsNullOrEmpty(winDir))
                {
                    throw new NotSupportedException(ResourceStrings2.GetString(-922951724));
                }

                return Path.Combine(winDir, ResourceStrings2.GetString(-923709106));
        }

        // Keeps the candidate with the most matching files; the strict comparison means ties keep
        // the earlier entry and empty folders are never chosen, e.g. counts 0, 12, 12 pick the
        // second path.
        foreach (var p in path)
        {
            var count = this.CountFontFiles(p);
            if (count <= fontFilesCount)
            {
                continue;
            }

            fontFilesCount = count;
            fontsPath = p;
        }

        if (!string.IsNullOrEmpty(fontsPath))
        {
            return fontsPath;
        }

        // No candidate held any files, so the exception text lists every path tried, one per line.
        var sb = new StringBuilder(ResourceStrings2.GetString(-922951757));
        foreach (var p in path)
        {
            sb.AppendLine(p);
        }

        throw new Exception(sb.ToString());
    }

    /// <summary>
    /// Built through the private constructor, so the shared registry loads from the default font
    /// directory.
    /// </summary>
    public static readonly FontRegistry Instance = new FontRegistry();

    /// <summary>
    /// Returns the registry's own dictionary rather than a copy, so later AddEntries and
    /// RemoveEntries changes show through it.
    /// </summary>
    public Dictionary<string, NameIndex> GetEntries()
    {
        return this.fonts;
    }

    /// <summary>
    /// Looks up the exact key only, unlike FindEntry; returns null when the name is absent or the
    /// NameIndex has nothing for the style.
    /// </summary>
    public IShapeDocument ResolveFont(string name, FontStyle2 weight)
    {
        lock (this.syncLock)
        {
            IShapeDocument font = null;
            NameIndex fmtLst;
            if (this.fonts.TryGetValue(name, out fmtLst))
            {
                var aFont = fmtLst.Fetch(weight);

                if (aFont != null)
                {
                    font = aFont.GetHandle();
                }
            }

            return font;
        }
    }

    /// <summary>
    /// Tries the exact key first, then falls back to the first NameIndex whose ContainsName accepts
    /// the name, in dictionary enumeration order; returns null if neither finds it.
    /// </summary>
    public NameIndex FindEntry(string name)
    {
        lock (syncLock)
        {
            NameIndex fmtLst;
            if (!this.fonts.TryGetValue(name, out fmtLst))
            {
                foreach (var fmt in this.fonts.Values)
                {
                    if (fmt.ContainsName(name))
                    {
                        fmtLst = fmt;
                        break;
                    }
                }
            }

            return fmtLst;
        }
    }

    /// <summary>
    /// Existing keys are overwritten, so a later map wins for a shared name.
    /// </summary>
    public void AddEntries(Dictionary<string, NameIndex> map)
    {
        lock (syncLock)
        {
            foreach (var kvp in map)
            {
                this.fonts[kvp.Key] = kvp.Value;
            }
        }
    }

    /// <summary>
    /// Removes by key only; the values are ignored and absent keys are skipped.
    /// </summary>
    public void RemoveEntries(Dictionary<string, NameIndex> map)
    {
        lock (syncLock)
        {
            foreach (var kvp in map)
            {
                this.fonts.Remove(kvp.Key);
            }
        }
    }

    /// <summary>
    /// Any failure finding or reading the default folder is swallowed and an empty map is put in
    /// its place, so the registry is still usable with no fonts.
    /// </summary>
    private void InitFonts()
    {
        lock (syncLock)
        {
            string path = null;
            try
            {
                path = this.GetDefaultFontsPath();
            }
            catch (Exception) { }

            if (path != null)
            {
                try
                {
                    var cacher = new FontCache();
                    this.fonts = cacher.GetFonts(path);
                }
                catch (Exception) { }
            }

            if (this.fonts == null)
            {
                this.fonts = new Dictionary<string, NameIndex>();
            }
        }
    }

    /// <summary>
    /// There is no catch here, so an exception from LoadFonts leaves the constructor.
    /// </summary>
    private void InitFonts(string path)
    {
        lock (syncLock)
        {
            this.fonts = FontCache.LoadFonts(path);
        }
    }
}
