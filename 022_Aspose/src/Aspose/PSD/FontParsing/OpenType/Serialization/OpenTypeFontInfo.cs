/*
 * Builds a JSON-serializable record of an OpenType font's names and style. The font constructor
 * copies four names straight from the font, then searches the font's name records, trying several
 * language IDs in turn, for a pair of records with IDs 1 and 2. The text of record 1 becomes
 * FontName, and the words of record 2 are combined into a FontStyle. The parameterless constructor
 * lets Newtonsoft fill the opted-in properties on deserialization.
 */
namespace Aspose.PSD.FontParsing.OpenType.Serialization;

[System.Serializable]
[Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class OpenTypeFontInfo
{
    [Newtonsoft.Json.JsonConstructorAttribute]
    public OpenTypeFontInfo()
    {
    }

    internal OpenTypeFontInfo(OpenTypeFontFile font)
    {
        FullFontName = font.uux();
        PostScriptName = font.uus();
        FamilyName = font.uuv();
        SubfamilyName = font.uuw();
        TiffDirectoryHeader[] array = font.aftr();
        FindNameRecords(array, out var enUv, out var enUs3);
        // If no record with ID 2 is found, an empty string is parsed.
        Style = ParseStyle(enUs3?.agju() ?? string.Empty);
        // Stays null when no record with ID 1 was found in any language tried.
        FontName = enUv?.agju();
    }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public string FontName { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public string FullFontName { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public string PostScriptName { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public string FamilyName { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public string SubfamilyName { get; set; }

    [Newtonsoft.Json.JsonPropertyAttribute]
    public FontStyle Style { get; set; }

    public OpenTypeFontInfo Clone()
    {
        // Copies all six serialized properties into a new instance.
        return new OpenTypeFontInfo
        {
            FullFontName = FullFontName,
            PostScriptName = PostScriptName,
            FamilyName = FamilyName,
            SubfamilyName = SubfamilyName,
            Style = Style,
            FontName = FontName
        };
    }

    private static void FindNameRecords(TiffDirectoryHeader[] names, out TiffDirectoryHeader enUv, out TiffDirectoryHeader enUs)
    {
        FindNameRecordsForLanguage(1033, 1, 2, names, out enUv, out enUs);
        if (enUv != null && enUs != null)
        {
            return;
        }

        // Keep the partial results for language 1033 so they can be mixed with the results for
        // language 0.
        TiffDirectoryHeader list = enUv;
        TiffDirectoryHeader list2 = enUs;
        FindNameRecordsForLanguage(0, 1, 2, names, out enUv, out enUs);
        if (enUv != null && enUs != null)
        {
            return;
        }

        TiffDirectoryHeader list3 = enUv;
        TiffDirectoryHeader item = enUs;
        // Mix the results: ID 1 from language 1033 with ID 2 from language 0, and on the next try
        // the reverse.
        enUv = list;
        enUs = item;
        if (enUv != null && enUs != null)
        {
            return;
        }

        enUv = list3;
        enUs = list2;
        if (enUv != null && enUs != null)
        {
            return;
        }

        FindNameRecordsForLanguage(2052, 1, 2, names, out enUv, out enUs);
        if (enUv != null && enUs != null)
        {
            return;
        }

        // This is the last attempt, so its results are returned even if one or both are null.
        FindNameRecordsForLanguage(33, 1, 2, names, out enUv, out enUs);
    }

    private static void FindNameRecordsForLanguage(int languageId, int familyNameId, int subfamilyNameId, TiffDirectoryHeader[] names, out TiffDirectoryHeader enUv, out TiffDirectoryHeader enUs)
    {
        enUv = null;
        enUs = null;
        // A later match replaces an earlier one with the same ID until both are set, then the loop
        // stops.
        foreach (TiffDirectoryHeader oS in names)
        {
            if (oS.xps() == languageId)
            {
                if (oS.xpt() == familyNameId)
                {
                    enUv = oS;
                }

                if (oS.xpt() == subfamilyNameId)
                {
                    enUs = oS;
                }

                if (enUv != null && enUs != null)
                {
                    break;
                }
            }
        }
    }

    private static FontStyle ParseStyle(string styleName)
    {
        FontStyle fontStyle = FontStyle.Regular;
        // For example, "Bold Italic" gives Regular combined with the lookups for "Bold" and
        // "Italic", but only if their lowercase forms are keys in the map.
        string[] array = styleName.Split(' ');
        for (int i = 0; i < array.Length; i++)
        {
            if (FontStyleMap.styleByName.ContainsKey(array[i].ToLowerInvariant()))
            {
                fontStyle |= FontStyleMap.lxg(array[i]);
            }
        }

        return fontStyle;
    }
}
