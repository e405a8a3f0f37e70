/*
 * Collects font entries from files, folders or raw bytes into a case-insensitive map of EntryTable
 * objects, keyed by the string each entry's d() returns. Loading by path picks a parser from the
 * file extension and falls back to detection from the content when the extension matches no known
 * format. Every loading path ends in AddEntries, which files each entry under a style taken from
 * v() or from the d() text.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class FontLibrary
{
    /// <summary>
    /// Keys are compared ignoring case, so entries whose d() differs only in case share one table.
    /// </summary>
    private readonly Dictionary<string, EntryTable> fonts = new Dictionary<string, EntryTable>(StringComparer.OrdinalIgnoreCase);

    public FontLibrary()
    {
    }

    public FontLibrary(string location)
    {
        if (string.IsNullOrEmpty(location))
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405633648));
        }

        string[] fileList = null;

        // A directory is searched recursively with a pattern, a plain file is loaded alone, and
        // any other location leaves the library empty without an error.
        if (Directory.Exists(location))
        {
            fileList = Directory.GetFiles(location, ResourceStrings.GetString(-1405633608), SearchOption.AllDirectories);
        }
        else if (File.Exists(location))
        {
            fileList = new[] { location };
        }

        if (fileList == null)
        {
            return;
        }

        foreach (var path in fileList)
        {
            // A failing file is logged as a warning and skipped, so one bad file does not stop the
            // rest from loading.
            try
            {
                this.LoadFile(path);
            }
            catch (Exception e)
            {
                new LogAdapter().LogWarning(ResourceStrings.GetString(-1405633586) + path + ResourceStrings.GetString(-1405633568) + e.Message);
            }
        }
    }

    public void LoadFile(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405633546));
        }

        var entries = ParseFileByExtension(path);
        if (entries != null)
        {
            this.AddEntries(entries);
            return;
        }

        // A null result means the extension matched no known format, so the file's bytes are read
        // and the parser is chosen by content instead.
        this.LoadBytes(File.ReadAllBytes(path));
    }

    public void LoadBytes(byte[] data)
    {
        var source = new ByteFontSource(data);
        // The result of IsOpenTypeData selects the OpenType parser; otherwise the TrueType parser
        // is used, and both receive an empty name.
        if (IsOpenTypeData(data))
        {
            this.LoadOpenType(source, string.Empty);
            return;
        }

        this.LoadTrueType(source, string.Empty);
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so any change a caller makes affects this library.
    /// </summary>
    public Dictionary<string, EntryTable> Fonts()
    {
        return this.fonts;
    }

    private static bool IsOpenTypeData(byte[] data)
    {
        return OpenTypeParser.d(data);
    }

    private void LoadTrueType(FontSource source, string name)
    {
        this.AddEntries(new TrueTypeParser(source, name).CciFd());
    }

    private void LoadOpenType(FontSource source, string name)
    {
        this.AddEntries(new OpenTypeParser(source, name).CciFd());
    }

    private static void AddFontEntry(EntryTable table, FileEntry entry)
    {
        // A null or empty v() falls back to the Regular name, and text that does not parse is
        // caught below and also becomes Regular.
        var fontStyle = !string.IsNullOrEmpty(entry.v()) ? entry.v().Replace(ResourceStrings.GetString(-1405633765), ResourceStrings.GetString(-1405736713)) : FontStyle2.Regular.ToString();
        FontStyle2 fontStyleEnum;
        try
        {
            fontStyleEnum = (FontStyle2)Enum.Parse(typeof(FontStyle2), fontStyle, true);
        }
        catch (ArgumentException)
        {
            fontStyleEnum = FontStyle2.Regular;
        }

        // Only a Regular result is refined from the lower-cased d() text: the first match sets
        // Bold, and the second adds Italic, giving Italic|Bold when both match.
        if (fontStyleEnum == FontStyle2.Regular)
        {
            if (entry.d().ToLower().Contains(ResourceStrings.GetString(-1405633757)))
            {
                fontStyleEnum = FontStyle2.Bold;
            }

            if (entry.d().ToLower().Contains(ResourceStrings.GetString(-1405633737)))
            {
                fontStyleEnum = fontStyleEnum == FontStyle2.Regular ? FontStyle2.Italic : FontStyle2.Italic | FontStyle2.Bold;
            }
        }

        table.d(fontStyleEnum, entry);
    }

    private FileEntry[] ParseFileByExtension(string path)
    {
        var divider = 0;
        var ext = string.Empty;
        // With no dot, LastIndexOf returns -1 and the whole path becomes the extension; a trailing
        // dot leaves the extension empty.
        divider = path.LastIndexOf('.');
        if (divider < path.Length - 1)
        {
            ext = path.Substring(divider + 1, path.Length - divider - 1);
        }

        FileEntry[] entries;
        if (string.Compare(ext, StringConstants.GetSecondText(), true) == 0 ||
            string.Compare(ext, StringConstants.GetFirstText(), true) == 0)
        {
            try
            {
                // If TrueTypeParser throws LoadException2, the file is reparsed as OpenType; any
                // other exception reaches the caller.
                entries = new TrueTypeParser(path).CciFd();
            }
            catch (LoadException2)
            {
                entries = new OpenTypeParser(path).CciFd();
            }
        }
        else
        {
            if (string.Compare(ext, StringConstants.GetThirdText(), true) == 0)
            {
                return new OpenTypeParser(path).CciFd();
            }

            if (string.Compare(ext, FontFormatExtensions.v(), true) == 0 ||
                string.Compare(ext, FontFormatExtensions.d(), true) == 0)
            {
                return new WoffParser(path).CciFd();
            }

            return null;
        }

        return entries;
    }

    private void AddEntries(FileEntry[] entries)
    {
        foreach (var entry in entries)
        {
            EntryTable table = null;
            // Null entries and entries with an empty d() are skipped.
            string name = entry?.d();
            if (!string.IsNullOrEmpty(name))
            {
                if (this.fonts.ContainsKey(name))
                {
                    table = this.fonts[name];
                }
                else
                {
                    table = new EntryTable();
                    this.fonts.Add(name, table);
                }

                AddFontEntry(table, entry);
            }
        }
    }
}
