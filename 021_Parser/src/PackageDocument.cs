/*
 * Wraps a zip container around the given stream and, while constructing, builds a read-only list
 * of entries. It reads a root XML part, treats each matching element's attribute as the path of an
 * entry part, and collects the file names that part references through its relationship ids.
 * Callers then ask per entry: GetTableOfContents parses a sibling part next to each entry part
 * with TocParser, and GetMetadata scans each entry part for prefixed elements and maps their names
 * through a fixed key table. Every part lookup goes through Open, which throws
 * CorruptedDocumentException when the item is missing. IsValidPackage is a static check that needs
 * no instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;

/// <summary>
/// Reads the entries, the table of contents and the metadata of a zip-based package.
/// </summary>
internal sealed class PackageDocument : IDisposable, IStreamOpener
{
    /// <summary>
    /// Built once for the type. BuildMetadata upper-cases element names before looking them up with
    /// the default ordinal comparer, so only keys stored in upper-case form can ever match.
    /// </summary>
    private static readonly Dictionary<string, string> _metadataKeys = CreateMetadataKeys();
    /// <summary>
    /// Owned by this instance; Dispose releases it and sets it to null.
    /// </summary>
    private ContainerReader _container;
    /// <summary>
    /// Set once by LoadEntries. A position in this list is the page index accepted by
    /// GetTableOfContents and GetMetadata.
    /// </summary>
    private IList<ArchiveLocation> _entries;

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageDocument"/> class.
    /// </summary>
    /// <param name="stream">The stream that contains the package data.</param>
    /// <param name="loadOptions">Options to use when loading the file.</param>
    public PackageDocument(Stream stream, LoadOptions loadOptions)
    {
        _container = new ZipContainer(stream, loadOptions, null);
        try
        {
            // LoadEntries throws if the root part or any part it names is missing or malformed.
            LoadEntries();
        }
        catch
        {
            // Releases the container before rethrowing, because the caller never receives the
            // object and so can never dispose it.
            Dispose(true);
            throw;
        }
    }

    /// <summary>
    /// Gets a list of entries in the package.
    /// </summary>
    public IList<ArchiveLocation> Entries
    {
        get
        {
            return _entries;
        }
    }

    /// <summary>
    /// Determines whether the input stream contains a supported package.
    /// </summary>
    /// <param name="stream">A stream to test.</param>
    /// <returns>
    /// <c>true</c> if the input stream contains a supported package; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsValidPackage(Stream stream)
    {
        // Any exception during detection, zip reading or line reading gives false instead of
        // propagating. For example, an empty content-types part makes ReadLine return null, and
        // the ToUpperInvariant call then throws and is caught.
        try
        {
            if (new ArchiveFileInfoDetector().GetFileInfo(stream, null).FileType != FileType.ZIP)
            {
                return false;
            }
            // Rewinds so the container reads from the start, however far the detection read.
            stream.Position = 0;
            using (ContainerReader packageZip = new ZipContainer(stream, null, null))
            {
                ContainerItem contentTypesItem = packageZip.FindItem(ResourceStrings.GetString(844075800));
                if (contentTypesItem == null)
                {
                    return false;
                }
                using (Stream contentTypes = contentTypesItem.OpenStream())
                using (TextReader contentReader = new StreamReader(contentTypes))
                {
                    // Only the first line of the part is compared. It is upper-cased first, so it
                    // matches only an upper-case resource value.
                    return contentReader.ReadLine().ToUpperInvariant() == ResourceStrings.GetString(844098743);
                }
            }
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Opens the specified <see cref="Stream"/> for reading.
    /// </summary>
    /// <param name="path">The path to open for reading.</param>
    /// <returns>A read-only <see cref="Stream"/> on the specified path.</returns>
    public Stream Open(string path)
    {
        // A missing item is an error here, so callers never get null back for an absent path.
        var item = _container.FindItem(path);
        if (item == null)
        {
            throw new CorruptedDocumentException();
        }
        return item.OpenStream();
    }

    /// <summary>
    /// Gets a list of <see cref="TocItem"/>s of a page or of all pages.
    /// </summary>
    /// <param name="pageIndex">
    /// The zero-based index of the page to get <see cref="TocItem"/>s from, or <c>null</c> for all pages.
    /// </param>
    /// <returns>
    /// A list of <see cref="TocItem"/>s.
    /// </returns>
    public IList<TocItem> GetTableOfContents(int? pageIndex)
    {
        List<TocItem> tocs = new List<TocItem>();
        int s;
        // A given index is used as both bounds of the range; null spans 0 to the entry count.
        var pages = new IntRangeEnumerator(pageIndex ?? 0, pageIndex ?? _entries.Count);
        while (pages.MoveNext())
        {
            var entry = _entries[pages.Current.Value];
            // The table of contents part is resolved in the same directory as the entry's own
            // part.
            var stream = Open(Path.Combine(Path.GetDirectoryName(entry.GetFullPath()), ResourceStrings.GetString(844075785)));
            if (stream == null)
            {
                continue;
            }
            var settings = new XmlReaderSettings();
            // DTDs may be processed, but with no resolver nothing outside the stream is fetched.
            settings.ProhibitDtd = false;
            settings.XmlResolver = null;
            using (stream)
            using (var reader = XmlReader.Create(stream, settings))
            {
                // A parse failure in one entry adds nothing for that entry and does not stop the
                // loop.
                tocs.AddRange(ParseToc(reader, entry.GetFileNames(), Path.GetDirectoryName(entry.GetFullPath())));
            }
        }
        PageTocItem[] tocItems = new PageTocItem[tocs.Count];
        for (s = 0; s < tocItems.Length; s++)
        {
            var tocItem = tocs[s];
            // Each item is rebuilt as a PageTocItem bound to this document, keeping its depth,
            // text and page index.
            tocItems[s] = new PageTocItem(this, tocItem.Depth, tocItem.Text, tocItem.PageIndex);
        }
        return new ReadOnlyCollection<TocItem>(tocItems);
    }

    /// <summary>
    /// Gets a list of metadata items of a page or of all pages.
    /// </summary>
    /// <param name="pageIndex">
    /// The zero-based index of the page to get metadata items from, or <c>null</c> for all pages.
    /// </param>
    /// <returns>
    /// A list of metadata items.
    /// </returns>
    public IEnumerable<MetadataItem> GetMetadata(int? pageIndex)
    {
        var pages = new IntRangeEnumerator(pageIndex ?? 0, pageIndex ?? _entries.Count);
        List<MetadataItem> metadata = new List<MetadataItem>();
        while (pages.MoveNext())
        {
            var entry = _entries[pages.Current.Value];
            // Unlike the table of contents, metadata is read from the entry part itself.
            using (var stream = Open(entry.GetFullPath()))
            {
                var settings = new XmlReaderSettings();
                settings.ProhibitDtd = false;
                settings.XmlResolver = null;
                using (var reader = XmlReader.Create(stream, settings))
                {
                    // Reads top-level nodes until one carries the resource-named local name. It
                    // also stops at the first node deeper than the top level, or at end of file.
                    while (!reader.EOF && (reader.LocalName != ResourceStrings.GetString(844097006) && reader.Depth == 0))
                    {
                        reader.Read();
                    }
                    // ReadMetadata keeps reading while the depth is above 0, so it stops when the
                    // reader returns to the top level.
                    metadata.AddRange(ReadMetadata(reader));
                }
            }
        }
        return metadata;
    }

    private static Dictionary<string, string> CreateMetadataKeys()
    {
        return new Dictionary<string, string>()
        {
            [ResourceStrings.GetString(844075839)] = ResourceStrings.GetString(844075811),
            [ResourceStrings.GetString(844075991)] = ResourceStrings.GetString(844075972),
            [ResourceStrings.GetString(844076021)] = ResourceStrings.GetString(844076027),
            [ResourceStrings.GetString(844076014)] = ResourceStrings.GetString(844075923),
            [ResourceStrings.GetString(844075918)] = ResourceStrings.GetString(844075960),
            [ResourceStrings.GetString(844075946)] = ResourceStrings.GetString(844075610),
            [ResourceStrings.GetString(844075594)] = ResourceStrings.GetString(844075641),
            [ResourceStrings.GetString(844075624)] = ResourceStrings.GetString(844075550)
        };
    }

    /// <summary>
    /// Skips forward to the element whose qualified name matches. If none exists, TocParser
    /// receives a reader that is already at end of file.
    /// </summary>
    private static IList<TocItem> ParseToc(XmlReader reader, IList<string> fileNames, string basePath)
    {
        try
        {
            while (reader.Read() && reader.Name != ResourceStrings.GetString(844075532)) ;
            return TocParser.Parse(reader, fileNames, basePath);
        }
        catch (XmlException)
        {
            // Only these two exception types are turned into an empty result; any other exception
            // propagates to the caller.
            return new TocItem[0];
        }
        catch (GalnoRasParserException)
        {
            return new TocItem[0];
        }
    }

    /// <summary>
    /// Reads the children of the current depth-1 element and stops at the first node back at depth
    /// 1 or above. For an empty element, that is the next sibling. Name and attribute comparisons
    /// ignore case under the current culture.
    /// </summary>
    private static Dictionary<string, string> ReadRelationships(XmlReader reader, string workingPath)
    {
        bool inRelations = false;
        Dictionary<string, string> locations = new Dictionary<string, string>();
        while (reader.Read() && reader.Depth > 1)
        {
            if (reader.IsStartElement() || reader.IsEmptyElement)
            {
                bool relationsNode = String.Compare(reader.LocalName, ResourceStrings.GetString(844096927), true, CultureInfo.CurrentCulture) == 0;
                bool namespaceIsCorrect = String.Compare(reader.GetAttribute(ResourceStrings.GetString(844075581)), ResourceStrings.GetString(844075564), true, CultureInfo.CurrentCulture) == 0;
                // Recomputed for every element, so each element is judged only by its own
                // attribute.
                inRelations = namespaceIsCorrect;
                if (relationsNode & inRelations)
                {
                    string location = reader.GetAttribute(ResourceStrings.GetString(844075712));
                    // Maps relationship id to the location combined with the part's directory. A
                    // repeated id overwrites the earlier mapping, so the last one wins.
                    locations[reader.GetAttribute(ResourceStrings.GetString(844075765))] = Path.Combine(workingPath, location);
                }
            }
        }
        return locations;
    }

    private static List<string> ReadReferencedFiles(XmlReader reader, Dictionary<string, string> locations)
    {
        // Null means no relationships element was read before this one, so no id could resolve. In
        // that case the reader is not advanced.
        if (locations == null)
        {
            return new List<string>();
        }

        List<string> fileNames = new List<string>();

        while (reader.Read() && reader.Depth > 1)
        {
            if (reader.IsStartElement() || reader.IsEmptyElement)
            {
                if (String.Compare(reader.LocalName, ResourceStrings.GetString(844075772), true, CultureInfo.CurrentCulture) == 0)
                {
                    var relation = reader.GetAttribute(ResourceStrings.GetString(844075746));
                    // References whose id has no mapping are skipped without error.
                    if (locations.ContainsKey(relation))
                    {
                        fileNames.Add(locations[relation]);
                    }
                }
            }
        }

        return fileNames;
    }

    private static IList<MetadataItem> BuildMetadata(Dictionary<string, StringBuilder> data)
    {
        List<MetadataItem> metadataItems = new List<MetadataItem>();
        foreach (var item in data)
        {
            var key = item.Key.ToUpperInvariant();
            var knownKey = _metadataKeys.ContainsKey(key)
                ? _metadataKeys[key]
                : null;
            // This is a null test: element names not in the key table are dropped.
            if (knownKey is Object)
            {
                metadataItems.Add(new MetadataItem(knownKey, item.Value.ToString()));
            }
        }

        return metadataItems;
    }

    private static void AppendSeparator(Dictionary<string, StringBuilder> data, string key)
    {
        // Adds a separator only after earlier text, so the values "A" then "B" become "A", a
        // newline, then "B", with no leading newline.
        if (data[key].Length > 0)
        {
            data[key].AppendLine();
        }
    }

    private static void EnsureEntry(Dictionary<string, StringBuilder> data, string key)
    {
        if (!data.ContainsKey(key))
        {
            data[key] = new StringBuilder();
        }
    }

    private void Dispose(bool disposing)
    {
        // A second call finds the container already null and does nothing.
        if (disposing && _container != null)
        {
            _container.Dispose();
            _container = null;
        }
    }

    private void LoadEntries()
    {
        IList<ArchiveLocation> entries = new List<ArchiveLocation>();
        // Unlike the other readers here, this one uses default XmlReader settings.
        using (var stream = Open(ResourceStrings.GetString(844075670)))
        using (var reader = XmlReader.Create(stream))
        {
            while (reader.Read())
            {
                if (reader.IsStartElement() || reader.IsEmptyElement)
                {
                    if (String.Compare(reader.Name, ResourceStrings.GetString(844075701), true, CultureInfo.CurrentCulture) == 0)
                    {
                        // The attribute value is passed to ReadEntry as a part path inside the
                        // container.
                        var relationshipId = reader.GetAttribute(ResourceStrings.GetString(844075706));
                        var entry = ReadEntry(relationshipId);
                        // Parts that lack the referencing element give null and are left out.
                        if (entry == null)
                        {
                            continue;
                        }
                        entries.Add(entry);
                    }
                }
            }
        }
        _entries = new ReadOnlyCollection<ArchiveLocation>(entries);
    }

    private ArchiveLocation ReadEntry(string path)
    {
        // Relationship locations are resolved against this directory.
        var workingPath = Path.GetDirectoryName(path);
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.ProhibitDtd = false;
        settings.XmlResolver = null;
        // The stream returned by Open has no using block, so closing the reader is what disposes
        // it.
        settings.CloseInput = true;
        using (var reader = XmlReader.Create(Open(path), settings))
        {
            Dictionary<string, string> locations = null;
            while (reader.Read())
            {
                // Only direct children of the root element are examined.
                if (reader.Depth != 1)
                {
                    continue;
                }

                if (String.Compare(reader.LocalName, ResourceStrings.GetString(844075690), true, CultureInfo.CurrentCulture) == 0)
                {
                    // Relationships must come before the referencing element for their ids to
                    // resolve. On return, the reader sits on the next depth-1 node, and the check
                    // below examines that node without another Read.
                    locations = ReadRelationships(reader, workingPath);
                }
                if (String.Compare(reader.LocalName, ResourceStrings.GetString(844075355), true, CultureInfo.CurrentCulture) == 0)
                {
                    // The first matching element ends the scan.
                    return new ArchiveLocation(path, ReadReferencedFiles(reader, locations));
                }
            }
        }
        return null;
    }

    private IList<MetadataItem> ReadMetadata(XmlReader reader)
    {
        var data = new Dictionary<string, StringBuilder>();
        string current = null;
        while (reader.Read() && reader.Depth > 0)
        {
            // Only depth-2 elements with the resource-named prefix start a value; their local name
            // becomes the key.
            if (reader.Depth == 2 && reader.NodeType == XmlNodeType.Element && reader.Prefix == ResourceStrings.GetString(844075343))
            {
                current = reader.LocalName;
            }
            if (reader.Depth == 3 && current != null && reader.NodeType == XmlNodeType.Text)
            {
                EnsureEntry(data, current);
                AppendSeparator(data, current);
                data[current].Append(reader.Value);
            }
            // Any depth-3 node clears the key, so only the first child node counts. For example,
            // in an element holding "A", then a child element, then "B", only "A" is kept; a
            // leading comment drops the whole value. A name that repeats accumulates its texts
            // with separators.
            if (reader.Depth == 3)
            {
                current = null;
            }
        }
        return BuildMetadata(data);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
        System.GC.SuppressFinalize(this);
        Dispose(true);
    }
}
