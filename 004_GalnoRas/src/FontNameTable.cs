using System;
using System.Collections.Generic;

/// <summary>
/// Names read from a font's name table. After ReadFrom, family, subfamily and full name are never
/// null.
/// </summary>
internal sealed class FontNameTable
{
    #region Fields

    private string _version;
    private string _familyName;
    private string _subfamilyName;
    private string _fullName;
    private string _postScriptName;
    private List<string> _familyNames;
    private List<string> _fullNames;

    #endregion


    #region Reading

    /// <summary>
    /// Reads the font names from the name table.
    /// </summary>
    /// <param name="reader">Reader positioned at the start of the name table</param>
    /// <returns>FontNameTable</returns>
    public static FontNameTable ReadFrom(BinaryStreamReader2 reader)
    {
        long startPos = reader.BaseStream.Position;
        // Only format 0 is accepted. Any other value aborts reading the font.
        if (reader.ReadUInt16Reversed() != 0) // format
            throw new InvalidOperationException("Unsupported Name table format.");

        ushort nrRecords = reader.ReadUInt16Reversed();
        ushort startOfStorage = reader.ReadUInt16Reversed();

        var ttfBase = new FontNameTable();
        var familyRecords = new List<SearchResultItem>();
        var subfamilyRecords = new List<SearchResultItem>();
        var fullNameRecords = new List<SearchResultItem>();
        var postScriptRecords = new List<SearchResultItem>();
        var versionRecords = new List<SearchResultItem>();
        for (var i = 0; i < nrRecords; i++)
        {
            // Records read as null are skipped. Name ids outside the five handled kinds are
            // dropped by the switch.
            var record = SearchResultItem.Read(reader, startPos, startOfStorage);
            if (record == null)
                continue;
            switch (record.Flags())
            {
                case NameIdKind.FamilyName:
                    familyRecords.Add(record);
                    break;
                case NameIdKind.SubfamilyName:
                    subfamilyRecords.Add(record);
                    break;
                case NameIdKind.FullName:
                    fullNameRecords.Add(record);
                    break;
                case NameIdKind.PostScriptName:
                    postScriptRecords.Add(record);
                    break;
                case NameIdKind.Version:
                    versionRecords.Add(record);
                    break;
            }
        }

        ttfBase._familyName = SelectString(familyRecords);
        ttfBase._subfamilyName = SelectString(subfamilyRecords);
        ttfBase._fullName = SelectString(fullNameRecords);
        ttfBase._postScriptName = SelectString(postScriptRecords);
        ttfBase._version = SelectString(versionRecords);
        ttfBase._familyNames = SelectList(familyRecords);
        ttfBase._fullNames = SelectList(fullNameRecords);

        // A missing PostScript name or version is tolerated and leaves that value null. The other
        // three names are required.
        if (ttfBase._familyName == null || ttfBase._subfamilyName == null || ttfBase._fullName == null)
        {
            throw new InvalidOperationException("Font do not have required names.");
        }

        return ttfBase;
    }

    /// <summary>
    /// Selects the values of the first platform that has any.
    /// </summary>
    /// <param name="records">Name record list</param>
    /// <returns>A List of string</returns>
    private static List<string> SelectList(List<SearchResultItem> records)
    {
        // Platforms are tried in the order 3, 1, 0, which are the OpenType platform ids for
        // Windows, Macintosh and Unicode. The result holds every value of the first platform that
        // has any, and is empty if none do.
        var values = SelectValues(records, 3);
        if (values.Count == 0)
            values = SelectValues(records, 1);
        if (values.Count == 0)
            values = SelectValues(records, 0);
        return values;
    }

    /// <summary>
    /// Selects the values of the records of a platform.
    /// </summary>
    /// <param name="records">Name record list</param>
    /// <param name="platformId">Platform Id</param>
    /// <returns>A List of string</returns>
    private static List<string> SelectValues(List<SearchResultItem> records, int platformId)
    {
        var values = new List<string>();
        foreach (var record in records)
        {
            if (record.Id() == platformId)
            {
                values.Add(record.Value());
            }
        }
        return values;
    }

    /// <summary>
    /// Selects the string.
    /// </summary>
    /// <param name="records">Name record list</param>
    /// <returns>string</returns>
    private static string SelectString(List<SearchResultItem> records)
    {
        // Same 3, 1, 0 platform order as SelectList, stopping at the first platform that yields a
        // string.
        var str = SelectString(records, 3);
        if (str == null)
            str = SelectString(records, 1);
        if (str == null)
            str = SelectString(records, 0);
        return str;
    }

    /// <summary>
    /// Selects string.
    /// </summary>
    /// <param name="records">Name record list</param>
    /// <param name="platformId">Platform Id</param>
    /// <returns>string</returns>
    private static string SelectString(List<SearchResultItem> records, int platformId)
    {
        // A platform with no records yields null so the caller moves on to the next platform. The
        // encoding filter below runs over that platform's records, and if it removes every record
        // the unfiltered platform records are used instead.
        var platformRecords = records.FindAll(r => r.Id() == platformId);
        if (platformRecords.Count == 0)
            return null;
        var supportedRecords = SelectSupportedRecords(platformRecords);
        if (supportedRecords.Count == 0)
            supportedRecords = platformRecords;

        return SelectByLanguage(supportedRecords, platformId);
    }

    /// <summary>
    /// Selects the records with a supported encoding.
    /// </summary>
    /// <param name="records">Name record list</param>
    /// <returns>Records</returns>
    private static List<SearchResultItem> SelectSupportedRecords(List<SearchResultItem> records)
    {
        var supportedRecords = new List<SearchResultItem>();
        foreach (var record in records)
        {
            if (IsSupportedEncoding(record.Id(), record.Code()))
            {
                supportedRecords.Add(record);
            }
        }
        return supportedRecords;
    }

    /// <summary>
    /// Every platform other than 3 passes. On platform 3 only encoding id 3 is rejected.
    /// </summary>
    private static bool IsSupportedEncoding(int platformId, int encodingId)
    {
        if (platformId != 3)
            return true;

        return encodingId != 3;
    }

    /// <summary>
    /// Selects string by the language of the platform.
    /// </summary>
    /// <param name="records">Name record list</param>
    /// <param name="platformId">Platform Id</param>
    /// <returns>string</returns>
    private static string SelectByLanguage(List<SearchResultItem> records, int platformId)
    {
        if (records.Count == 0)
            return null;

        string value = null;
        // Platform 3 prefers language 1033 and platform 1 prefers language 0. With no match, or
        // for platform 0, the first record's value is taken.
        if (platformId == 3)
            value = FindByLanguage(records, 1033); // English US
        else if (platformId == 1)
            value = FindByLanguage(records, 0);

        if (value == null)
            value = records[0].Value();

        return value;
    }

    /// <summary>
    /// Returns the first matching record's value, or null when none matches.
    /// </summary>
    private static string FindByLanguage(List<SearchResultItem> records, int languageId)
    {
        foreach (var record in records)
        {
            if (record.Length() == languageId)
                return record.Value();
        }

        return null;
    }
    #endregion


    #region Public methods

    public string GetVersion()
    {
        return _version;
    }

    public string GetFamilyName()
    {
        return _familyName;
    }

    public string GetSubfamilyName()
    {
        return _subfamilyName;
    }

    public string GetFullName()
    {
        return _fullName;
    }

    public string GetPostScriptName()
    {
        return _postScriptName;
    }

    public IList<string> GetFamilyNames()
    {
        return _familyNames;
    }

    public IList<string> GetFullNames()
    {
        return _fullNames;
    }

    #endregion

}
