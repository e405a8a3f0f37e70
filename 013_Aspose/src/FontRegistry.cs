using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Collection of fonts.
/// </summary>
internal sealed class FontRegistry
{
    /// <summary>
    /// Dictionary of loaded fonts.
    /// </summary>
    readonly Dictionary<string, CacheEntry> fonts = new Dictionary<string, CacheEntry>(
        StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Initializes a new instance of the <see cref="FontRegistry"/> class.
    /// An in memory font collection.
    /// </summary>
    public FontRegistry()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FontRegistry"/> class.
    /// </summary>
    /// <param name="path">Path to a folder of files or to a single file.</param>
    public FontRegistry(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            // Null and empty paths are both rejected.
            throw new ArgumentNullException(StringTable.d(2013342273));
        }

        string[] files = null;

        // If a path has been passed in then process all files in the directory.
        if (Directory.Exists(path))
        {
            // Searches subdirectories too.
            files = Directory.GetFiles(path, StringTable.d(2013342249), SearchOption.AllDirectories);

        }
        else if (File.Exists(path))
        {
            files = new string[]
            {
                path
            };
        }

        if (files == null)
        {
            // A path that is neither a folder nor a file yields an empty registry rather than an
            // error.
            return;
        }

        foreach (string file in files)
        {
            try
            {
                this.LoadFile(file);
            }
            catch (Exception exception)
            {
                // A file that fails to load is logged and skipped, so one bad font does not stop
                // the rest.
                new ErrorLogger().PrivilixFv(StringTable.d(2013342239) + file + StringTable.d(2013342449) + exception.Message);
            }
        }
    }

    /// <summary>
    /// Adds a font file to the collection.
    /// </summary>
    /// <param name="path">File system path.</param>
    public void LoadFile(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            throw new ArgumentNullException(StringTable.d(2013342439));
        }

        EntryLookup[] entries = this.ReadByExtension(path);
        if (entries != null)
        {
            this.AddEntries(entries);
        }
        else
        {
            // Files with an unrecognized extension are read whole and sniffed by content.
            this.LoadBytes(File.ReadAllBytes(path));
        }
    }

    /// <summary>
    /// Adds a font buffer to the collection.
    /// </summary>
    /// <param name="data">Font buffer.</param>
    public void LoadBytes(byte[] data)
    {
        ByteReader2 reader = new MemoryByteReader(data);

        if (FontRegistry.IsCollection(data))
        {
            // Fonts loaded from a buffer get an empty file name.
            this.LoadCollection(reader, string.Empty);
        }
        else
        {
            this.LoadSingle(reader, string.Empty);
        }
    }

    /// <summary>
    /// Gets the dictionary of fonts by family name.
    /// </summary>
    /// <returns>Family mapping.</returns>
    public Dictionary<string, CacheEntry> GetFonts()
    {
        return fonts;
    }

    /// <summary>
    /// Checks whether the buffer holds a font collection.
    /// </summary>
    /// <param name="data">Font buffer.</param>
    /// <returns>True if the buffer holds a font collection.</returns>
    private static bool IsCollection(byte[] data)
    {
        return CompressedFontParser.d(data);
    }

    /// <summary>
    /// Adds a font stream to the collection.
    /// </summary>
    /// <param name="reader">Raw font data.</param>
    /// <param name="name">The font file's name.</param>
    private void LoadSingle(ByteReader2 reader, string name)
    {
        this.AddEntries(new NameTableReader(reader, name).GetItems());
    }

    /// <summary>
    /// Loads a font collection.
    /// </summary>
    /// <param name="reader">Stream of font.</param>
    /// <param name="name">Font file's name.</param>
    private void LoadCollection(ByteReader2 reader, string name)
    {
        this.AddEntries(new CompressedFontParser(reader, name).GetItems());
    }

    /// <summary>
    /// Adds the font by style mapping.
    /// </summary>
    /// <param name="entry">Style mapping of font.</param>
    /// <param name="font">Font for adding.</param>
    private static void AddByStyle(CacheEntry entry, EntryLookup font)
    {
        string styleName;

        if (!string.IsNullOrEmpty(font.v()))
        {
            // The style text is normalized by a string replace before it is parsed as an enum
            // name.
            styleName = font.v().Replace(StringTable.d(2013342408), StringTable.d(2013324188));
        }
        else
        {
            FontStyle2 defaultStyle = FontStyle2.Regular;
            styleName = defaultStyle.ToString();
        }

        string parsedName = styleName;

        FontStyle2 style;
        try
        {
            // Parsing ignores case; a name that matches no style falls back to Regular.
            style = (FontStyle2)Enum.Parse(typeof(FontStyle2), parsedName, true);
        }
        catch (ArgumentException)
        {
            style = FontStyle2.Regular;
        }

        // When the style is Regular, the family name is also checked for bold and italic markers.
        if (style == FontStyle2.Regular)
        {
            if (font.d().ToLower().Contains(StringTable.d(2013342384)))
            {
                style = FontStyle2.Bold;
            }

            if (font.d().ToLower().Contains(StringTable.d(2013342372)))
            {
                // Italic is combined with an already found bold.
                style = style == FontStyle2.Regular ? FontStyle2.Italic : FontStyle2.Bold | FontStyle2.Italic;
            }
        }

        entry.d(style, font);
    }

    /// <summary>
    /// Reads the fonts of a file chosen by its extension.
    /// </summary>
    /// <param name="path">File system path.</param>
    /// <returns>Fonts of the file, or null for an unknown extension.</returns>
    private EntryLookup[] ReadByExtension(string path)
    {
        int dotIndex = 0;
        string extension = string.Empty;

        // Check each file name to see what type it is.
        dotIndex = path.LastIndexOf('.');
        // With no dot LastIndexOf gives -1, so the whole path becomes the extension; a trailing
        // dot leaves it empty.
        if (dotIndex < path.Length - 1)
        {
            extension = path.Substring(dotIndex + 1, path.Length - dotIndex - 1);
        }

        EntryLookup[] entries;
        if (string.Compare(extension, KeyNames.GetSecondName(), true) == 0 ||
            string.Compare(extension, KeyNames.GetFirstName(), true) == 0)
        {
            try
            {
                entries = new NameTableReader(path).GetItems();
            }
            catch (ParseException)
            {
                entries = new CompressedFontParser(path).GetItems();
            }
        }
        else if (string.Compare(extension, KeyNames.GetThirdName(), true) == 0)
        {
            return new CompressedFontParser(path).GetItems();
        }
        else if (string.Compare(extension, ExtensionSet.v(), true) == 0 ||
                 string.Compare(extension, ExtensionSet.d(), true) == 0)
        {
            return new ImageInfoLoader(path).GetItems();
        }
        else
        {
            return null;
        }

        return entries;
    }

    /// <summary>
    /// Adds the fonts by style mapping.
    /// </summary>
    /// <param name="entries">Fonts for adding.</param>
    private void AddEntries(EntryLookup[] entries)
    {
        // Process each font.
        foreach (EntryLookup font in entries)
        {
            CacheEntry entry = null;
            string familyName = font?.d();

            // Null fonts and fonts without a family name are skipped.
            if (!string.IsNullOrEmpty(familyName))
            {
                // Add the font to the font list.
                if (this.fonts.ContainsKey(familyName))
                {
                    entry = this.fonts[familyName];
                }
                else
                {
                    entry = new CacheEntry();
                    this.fonts.Add(familyName, entry);
                }

                // Add by style mapping.
                FontRegistry.AddByStyle(entry, font);
            }
        }
    }
}
