using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

using GalnoRas.Parser.Data;
using GalnoRas.Parser.Exceptions;
using GalnoRas.Parser.Options;

/// <summary>
///The instances of this class represet content of EPUB document.
///Its primary role is to parse and host data of OPF, NCX, and XHTML files.
/// </summary>
internal sealed class EpubDocument : IDisposable, IStreamSource3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ArchiveReader archive;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IList<PageModel> packageList;

    /// <summary>
    /// The archive is opened before ReadContainer because every file lookup goes through it. The
    /// publication list is fixed once this constructor returns.
    /// </summary>
    public EpubDocument(Stream stream, LoadOptions loadOptions)
    {
        archive = new ZipArchiveContainer(stream, loadOptions, null);
        ReadContainer();
    }

    /// xml indexes for metadata parsing
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly Dictionary<string, string> MetadataHeaders = CreateMetadataHeaders();

    /// <summary>
    /// Gets list of full-fledged publications within a single EPUB file.
    /// </summary>
    public IList<PageModel> GetSpineItems()
    {
        return this.packageList;
    }


    /// <summary>
    /// Specifies whether zip stream is EPUB package or not
    /// </summary>
    /// <param name="stream">Input zip stream</param>
    /// <returns>True if its EPUB</returns>
    public static bool IsEpubStream(Stream stream)
    {
        try
        {
            // Only ZIP containers can be EPUB, so anything else is rejected before the archive is
            // opened.
            if (new FileTypeDetector2().Detect(stream, (LoadOptions)null).FileType != FileType.ZIP) return false;

            // Detection reads from the stream, so it is rewound before the ZIP reader sees it.
            stream.Position = 0;
            using (ArchiveReader package = new ZipArchiveContainer(stream, null, null))
            {
                ContainerItem item = package.FindItem("mimetype");
                if (item != null)
                {
                    using (Stream mimetypeStream = item.OpenStream())
                    using (TextReader reader = new StreamReader(mimetypeStream))
                    {
                        // Only the first line of the mimetype entry counts, and case is ignored. A
                        // missing line makes ReadLine return null, and the catch below turns that
                        // into false.
                        return reader.ReadLine().ToUpperInvariant() == "APPLICATION/EPUB+ZIP";
                    }
                }
            }
            // A ZIP without a mimetype entry is not treated as EPUB.
            return false;
        }
        catch (Exception) { return false; }
    }

    /// <summary>
    /// IDisposable implementation
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// Gets stream by file path inside an archive
    /// </summary>
    /// <param name="name">File path</param>
    /// <returns>Returns file stream</returns>
    public Stream OpenFile(string name)
    {
        ContainerItem item = archive.FindItem(name);
        if (item == null)
        {
            // A missing entry always throws, so callers never receive a null stream from here.
            throw new CorruptedDocumentException();
        }
        return item.OpenStream();
    }

    /// <summary>
    /// Return Document TOC
    /// </summary>
    /// <returns>Collection of Document</returns>
    public IList<TocItem> GetToc(int? maxDepth)
    {
        // Without maxDepth, every publication index is visited. Otherwise the value is passed as
        // both range bounds.
        IntRangeEnumerator pkgIndexes = new IntRangeEnumerator(!maxDepth.HasValue ? 0 : maxDepth.Value, !maxDepth.HasValue ? packageList.Count : maxDepth.Value);
        List<TocItem> data = new List<TocItem>();

        while (pkgIndexes.MoveNext())
        {
            PageModel package = packageList[pkgIndexes.Current.Value];
            // The NCX is expected beside the OPF file. If it is absent, the publication is
            // skipped.
            ContainerItem tocItem = archive.FindItem(Path.Combine(Path.GetDirectoryName(package.GetPath()), "toc.ncx"));
            if (tocItem == null) continue;

            var xmlReaderSettings = new XmlReaderSettings();
            xmlReaderSettings.ProhibitDtd = false;
            xmlReaderSettings.XmlResolver = null;
            using (Stream tocStream = tocItem.OpenStream())
            using (XmlReader reader = XmlReader.Create(tocStream, xmlReaderSettings))
            {
                data.AddRange(ReadNcx(reader, package.GetFiles(), Path.GetDirectoryName(package.GetPath())));
            }
        }

        // Each parsed item is rebuilt as a DocumentTocItem2 bound to this document. The result is
        // read-only.
        TocItem[] result = new TocItem[data.Count];
        for (int i = 0; i < result.Length; i++)
        {
            TocItem data0 = data[i];
            result[i] = new DocumentTocItem2(this, data0.Depth, data0.Text, data0.PageIndex);
        }
        return new ReadOnlyCollection<TocItem>(result);
    }

    /// <summary>
    /// Get Document metadata
    /// </summary>
    /// <returns>Collection</returns>
    public IEnumerable<MetadataItem> GetMetadata(int? maxDepth)
    {
        IntRangeEnumerator pkgIndexes = new IntRangeEnumerator(!maxDepth.HasValue ? 0 : maxDepth.Value, !maxDepth.HasValue ? packageList.Count : maxDepth.Value);
        List<MetadataItem> data = new List<MetadataItem>();

        while (pkgIndexes.MoveNext())
        {
            PageModel package = packageList[pkgIndexes.Current.Value];
            using (Stream contentOpfStream = OpenFile(package.GetPath()))
            {
                var xmlReaderSettings = new XmlReaderSettings();
                xmlReaderSettings.ProhibitDtd = false;
                xmlReaderSettings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(contentOpfStream, xmlReaderSettings))
                {
                    while (!reader.EOF && reader.LocalName != "metadata" && reader.Depth == 0) reader.Read();
                    data.AddRange(ReadMetadata(reader));
                }
            }
        }
        return data;
    }

    /// <summary>
    /// Creates metadata headers dictionary
    /// </summary>
    /// <returns>Dictionary of headers</returns>
    private static Dictionary<string, string> CreateMetadataHeaders()
    {
        // Keys are upper-cased Dublin Core local names, and values are the names reported to
        // callers. Elements not listed here are dropped.
        return new Dictionary<string, string>() {
            {"TITLE", "title"},
            {"LANGUAGE", "language"},
            {"CREATOR", "author"},
            {"DATE", "published-date"},
            {"DESCRIPTION", "description"},
            {"PUBLISHER", "publisher"},
            {"RIGHTS", "copyrights"},
            {"SUBJECT", "subject"}
        };
    }

    /// <summary>
    /// Parses ncx document
    /// </summary>
    /// <param name="reader">Xml reader</param>
    /// <param name="files">Document content paths</param>
    /// <param name="basePath">Path to document package</param>
    /// <returns>List of document TOC items</returns>
    private static IList<TocItem> ReadNcx(XmlReader reader, IList<string> files, string basePath)
    {
        try
        {
            // This moves to the first navPoint. NavTocReader starts reading from there.
            while (reader.Read() && reader.Name != "navPoint")
                ;
            return NavTocReader.ReadToc(reader, files, basePath);
        }
        catch (XmlException)
        {
            // Malformed XML or a parser error yields an empty TOC for this publication instead of
            // failing the whole call.
            return new TocItem[0];
        }
        catch (GalnoRasParserException)
        {
            return new TocItem[0];
        }
    }

    /// <summary>
    /// Parses manifest node of OPF document
    /// </summary>
    /// <param name="reader">Xml reader at "manifest" node</param>
    /// <param name="basePath">OPF document path</param>
    /// <returns>Returns manifest items dictionary</returns>
    private static Dictionary<string, string> ReadManifest(XmlReader reader, string basePath)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();
        // Depth above 1 means a child of manifest. Leaving manifest ends the loop, leaving the
        // reader on the following node.
        while (reader.Read() && reader.Depth > 1)
        {
            if (reader.IsStartElement() || reader.IsEmptyElement)
            {
                // Only XHTML items are kept, so spine entries pointing at images, styles or other
                // media are dropped later.
                if (string.Compare(reader.LocalName, "item", true, CultureInfo.CurrentCulture) == 0 &&
                   string.Compare(reader.GetAttribute("media-type"), "application/xhtml+xml", true, CultureInfo.CurrentCulture) == 0)
                {
                    string href = reader.GetAttribute("href");
                    // Paths are made relative to the archive by prefixing the OPF folder, e.g. OPF
                    // "OEBPS/content.opf" with href "ch1.xhtml" gives "OEBPS\ch1.xhtml". A
                    // repeated id keeps the last href.
                    result[reader.GetAttribute("id")] = Path.Combine(basePath, href);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Parses "spine" node of OPF document
    /// </summary>
    /// <param name="reader">Xml reader at "spine" node</param>
    /// <param name="manifest">Manifest items dictionary</param>
    /// <returns>Returns spine items list</returns>
    private static List<string> ReadSpine(XmlReader reader, Dictionary<string, string> manifest)
    {
        // A spine read before any manifest yields an empty reading order.
        if (manifest == null) return new List<string>();

        List<string> result = new List<string>();
        while (reader.Read() && reader.Depth > 1)
        {
            if (reader.IsStartElement() || reader.IsEmptyElement)
            {
                if (string.Compare(reader.LocalName, "itemref", true, CultureInfo.CurrentCulture) == 0)
                {
                    string idRef = reader.GetAttribute("idref");
                    // Itemrefs whose id is not among the kept XHTML items are skipped, so the list
                    // can be shorter than the spine.
                    if (manifest.ContainsKey(idRef))
                    {
                        result.Add(manifest[idRef]);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Finalizes metadata headers
    /// </summary>
    /// <param name="builder">Metodata values dictionary</param>
    /// <returns></returns>
    private static IList<MetadataItem> BuildMetadata(Dictionary<string, StringBuilder> builder)
    {
        List<MetadataItem> result = new List<MetadataItem>();
        foreach (KeyValuePair<string, StringBuilder> pair in builder)
        {
            string headerName = pair.Key.ToUpperInvariant();
            // A dc element with no entry in MetadataHeaders produces no item.
            string header = MetadataHeaders.ContainsKey(headerName) ? MetadataHeaders[headerName] : null;
            if (header != null)
            {
                result.Add(new MetadataItem(header, pair.Value.ToString()));
            }
        }
        return result;
    }

    /// <summary>
    /// Adds multiline feature to metodata header builder
    /// </summary>
    /// <param name="builder">Metodata values dictionary</param>
    /// <param name="key">Metadata header</param>
    /// <returns></returns>
    private static void AppendLineIfNotEmpty(Dictionary<string, StringBuilder> builder, string key)
    {
        if (builder[key].Length > 0)
        {
            // Repeated elements are joined one per line, e.g. two dc:creator values "A" and "B"
            // become "A", a newline, then "B" under "author".
            builder[key].AppendLine();
        }
    }

    /// <summary>
    /// Initializes metadata header builder
    /// </summary>
    /// <param name="builder">Metodata values dictionary</param>
    /// <param name="key">Metadata header</param>
    /// <returns></returns>
    private static void EnsureBuilder(Dictionary<string, StringBuilder> builder, string key)
    {
        if (!builder.ContainsKey(key))
        {
            builder[key] = new StringBuilder();
        }
    }

    /// <summary>
    /// IDisposable implemetation
    /// </summary>
    /// <param name="disposing">Internal use only</param>
    private void Dispose(bool disposing)
    {
        // Setting archive to null makes repeated Dispose calls do nothing.
        if (disposing == true && archive != null)
        {
            archive.Dispose();
            archive = null;
        }
    }

    /// <summary>
    /// Reads container.xml and OPF files
    /// </summary>
    private void ReadContainer()
    {
        string opfPath = null;
        IList<PageModel> packages = new List<PageModel>();

        using (Stream containerStream = OpenFile("META-INF/CONTAINER.XML"))
        using (XmlReader reader = XmlReader.Create(containerStream))
        {
            while (reader.Read())
            {
                if (reader.IsStartElement() || reader.IsEmptyElement)
                {
                    // Each rootfile in container.xml is a separate publication, kept in document
                    // order.
                    if (string.Compare(reader.Name, "rootfile", true, CultureInfo.CurrentCulture) == 0)
                    {
                        string path = reader.GetAttribute("full-path");
                        opfPath = path;
                        PageModel package = ReadPackage(opfPath);
                        // An OPF without a spine returns null and is left out, so indexes only
                        // cover publications that have one.
                        if (package != null) packages.Add(package);
                    }
                }
            }
        }

        packageList = new ReadOnlyCollection<PageModel>(packages);
    }

    /// <summary>
    /// Reads OPF document
    /// </summary>
    /// <param name="path">OPF document path</param>
    private PageModel ReadPackage(string path)
    {
        string basePath = Path.GetDirectoryName(path);
        var xmlReaderSettings = new XmlReaderSettings();
        xmlReaderSettings.ProhibitDtd = false;
        xmlReaderSettings.XmlResolver = null;
        using (Stream opfStream = OpenFile(path))
        using (XmlReader reader = XmlReader.Create(opfStream, xmlReaderSettings))
        {
            Dictionary<string, string> manifest = null;
            while (reader.Read())
            {
                // Depth 1 means a direct child of the package root. Manifest must come before
                // spine, or the reading order is empty.
                if (reader.Depth == 1)
                {
                    if (string.Compare(reader.LocalName, "manifest", true, CultureInfo.CurrentCulture) == 0)
                    {
                        manifest = ReadManifest(reader, basePath);
                    }

                    if (string.Compare(reader.LocalName, "spine", true, CultureInfo.CurrentCulture) == 0)
                    {
                        // The spine ends the scan. Anything after it in the OPF is not read.
                        return new PageModel(path, ReadSpine(reader, manifest));
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Parses OPF metadata
    /// </summary>
    /// <param name="reader">Xml reader at "package" node</param>
    /// <returns>Returns document metadata items list</returns>
    private IList<MetadataItem> ReadMetadata(XmlReader reader)
    {
        Dictionary<string, StringBuilder> values = new Dictionary<string, StringBuilder>();
        string headerName = null;
        // The scan stops when the reader climbs back to the package root.
        while (reader.Read() && reader.Depth > 0)
        {
            // Only elements with the literal "dc" prefix at depth 2, directly under metadata,
            // start a header.
            if (reader.Depth == 2 && reader.NodeType == XmlNodeType.Element && reader.Prefix == "dc")
                headerName = reader.LocalName;

            // Only text directly inside the dc element is collected. Text in nested elements is
            // ignored.
            if (reader.Depth == 3 && headerName != null && reader.NodeType == XmlNodeType.Text)
            {
                EnsureBuilder(values, headerName);
                AppendLineIfNotEmpty(values, headerName);
                values[headerName].Append(reader.Value);
            }

            // Any depth-3 node closes the current header, so only the first child of each dc
            // element can supply a value.
            if (reader.Depth == 3)
                headerName = null;
        }

        return BuildMetadata(values);
    }
}
