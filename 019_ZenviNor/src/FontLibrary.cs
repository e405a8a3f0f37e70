/*
 * Collects font entries into a case-insensitive map from font title to a NameIndex, with each
 * entry put into the index under a style. A path is taken as one file, or as a directory searched
 * recursively. Each file is routed by extension to a TrueType, archive or header reader. A file
 * with any other extension is read as raw bytes and checked for an archive signature. Every
 * resulting entry is grouped by title and given a style taken from its caption or, failing that,
 * from words in its title.
 */
using System;
using System.Collections.Generic;

sealed class FontLibrary
{
    /// <summary>
    /// OrdinalIgnoreCase makes titles differing only in letter case share one NameIndex.
    /// </summary>
    private readonly Dictionary<string, NameIndex> fonts = new Dictionary<string, NameIndex>(StringComparer.OrdinalIgnoreCase);

    public FontLibrary()
    {
    }

    public FontLibrary(string a)
    {
        if (string.IsNullOrEmpty(a))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923721393));
        }

        string[] b = null;

        // When the path exists as neither a directory nor a file, b stays null and the library is
        // left empty without error.
        if (System.IO.Directory.Exists(a))
        {
            b = System.IO.Directory.GetFiles(a, ResourceStrings2.GetString(-923721417), System.IO.SearchOption.AllDirectories);
        }
        else if (System.IO.File.Exists(a))
        {
            b = new string[] { a };
        }

        if (b == null)
        {
            return;
        }

        // A failing file is logged with its path and message and skipped, so one bad font does not
        // stop the rest loading.
        foreach (string c in b)
        {
            try
            {
                LoadFile(c);
            }
            catch (Exception e)
            {
                new DiagnosticLogger2().Log(ResourceStrings2.GetString(-923721411) + c + ResourceStrings2.GetString(-923721441) + e.Message);
            }
        }
    }

    public void LoadFile(string a)
    {
        if (string.IsNullOrEmpty(a))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923720987));
        }

        // ReadEntries returns null for an unrecognized extension, which sends the file down the
        // raw-byte path.
        ResourceEntry2[] b = ReadEntries(a);

        if (b != null)
        {
            AddEntries(b);
        }
        else
        {
            LoadBytes(System.IO.File.ReadAllBytes(a));
        }
    }

    /// <summary>
    /// The archive signature decides the reader; anything else is parsed as TrueType, and both
    /// receive an empty string as their second argument.
    /// </summary>
    public void LoadBytes(byte[] a)
    {
        StreamSourceBase b = new ByteArrayStreamSource(a);

        if (IsArchive(a))
        {
            LoadArchive(b, string.Empty);
        }
        else
        {
            LoadTrueType(b, string.Empty);
        }
    }

    /// <summary>
    /// Returns the live dictionary, so callers' changes affect this library.
    /// </summary>
    public Dictionary<string, NameIndex> GetFonts()
    {
        return fonts;
    }

    private static bool IsArchive(byte[] a)
    {
        return ArchiveItemLoader.IsValidSignature(a);
    }

    private void LoadTrueType(StreamSourceBase a, string b)
    {
        AddEntries(new TrueTypeFontReader(a, b).GetChildren());
    }

    private void LoadArchive(StreamSourceBase a, string b)
    {
        AddEntries(new ArchiveItemLoader(a, b).GetChildren());
    }

    private static void AddFontStyle(NameIndex a, ResourceEntry2 b)
    {
        string c;
        // With no caption the style defaults to Regular; otherwise the caption is normalized by a
        // string replacement before parsing.
        if (!string.IsNullOrEmpty(b.GetCaption()))
        {
            c = b.GetCaption().Replace(ResourceStrings2.GetString(-923334665), ResourceStrings2.GetString(-923333588));
        }
        else
        {
            c = FontStyle2.Regular.ToString();
        }

        FontStyle2 d;

        // A caption that names no FontStyle2 value, ignoring case, falls back to Regular.
        if (Enum.TryParse(c, true, out d))
        {
            d = (FontStyle2)Enum.Parse(typeof(FontStyle2), c, true);
        }
        else
        {
            d = FontStyle2.Regular;
        }

        // Only a Regular result is refined from the title: a bold word gives Bold, an italic word
        // then turns Regular into Italic or Bold into BoldItalic.
        if (d == FontStyle2.Regular)
        {
            if (b.GetTitle().ToLower().Contains(ResourceStrings2.GetString(-923721016)))
            {
                d = FontStyle2.Bold;
            }

            if (b.GetTitle().ToLower().Contains(ResourceStrings2.GetString(-923720996)))
            {
                d = d == FontStyle2.Regular ? FontStyle2.Italic : FontStyle2.BoldItalic;
            }
        }

        a.Put(d, b);
    }

    private ResourceEntry2[] ReadEntries(string a)
    {
        int b = 0;
        string c = string.Empty;
        // With no dot, LastIndexOf gives -1 and the whole path becomes the extension. For "a.ttf",
        // b is 1 and the extension is "ttf". For a trailing dot in "x.", b equals Length-1 and the
        // extension stays empty.
        b = a.LastIndexOf('.');

        if (b < a.Length - 1)
        {
            c = a.Substring(b + 1, a.Length - b - 1);
        }

        if (string.Compare(c, ResourceStrings.GetStringTwo(), true) == 0 || string.Compare(c, ResourceStrings.GetStringOne(), true) == 0)
        {
            // These two extensions are tried as TrueType first, and a FontException retries the
            // file as an archive.
            try
            {
                return new TrueTypeFontReader(a).GetChildren();
            }
            catch (FontException)
            {
                return new ArchiveItemLoader(a).GetChildren();
            }
        }

        if (string.Compare(c, ResourceStrings.GetStringThree(), true) == 0)
        {
            return new ArchiveItemLoader(a).GetChildren();
        }

        if (string.Compare(c, LookupKeys4.GetKeySecond(), true) == 0 || string.Compare(c, LookupKeys4.GetKeyFirst(), true) == 0)
        {
            return new HeaderInfoReader(a).GetChildren();
        }

        return null;
    }

    private void AddEntries(ResourceEntry2[] a)
    {
        // Null entries and entries with an empty title are skipped; entries sharing a title
        // accumulate in one NameIndex.
        foreach (ResourceEntry2 i in a)
        {
            NameIndex c = null;
            string g = i?.GetTitle();

            if (!string.IsNullOrEmpty(g))
            {
                if (fonts.ContainsKey(g))
                {
                    c = fonts[g];
                }
                else
                {
                    c = new NameIndex();
                    fonts.Add(g, c);
                }

                AddFontStyle(c, i);
            }
        }
    }
}
