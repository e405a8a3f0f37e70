/*
 * Reads a features XML document in a single constructor pass and keeps the results for later
 * queries. Three kinds of elements are handled under "featuretag". "tagdef" maps each var's file
 * attribute to a path built from basePath and its name attribute, and records a lowercased table
 * value per path. "tag" gathers the ids of file elements in order. "family" fills the text
 * metadata. After reading, spine items are the paths of the gathered ids that have a tagdef
 * mapping, kept in id order. A namespace mismatch or a var missing name or file throws
 * InvalidOperationException; a duplicate file value only produces a warning.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed class EpubPackageReader
{
    /// <summary>
    /// Maps a lowercased path to its lowercased table attribute, or to null when there is none. The
    /// first entry for a path wins. HasProperty looks up the path exactly as given, so only
    /// lowercase paths can match.
    /// </summary>
    private readonly Dictionary<string, string> itemProperties = new Dictionary<string, string>();

    private List<string> spineItems;
    private string title;
    private string authors;
    private string subjects;
    private string descriptions;
    private string publishers;
    private string dates;

    internal EpubPackageReader(XmlReaderWrapper reader, string sourceName, string basePath, IWarningCallback warningCallback)
    {
        // The reader's current namespace must be "features", or construction fails with an error
        // naming sourceName.
        ExpectNamespace(reader, sourceName, "features");
        var fontNames = new Dictionary<string, string>();
        var loadedFileList = new List<string>();
        while (reader.ReadUntilElement("featuretag"))
        {
            switch (reader.GetLocalName())
            {
                case "tagdef":
                {
                    ExpectNamespace(reader, sourceName, "{");
                    while (reader.ReadUntilElement("}tagdef"))
                    {
                        // Inside a tagdef, only var elements in the "{" namespace are read; all
                        // others are skipped.
                        if (reader.GetLocalName() != "var" || reader.GetNamespaceUri() != "{")
                            continue;

                        string featureTag = null;
                        string fontName = null;
                        string tableTag = null;

                        // Every attribute must have an empty namespace. Unknown attribute names
                        // are ignored.
                        while (reader.HasAttributes())
                        {
                            ExpectNamespace(reader, sourceName, string.Empty);

                            switch (reader.GetLocalName())
                            {
                                case "name":
                                    featureTag = reader.GetValue();
                                    break;
                                case "file":
                                    fontName = reader.GetValue();
                                    break;
                                case "table":
                                    tableTag = reader.GetValue();
                                    break;
                            }
                        }

                        // Both the name attribute and the file attribute are required; table is
                        // optional.
                        if (!StringHelper.IsValid(fontName) || !StringHelper.IsValid(featureTag))
                            throw new InvalidOperationException("Invalid content in features file.");

                        // A repeated file value keeps its first mapping and raises a DataLoss
                        // warning through the callback, if one is set.
                        if (fontNames.ContainsKey(fontName))
                        {
                            string warningText = string.Format("{0}. Ignored duplicated font file: '{1}'.", sourceName, fontName);
                            Warn(WarningType.DataLoss, warningText, warningCallback);
                        }
                        else
                        {
                            // When basePath is valid the name is combined with it, and the result
                            // is hex-unescaped either way. For example, basePath "OEBPS" and name
                            // "a.xhtml" give the path built by PathUtil.CombinePath from those two
                            // parts.
                            string filePath = StringHelper.IsValid(basePath) ? PathUtil.CombinePath(basePath, featureTag) : featureTag;
                            filePath = UriPathHelper.UnescapeHex(filePath);
                            fontNames.Add(fontName, filePath);

                            string fontNameKey = filePath.ToLowerInvariant();
                            // Two file values that resolve to the same path keep the table value
                            // of the first one.
                            if (!itemProperties.ContainsKey(fontNameKey))
                                itemProperties.Add(fontNameKey, tableTag?.ToLowerInvariant());
                        }
                    }
                    break;
                }
                case "tag":
                {
                    ExpectNamespace(reader, sourceName, "{");
                    // This set is created anew for each tag element, but loadedFileList is shared
                    // across them. An id repeated within one tag element is added once; repeated
                    // in a later tag element, it is added again.
                    var loadedFiles = new UniqueSet<string>();
                    while (reader.ReadUntilElement("}tag"))
                    {
                        string fileName = null;
                        if (reader.GetLocalName() == "file")
                        {
                            // Only the first id attribute of a file element is taken, because of
                            // the break. Elements that are not file elements leave fileName null
                            // and are skipped.
                            ExpectNamespace(reader, sourceName, "{");
                            while (reader.HasAttributes())
                            {
                                ExpectNamespace(reader, sourceName, string.Empty);
                                if (reader.GetLocalName() == "id")
                                {
                                    fileName = reader.GetValue();
                                    break;
                                }
                            }
                        }
                        if (StringHelper.IsValid(fileName) && !loadedFiles.ehts(fileName))
                        {
                            loadedFileList.Add(fileName);
                            loadedFiles.Add(fileName);
                        }
                    }

                    break;
                }
                case "family":
                {
                    ExpectNamespace(reader, sourceName, "{");

                    while (reader.ReadUntilElement("}family"))
                    {
                        // Only elements in the "name" namespace are read, and their text is read
                        // before the local name is checked.
                        if (reader.GetNamespaceUri() != "name")
                            continue;

                        string value = reader.ReadText();

                        switch (reader.GetLocalName())
                        {
                            case "navDocTitle":
                                SetTitle(value);
                                break;
                            case "landmarksTitle":
                            // Both landmark titles are appended to authors and lotTitle to
                            // subjects, joined with "/". For example, "A" and then "B" gives
                            // "A/B". The other fields keep the last value read.
                            case "landmarksSubTitle":
                                SetAuthors(JoinPath(GetAuthors(), value));
                                break;
                            case "lotTitle":
                                SetSubjects(JoinPath(GetSubjects(), value));
                                break;
                            case "loiTitle":
                                SetDescriptions(value);
                                break;
                            case "pageListTitle":
                                SetPublishers(value);
                                break;
                            case "guideTitle":
                                SetDates(value);
                                break;
                        }
                    }
                    break;
                }
            }
        }

        // The list is sized for every id. Ids with no tagdef mapping are dropped silently, so it
        // can end up shorter.
        SetSpineItems(new List<string>(loadedFileList.Count));
        foreach (string loadedFile in loadedFileList)
        {
            if (fontNames.TryGetValue(loadedFile, out string fontName))
                GetSpineItems().Add(fontName);
        }
    }

    internal bool MatchesTag(string path)
    {
        return HasProperty(path, "wordfilenav");
    }

    internal bool MatchesAltTag(string path)
    {
        return HasProperty(path, "pagelist");
    }

    internal List<string> GetSpineItems()
    {
        return spineItems;
    }

    private void SetSpineItems(List<string> value)
    {
        spineItems = value;
    }

    internal string GetTitle()
    {
        return title;
    }

    private void SetTitle(string value)
    {
        title = value;
    }

    internal string GetAuthors()
    {
        return authors;
    }

    private void SetAuthors(string value)
    {
        authors = value;
    }

    internal string GetSubjects()
    {
        return subjects;
    }

    private void SetSubjects(string value)
    {
        subjects = value;
    }

    internal string GetDescriptions()
    {
        return descriptions;
    }

    private void SetDescriptions(string value)
    {
        descriptions = value;
    }

    internal string GetPublishers()
    {
        return publishers;
    }

    private void SetPublishers(string value)
    {
        publishers = value;
    }

    internal string GetDates()
    {
        return dates;
    }

    private void SetDates(string value)
    {
        dates = value;
    }

    private bool HasProperty(string path, string property)
    {
        // True only when the path has an entry whose table value equals the property exactly; a
        // null value never matches.
        return itemProperties.TryGetValue(path, out string value) && value == property;
    }

    private static void ExpectNamespace(XmlReaderWrapper reader, string sourceName, string expected)
    {
        // Used for both elements and attributes; it checks whichever node the reader is currently
        // on.
        if (reader.GetNamespaceUri() != expected)
            throw new InvalidOperationException($"Invalid content in features file [{sourceName}].");
    }

    private static string JoinPath(string current, string value)
    {
        // If current is not valid, value alone is returned, so the first item gets no leading "/".
        return !StringHelper.IsValid(current) ? value : current + "/" + value;
    }

    private static void Warn(WarningType warningType, string text, IWarningCallback warningCallback)
    {
        // With no callback the warning is dropped and parsing goes on.
        if (warningCallback != null)
            warningCallback.Warning(new WarningInfo(warningType, WarningSource.Epub, text));
    }
}
