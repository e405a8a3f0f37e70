/*
 * Keeps one shared registry of font sources and answers font lookups from it. Search paths, a
 * recursion flag and embedded base64 entries are held under syncRoot. GetRegistry lazily builds a
 * FontRegistry4 from the files under those paths, the entries and three bundled resources, and
 * SetPaths discards it so the next lookup rebuilds. Reload takes paths and the active path from
 * the string provider, and GetFallbackFont briefly reloads those defaults to find and cache a
 * default font.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

internal sealed class FontRegistry2 : FontProviderBase
{
    private readonly IStringProvider provider;
    /// <summary>
    /// Embedded sources added by AddEntry, each stored under a lowercased file name; AddEntry and
    /// FindEntry touch it only under syncRoot.
    /// </summary>
    private readonly ArrayList entries = new ArrayList();
    private string activePath;
    private bool useFallback;
    private readonly object syncRoot = new object();
    private string[] paths;
    private bool recursive;
    private TextLayout5 defaultFont;
    /// <summary>
    /// Lazily built by GetRegistry from paths, recursive and entries; null means it must be
    /// rebuilt.
    /// </summary>
    private FontRegistry4 registry;
    private TempFileManager settingsStore = new TempFileManager();
    [Portable(false)]
    private FontRegistry2()
    : this(new FontLocationProvider())
    {
        // The shared instance therefore starts with the instance-wide fallback flag off, which
        // ResolveFont's last pass and the default font search read.
        SetUseFallback(false);
    }

    private FontRegistry2(IStringProvider provider)
    {
        this.provider = provider;
        // Failures while loading from the provider are swallowed, so the shared instance still
        // gets created, possibly with an empty path list.
        try
        {
            Reload();
        }
        catch (Exception)
        {
            // If Reload failed before SetPaths stored anything, paths would stay null and
            // GetPaths, which clones it, would throw; an empty array keeps the instance usable.
            paths = paths ?? new string[0];
        }
    }

    private FontRegistry2(FontRegistry2 other) : this()
    {
        // The chained constructor has already reloaded from the provider; this replaces those
        // paths with a copy of the other instance's, always searched recursively.
        SetPaths(other.GetPaths(), true);
        activePath = other.activePath;
    }

    /// <summary>
    /// Created once when the type initializes, through the parameterless constructor with a
    /// FontLocationProvider.
    /// </summary>
    private static readonly FontRegistry2 instance = new FontRegistry2();
    [SpecialName]
    protected override bool CanUseFallback()
    {
        // ResolveFontForChar passes this value, so per-character lookups never allow fallback.
        return false;
    }

    public string GetActivePath()
    {
        return activePath;
    }

    public void SetActivePath(string path)
    {
        activePath = path;
    }

    [Portable(false)]
    public string[] GetSourcePaths()
    {
        return provider.GetNames();
    }

    public void SetSinglePath(string path)
    {
        SetPaths(new string[]{path}, false);
    }

    public void SetPaths(string[] paths, bool recursive)
    {
        if (paths == null)
        {
            throw new ArgumentNullException("arrFiltered");
        }
        var lockObject = syncRoot;
        var lockTaken = false;
        try
        {
            Monitor.Enter(lockObject, ref lockTaken);
            this.paths = paths;
            this.recursive = recursive;
            // Dropping the built registry and cached default font makes the next GetRegistry call
            // rebuild from the new paths.
            registry = null;
            defaultFont = null;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(lockObject);
            }
        }
    }

    public string[] GetPaths()
    {
        return (string[])paths.Clone();
    }

    public void Reload()
    {
        // Provider names become the search paths, searched recursively; this also discards the
        // built registry, and the embedded entries are then cleared.
        SetPaths(provider.GetNames(), true);
        entries.Clear();
        activePath = provider.GetTitle();
    }

    public override TextLayout5 ResolveFont(string name, FontStyle3 style, bool allowFallback, bool exact)
    {
        // First pass: only the caller's fallback flag applies. Then the external handler is tried.
        // Last, a retry runs with only the instance-wide fallback flag.
        var font = GetRegistry().FindFont(name, style, allowFallback, exact);
        if (font != null)
        {
            return font;
        }
        // The handler is asked only when HasNoInstance returns false, and its answer is used only
        // if it is non-null.
        if (!HandlerRegistry3.HasNoInstance())
        {
            var resolved = HandlerRegistry3.GetInstance().Resolve(name, style);
            if (resolved != null)
            {
                return resolved;
            }
        }
        return GetRegistry().FindFont(name, style, GetUseFallback(), exact);
    }

    public void AddEntry(string name, string data)
    {
        var lockObject = syncRoot;
        var lockTaken = false;
        try
        {
            Monitor.Enter(lockObject, ref lockTaken);
            // A name already present is ignored, keeping the first data. FindEntry takes the same
            // lock, which works because Monitor locks are reentrant on the same thread.
            if (FindEntry(name) == null)
            {
                var entry = new EmbeddedDataSource();
                entry.SetBase64Data(data);
                // Stored lowercased because FindEntry lowercases its argument, so lookups ignore
                // case: an entry added as "Demo.TTF" is found by FindEntry("DEMO.ttf").
                entry.SetFileName(name.ToLower());
                entries.Add(entry);
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(lockObject);
            }
        }
    }

    public EmbeddedDataSource FindEntry(string name)
    {
        name = name.ToLower();
        var lockObject = syncRoot;
        var lockTaken = false;
        try
        {
            Monitor.Enter(lockObject, ref lockTaken);
            foreach (EmbeddedDataSource item in entries)
            {
                var entry = item;
                if (entry.GetFileName() == name)
                {
                    return entry;
                }
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(lockObject);
            }
        }
        return null;
    }

    internal override TextLayout5 ResolveDefaultFont(FontStyle3 style)
    {
        return GetRegistry().FindDefaultFont(style);
    }

    internal override TextLayout5 ResolveFontForChar(char ch, FontStyle3 style, string name)
    {
        return GetRegistry().FindFontByChar(ch, style, name, CanUseFallback());
    }

    internal override TextLayout5 GetFallbackFont()
    {
        // Any font from the current registry wins; only when it has none is the cached or newly
        // searched default font used.
        var result = GetRegistry().FindAnyFont();
        if (result == null)
        {
            if (defaultFont == null)
            {
                // The reload replaces the paths with the provider's defaults only to find a
                // default font. The caller's paths, added entries and active path are restored
                // afterwards, and the font found is kept in defaultFont.
                var savedPaths = paths;
                var savedRecursive = recursive;
                var savedEntries = new ArrayList(entries);
                var savedActivePath = activePath;
                Reload();
                defaultFont = ResolveDefaultFont(FontStyle3.Regular);
                if (defaultFont == null)
                {
                    // If no regular default exists, the family name of a wide preset font is
                    // searched for instead, using the instance-wide fallback flag.
                    defaultFont = GetRegistry().FindFont(FontPresets.CreateWideFont().GetDescriptor().GetFamilyName(), FontStyle3.Regular, GetUseFallback(), false);
                }
                var font = defaultFont;
                // Restoring the paths through SetPaths resets registry and clears defaultFont,
                // which is why the found font is held in a local and written back below.
                SetPaths(savedPaths, savedRecursive);
                entries.Clear();
                entries.AddRange(savedEntries);
                activePath = savedActivePath;
                result = defaultFont = font;
            }
            else
            {
                result = defaultFont;
            }
        }
        return result;
    }

    private FontRegistry4 GetRegistry()
    {
        // Double-checked read: the unlocked read skips the lock once the registry exists, and the
        // second read inside the lock keeps two threads from both building it.
        var result = registry;
        if (result == null)
        {
            var lockObject = syncRoot;
            var lockTaken = false;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken);
                result = registry;
                if (result == null)
                {
                    result = registry = BuildRegistry();
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockObject);
                }
            }
        }
        return result;
    }

    [Portable(false)]
    private FontRegistry4 BuildRegistry()
    {
        string[] pathList;
        bool searchSubfolders;
        var lockObject = syncRoot;
        var lockTaken = false;
        try
        {
            // Paths and recursion are copied together under the lock so one build sees a matching
            // pair even if SetPaths runs meanwhile.
            Monitor.Enter(lockObject, ref lockTaken);
            pathList = GetPaths();
            searchSubfolders = recursive;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(lockObject);
            }
        }
        // Keys are full file paths, so a file reached from overlapping search paths is listed
        // once.
        var dictionary = new Dictionary<string, string>();
        foreach (var path in pathList)
        {
            if (BinaryUtil.IsNonEmpty(path))
            {
                CollectFiles(path, searchSubfolders, dictionary);
                // On platform 0, a search path that is also one of the provider's names
                // additionally brings in the paths added by RuntimeHelper.AddRegistryPaths.
                if (RuntimeHelper.GetPlatform() == 0)
                {
                    var sourcePaths = provider.GetNames();
                    foreach (var sourcePath in sourcePaths)
                    {
                        if (sourcePath == path)
                        {
                            RuntimeHelper.AddRegistryPaths(dictionary);
                            break;
                        }
                    }
                }
            }
        }
        var list = new List<StreamSource3>();
        foreach (EmbeddedDataSource entry in entries)
        {
            list.Add(entry);
        }
        foreach (var file in dictionary.Keys)
        {
            list.Add(new FileStreamSource2(file));
        }
        list.Add(LoadResource("x96x93x8dxa9x8cx84x98x9fx8axa4x93x94x82x9fx85xacx9axacr]"));
        list.Add(LoadResource("]p~~~~~~~~~{~|pzi~uqq|xxm*}xxxxxxq`y~vuvq|rzzwxl`]"));
        list.Add(LoadResource("]p~~~~~~~~~{~|pzi~uqq|xxm4x99xa9x98xaax92x8cr]"));
        return new FontRegistry4(list.ToArray());
    }

    internal static MemoryBlock LoadResource(string name)
    {
        // The manifest name is the fixed prefix, then name, then .tbl; the label set below is name
        // plus .tbl.
        var text = "ZenviNor.Shader.Cache." + name + ".tbl";
        var manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(text);
        using (var stream = manifestResourceStream)
        {
            var memoryStream = new System.IO.MemoryStream();
            // The whole resource is copied into memory so the block keeps its own bytes after the
            // stream is disposed.
            stream.CopyTo(memoryStream);
            var block = new MemoryBlock(memoryStream.ToArray());
            block.SetLabel(name + ".tbl");
            return block;
        }
    }

    [Portable(false)]
    private static void CollectFiles(string directory, bool searchSubfolders, IDictionary files)
    {
        // Errors such as an unreadable directory are caught per call, so that directory adds
        // nothing while files already collected and sibling directories are kept.
        try
        {
            var found = System.IO.Directory.GetFiles(directory);
            for (var i = 0; i < found.Length; i++)
            {
                var text = found[i];
                // Key and value are the same path; assigning through the indexer overwrites a
                // duplicate instead of throwing.
                files[text] = text;
            }
            if (searchSubfolders)
            {
                var directories = System.IO.Directory.GetDirectories(directory);
                for (var j = 0; j < directories.Length; j++)
                {
                    CollectFiles(directories[j], true, files);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public static FontRegistry2 GetInstance()
    {
        return instance;
    }

    public ArrayList GetEntries()
    {
        // Returns the live list, not a copy, so changes made through it reach later registry
        // builds.
        return entries;
    }

    public bool GetUseFallback()
    {
        return useFallback;
    }

    public void SetUseFallback(bool value)
    {
        useFallback = value;
    }

    internal override KeyedItemTable LoadFontFile(string name)
    {
        return GetRegistry().GetFamily(name);
    }

    public TempFileManager GetSettingsStore()
    {
        return settingsStore;
    }
}
