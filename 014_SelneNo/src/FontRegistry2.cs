/*
 * Resolves fonts from a set of font folders plus fonts registered by name, through a FontCatalog
 * built lazily from both. Changing the folders or registering a font drops the catalog, so the
 * next lookup rebuilds it. FindFont first tries the catalog with false as its last argument, then
 * the FontRegistry instance if it is initialized, then the catalog with GetSystemAlternativeFont.
 * When the catalog holds no font at all, GetDefaultFont briefly switches to the system folders to
 * find one. A shared instance is created when the type is initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

internal sealed class FontRegistry2 : FontResolver2
{
    /// <summary>
    /// This provider supplies the system folders and the default font name that LoadFonts uses.
    /// </summary>
    private readonly IFontFolderProvider _systemFontFolderProvider;
    private string _defaultFontName;
    private bool _getSystemAlternativeFont;
    /// <summary>
    /// The catalog is built from these folders. GetFontFiles clones the array, so it has to stay
    /// non-null.
    /// </summary>
    private string[] _initialFolders;
    private bool _lastFoldersRecursive;
    /// <summary>
    /// The cached result of GetDefaultFont; SetFontFiles clears it.
    /// </summary>
    private FontDescriptor2 _systemAlternativeFont;
    private FontCatalog _fontCatalog;

    [PortingHint(false)]
    public FontRegistry2()
        : this(new FontFolderProvider())
    {
        // The alternative-font flag is set only after the chained constructor has loaded the
        // system fonts.
        GetSystemAlternativeFont = true;
    }

    /// <summary>
    /// Field initializers run before any constructor body, so this list and the lock exist when the
    /// constructor calls LoadFonts, even though they are declared below it.
    /// </summary>
    private readonly ArrayList _lastApiSourceList = new ArrayList();
    private readonly object _locker = new object();

    public FontRegistry2(IFontFolderProvider folderProvider)
    {
        _systemFontFolderProvider = folderProvider;
        try
        {
            LoadFonts();
        }
        catch (Exception)
        {
            // If loading fails, the folder list is kept as already set, or else made empty, so
            // later catalog builds can still run.
            _initialFolders = _initialFolders ?? new string[0];
        }
    }

    public FontRegistry2(FontRegistry2 copyFrom)
        : this()
    {
        // The default constructor loads the system fonts first; the copied folders then replace
        // them with recursion on. Registered fonts are not copied.
        SetFontFiles(copyFrom.GetFontFiles(), true);
        _defaultFontName = copyFrom._defaultFontName;
    }

    private static readonly FontRegistry2 _defaultInstance = new FontRegistry2();

    public string DefaultFontName
    {
        get => _defaultFontName;

        set => _defaultFontName = value;
    }

    [PortingHint(false)]
    public string[] GetFontNames() => _systemFontFolderProvider.GetFolders();

    public void SetFontFile(string folder)
    {
        // A single folder is scanned without recursion.
        SetFontFiles(new[] { folder }, false);
    }

    public void SetFontFiles(string[] folders, bool recursive)
    {
        if (folders == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(313135777));
        }
        // The array is stored by reference. Clearing both caches makes the next lookup rebuild the
        // catalog from these folders.
        lock (_locker)
        {
            _initialFolders = folders;
            _lastFoldersRecursive = recursive;
            _fontCatalog = null;
            _systemAlternativeFont = null;
        }
    }

    public string[] GetFontFiles() => (string[])_initialFolders.Clone();

    public void LoadFonts()
    {
        // LoadFonts resets to the system folders with recursion and discards every registered
        // font.
        SetFontFiles(_systemFontFolderProvider.GetFolders(), true);
        _lastApiSourceList.Clear();
        _defaultFontName = _systemFontFolderProvider.GetDefaultSystemFontName();
    }

    public override FontDescriptor2 FindFont(string fontName, FontStyle fontStyle)
    {
        var font = GetFontCatalog().FindFont(fontName, fontStyle, false);
        if (font != null)
        {
            return font;
        }
        if (!FontRegistry.IsUninitialized())
        {
            var registeredFont = FontRegistry.GetInstance().FindFont(fontName, fontStyle);
            if (registeredFont != null)
            {
                return registeredFont;
            }
        }
        return GetFontCatalog().FindFont(fontName, fontStyle, GetSystemAlternativeFont);
    }

    public void RegisterFont(string fontName, string fontPath)
    {
        lock (_locker)
        {
            // The first registration of a name wins; a later one with the same lowercased name is
            // ignored. FindRegisteredFont takes the same lock, and Monitor locks are reentrant for
            // the holding thread.
            if (FindRegisteredFont(fontName) != null)
            {
                return;
            }
            var fontResource = new StreamResource();
            fontResource.SetContent(fontPath);
            fontResource.SetLabel(fontName.ToLower());
            _lastApiSourceList.Add(fontResource);
            // The catalog is dropped so that the next lookup includes the new font.
            _fontCatalog = null;
        }
    }

    public StreamResource FindRegisteredFont(string fontName)
    {
        // The name is lowercased with the current culture, matching how RegisterFont stores
        // labels.
        fontName = fontName.ToLower();
        lock (_locker)
        {
            foreach (StreamResource fontResource in _lastApiSourceList)
            {
                if (fontResource.GetLabel() == fontName)
                {
                    return fontResource;
                }
            }
        }
        return null;
    }

    internal override FontDescriptor2 FindFallbackFont(FontStyle fontStyle)
    {
        return GetFontCatalog().FindFont(_defaultFontName, fontStyle, GetSystemAlternativeFont);
    }

    /// <summary>
    /// With no catalog font, system folders are loaded temporarily to find a fallback, first by the
    /// default name and then by SystemFonts.DefaultFont. Because SetFontFiles clears
    /// _systemAlternativeFont, the result is held in tmp and reassigned after the caller's folders
    /// are restored. The registered fonts and default name discarded by LoadFonts are put back too.
    /// </summary>
    internal override FontDescriptor2 GetDefaultFont()
    {
        var font = GetFontCatalog().GetFirstAvailableFont();
        if (font == null)
        {
            if (_systemAlternativeFont == null)
            {
                var tmpFolders = _initialFolders;
                var tmpRecursive = _lastFoldersRecursive;
                var tmpFonts = new ArrayList(_lastApiSourceList);
                var tmpDefaultFontName = _defaultFontName;
                LoadFonts();
                _systemAlternativeFont = FindFallbackFont(FontStyle.Regular);
                if (_systemAlternativeFont == null)
                {
                    // If the default name finds nothing, the family of SystemFonts.DefaultFont is
                    // tried.
                    _systemAlternativeFont = GetFontCatalog().FindFont(SystemFonts.DefaultFont.FontFamily.Name, FontStyle.Regular, GetSystemAlternativeFont);
                }
                var tmp = _systemAlternativeFont;
                SetFontFiles(tmpFolders, tmpRecursive);
                _lastApiSourceList.Clear();
                _lastApiSourceList.AddRange(tmpFonts);
                _defaultFontName = tmpDefaultFontName;
                font = _systemAlternativeFont = tmp;
            }
            else
            {
                font = _systemAlternativeFont;
            }
        }
        return font;
    }

    /// <summary>
    /// Double-checked locking builds the catalog at most once until the folders or registered
    /// fonts change.
    /// </summary>
    private FontCatalog GetFontCatalog()
    {
        // The field is read once into a local, so a concurrent reset to null cannot make this
        // return null.
        var catalog = _fontCatalog;
        if (catalog == null)
        {
            lock (_locker)
            {
                catalog = _fontCatalog;
                if (catalog == null)
                {
                    _fontCatalog = catalog = BuildFontCatalog();
                }
            }
        }
        return catalog;
    }

    [PortingHint(false)]
    private FontCatalog BuildFontCatalog()
    {
        string[] folders;
        bool recursive;
        // GetFontCatalog already holds this lock when it calls here, and reentrancy lets this call
        // proceed.
        lock (_locker)
        {
            folders = GetFontFiles();
            recursive = _lastFoldersRecursive;
        }
        // Keying by path removes duplicates when folders overlap or the recursion reaches the same
        // file twice.
        IDictionary fontFiles = new Dictionary<string, string>();
        foreach (var folder in folders)
        {
            if (DataHelper.DirectoryExists(folder))
            {
                CollectFontFiles(folder, recursive, fontFiles);
                if (!RuntimePlatform.IsNeverEnabled())
                {
                    foreach (var systemFolder in _systemFontFolderProvider.GetFolders())
                    {
                        // When a scanned folder is one of the provider's system folders, the
                        // environment helper is applied to the collected files.
                        if (systemFolder == folder)
                        {
                            EnvironmentHelper.ApplyEnvironment(fontFiles);
                            break;
                        }
                    }
                }
            }
        }
        var sources = new List<StreamSource2>();
        // Registered fonts are listed ahead of the files found in folders.
        foreach (StreamResource fontResource in _lastApiSourceList)
        {
            sources.Add((StreamSource2)fontResource);
        }
        foreach (string fontFile in fontFiles.Keys)
        {
            sources.Add((StreamSource2)new FontFile4(fontFile));
        }
        return new FontCatalog(sources.ToArray());
    }

    [PortingHint(false)]
    private static void CollectFontFiles(string folder, bool recursive, IDictionary fontFiles)
    {
        // An error ends the scan of that folder silently and keeps the files already added. A
        // failing subfolder is caught by its own nested call, so its siblings are still scanned.
        try
        {
            var files = Directory.GetFiles(folder);
            for (var i = 0; i < files.Length; i++)
            {
                var file = files[i];
                fontFiles[file] = file;
            }
            if (recursive)
            {
                var subfolders = Directory.GetDirectories(folder);
                for (var i = 0; i < subfolders.Length; i++)
                {
                    CollectFontFiles(subfolders[i], true, fontFiles);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public static FontRegistry2 GetDefaultInstance()
    {
        return _defaultInstance;
    }

    /// <summary>
    /// This returns the live list, and changes made through it do not clear the cached catalog.
    /// </summary>
    public ArrayList Base64Fonts => _lastApiSourceList;

    public bool GetSystemAlternativeFont
    {
        get => _getSystemAlternativeFont;

        set => _getSystemAlternativeFont = value;
    }
}
