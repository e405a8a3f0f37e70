/*
 * Holds a font's format, its LookupKey tables, and family and style names both as LocaleNameMap
 * objects and as plain text, and loads such records from a path or a StreamSource3 by format.
 * Type1 input goes to Type1FontLoader, CFF is wrapped directly, and TTF or any other format value
 * is read by TrueTypeNameReader.
 */
using System.IO;

internal partial class FontFile
{
    internal FontFormat Format;
    internal LookupKey[] Tables;
    internal LocaleNameMap FamilyName;
    internal LocaleNameMap StyleName;
    internal string FamilyNameText;
    internal string StyleNameText;
    /// <summary>
    /// The path arguments feed both the name maps and the text fields, so FamilyNameText and
    /// StyleNameText hold the path strings as given.
    /// </summary>
    public FontFile(string file1Path, string file2Path, FontFormat fontFormat, LookupKey[] typefaces)
    {
        FamilyName = new LocaleNameMap(file1Path);
        FamilyNameText = file1Path;
        StyleName = new LocaleNameMap(file2Path);
        StyleNameText = file2Path;
        Format = fontFormat;
        Tables = typefaces;
    }
    public FontFile(LocaleNameMap file1, LocaleNameMap file2, FontFormat fontFormat, LookupKey[] typefaces)
    {
        FamilyName = file1;
        StyleName = file2;
        // The text forms are taken once from each map's default name at construction, and a null
        // map throws here.
        FamilyNameText = file1.GetDefaultName();
        StyleNameText = file2.GetDefaultName();
        Format = fontFormat;
        Tables = typefaces;
    }

    public static FontFile Load(string filePath, FontFormat fontFormat)
    {
        switch (fontFormat)
        {
            case FontFormat.Type1:
                {
                    // The path is wrapped in a GroupItem, which serves as the StreamSource3 the
                    // loader reads.
                    StreamSource3 streamSource = new GroupItem(filePath);
                    Type1FontLoader loader = new Type1FontLoader();
                    return loader.ReadFontFile(streamSource);
                }
            case FontFormat.CFF:
                {
                    // CFF data is not parsed here; the FontFile only wraps a LookupKey built from
                    // the file's FileInfo.
                    return new FontFile(fontFormat, new LookupKey(new FileInfo(filePath)));
                }
            case FontFormat.TTF:
            // The default label shares this branch, so an unrecognised FontFormat value is still
            // read as TrueType.
            default:
                {
                    StreamSource3 streamSource = new GroupItem(filePath);
                    TrueTypeNameReader loader = new TrueTypeNameReader();
                    return loader.ReadFontFile(streamSource);
                }
        }
    }

    public static FontFile Load(StreamSource3 streamSource, FontFormat fontFormat)
    {
        switch (fontFormat)
        {
            case FontFormat.Type1:
                {
                    Type1FontLoader loader = new Type1FontLoader();
                    return loader.ReadFontFile(streamSource);
                }
            case FontFormat.CFF:
                {
                    return new FontFile(fontFormat, streamSource);
                }
            case FontFormat.TTF:
            default:
                {
                    TrueTypeNameReader loader = new TrueTypeNameReader();
                    return loader.ReadFontFile(streamSource);
                }
        }
    }
    public virtual string GetFamilyNameText()
    {
        return FamilyNameText;
    }
    public virtual LocaleNameMap GetFamilyName()
    {
        return FamilyName;
    }

    public virtual string GetStyleNameText()
    {
        return StyleNameText;
    }

    public LocaleNameMap GetStyleName()
    {
        return StyleName;
    }

    public FontFormat GetFormat()
    {
        return Format;
    }

    public LookupKey[] GetTables()
    {
        return Tables;
    }
}
