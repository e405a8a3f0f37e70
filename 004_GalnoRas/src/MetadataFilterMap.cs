/*
 * Maps a "group:name" metadata key to a MetadataFilters value. Each known group prefix points to
 * its own name table. GetMetadataFilter splits the key, looks up the group and then the name, and
 * falls back to MetadataFilters.None on any miss.
 */
using GalnoRas.Redaction.Redactions;
using System.Collections.Generic;

internal static class MetadataFilterMap
{
    private static readonly Dictionary<string, MetadataFilters> dcFilters = new Dictionary<string, MetadataFilters>
    {
        { "format", MetadataFilters.ContentType },
        { "title", MetadataFilters.Title },
        { "description", MetadataFilters.Description },
        { "creator", MetadataFilters.Author },
        { "subject", MetadataFilters.Subject },
        { "rights", MetadataFilters.None }
    };

    private static readonly Dictionary<string, MetadataFilters> pdfFilters = new Dictionary<string, MetadataFilters>
    {
        { "Producer", MetadataFilters.Manager },
        { "Keywords", MetadataFilters.Keywords }
    };

    private static readonly Dictionary<string, MetadataFilters> pdfxFilters = new Dictionary<string, MetadataFilters>()
    {
        { "SourceModified", MetadataFilters.LastSavedTime },
        { "Company", MetadataFilters.Company },
        { "Comments", MetadataFilters.Comments }
    };

    private static readonly Dictionary<string, MetadataFilters> xmpFilters = new Dictionary<string, MetadataFilters>()
    {
        {"ModifyDate", MetadataFilters.LastSavedTime },
        {"CreateDate", MetadataFilters.CreatedTime },
        {"MetadataDate", MetadataFilters.LastSavedTime },
        {"CreatorTool", MetadataFilters.NameOfApplication },
    };

    private static readonly Dictionary<string, MetadataFilters> xmpMMFilters = new Dictionary<string, MetadataFilters>()
    {
        {"subject", MetadataFilters.Subject},
        {"DocumentID", MetadataFilters.None },
        {"InstanceID", MetadataFilters.None },
        {"OriginalDocumentID", MetadataFilters.None },
        {"History", MetadataFilters.None }
    };

    /// <summary>
    /// Groups mapped to null are recognised prefixes with no name table, so every name under them,
    /// such as "tiff:Make", resolves to None.
    /// </summary>
    private static readonly Dictionary<string, Dictionary<string, MetadataFilters>> groupFilters = new Dictionary<string, Dictionary<string, MetadataFilters>>
    {
        { "dc", dcFilters },
        { "pdf", pdfFilters },
        { "pdfx", pdfxFilters },
        { "xmp", xmpFilters },
        { "xmpMM", xmpMMFilters },
        { "photoshop", null },
        { "tiff", null },
        { "exif", null }
    };

    /// <summary>
    /// Splits at colons and keeps only the first two pieces: "xmp:ModifyDate" gives ("xmp",
    /// "ModifyDate") and "a:b:c" gives ("a", "b"). Null, empty or colon-free input returns a
    /// default pair whose key and value are null.
    /// </summary>
    internal static KeyValuePair<string, string> SplitKeyValue(string value)
    {
        if (!string.IsNullOrEmpty(value) && value.Contains(":"))
        {
            var tokens = value.Split(':');
            return new KeyValuePair<string, string>(tokens[0], tokens[1]);
        }

        return new KeyValuePair<string, string>();
    }

    /// <summary>
    /// Lookups are case-sensitive because the dictionaries use the default string comparer:
    /// "dc:creator" yields Author but "DC:creator" yields None. An empty key or name, as in
    /// ":title" or "dc:", also yields None.
    /// </summary>
    internal static MetadataFilters GetMetadataFilter(string value)
    {
        var tokens = SplitKeyValue(value);

        if (!string.IsNullOrEmpty(tokens.Key))
        {
            if (!string.IsNullOrEmpty(tokens.Value))
            {
                if (groupFilters.ContainsKey(tokens.Key))
                {
                    var group = groupFilters[tokens.Key];
                    if (group != null)
                    {
                        if (group.ContainsKey(tokens.Value))
                        {
                            return group[tokens.Value];
                        }
                    }
                }
            }
        }

        // None also covers names explicitly mapped to None, such as "dc:rights", so the result
        // cannot tell an ignored name from an unknown one.
        return MetadataFilters.None;
    }
}
