/*
 * Detects and opens documents requested as FileFormat.Odg or FileFormat.Otg, held either as a zip
 * archive read through ArchiveReader and EncryptedStreamProvider or as one flat XML document, and
 * builds OdObject trees from their XML. Load passes this instance to TryLoad, which tries the flat
 * form first and then the archive, checks the mime type, and records the source and page size.
 * InitNodeList then selects the page nodes and LoadStyles gathers style nodes into m_stylesList,
 * which the style, attribute and marker lookups search, so Load must run before them. Object
 * readers receive this loader to reach styles, markers and streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.ImageLoadOptions;

/// <summary>
/// Loads OpenDocument graphic documents from zipped or flat XML streams.
/// </summary>
internal sealed class OdDocumentLoader : IDisposable
{
    /// <summary>
    /// Returns the loader's own list, not a copy, so anything a caller adds stays in it.
    /// </summary>
    internal List<XmlAttribute> GetAttributes()
    {
        return m_attributes;
    }

    /// <summary>
    /// Set by TryLoad for archive sources and released by Dispose; it stays null for flat XML
    /// documents, which is why OpenStream serves archives only.
    /// </summary>
    private EncryptedStreamProvider m_odZip;

    /// <summary>
    /// Page nodes selected by InitNodeList; null before Load, which GetObjectCount and LoadObjectAt
    /// treat as no pages.
    /// </summary>
    private XmlNodeList m_dataList;

    /// <summary>
    /// Keyed by the name exactly as passed to GetMarker, while the node lookup trims it, so names
    /// differing only in outer spaces, such as "a " and "a", are parsed and cached separately;
    /// names with no matching node are never cached.
    /// </summary>
    private Dictionary<string, OdMarker> m_markerByNameCache = new Dictionary<string, OdMarker>();

    private List<XmlAttribute> m_attributes = new List<XmlAttribute>();

    /// <summary>
    /// Null until LoadStyles; then the child nodes of the styles document's containers come first,
    /// followed by the content document's, and since every lookup returns the first match, a name
    /// defined in both resolves to the styles document.
    /// </summary>
    private List<XmlNode> m_stylesList;

    private bool m_useExStyle;

    /// <summary>
    /// Local for archive sources and FlatXml for single documents; GetXmlDocument and ReadMetadata
    /// branch on it.
    /// </summary>
    private DocumentKind m_metaType;

    private XmlDocument m_flatXmlDoc;

    /// <summary>
    /// Load options kept through an as-cast, so options of another type leave it null and TryLoad
    /// then uses an empty password.
    /// </summary>
    private OdLoadOptions m_pages;

    private OdGraphicStyle m_graphicStyle;

    /// <summary>
    /// Page width after the read size is multiplied by 39.4 and rounded, as done in both loading
    /// paths.
    /// </summary>
    private int m_documentWidth;

    private int m_documentHeight;

    /// <summary>
    /// Leaves m_pages null, so a later Load gets no options and an empty password.
    /// </summary>
    protected OdDocumentLoader()
    {
    }

    public OdDocumentLoader(LoadOptions loadOptions)
    {
        m_pages = (loadOptions as OdLoadOptions);
    }

    /// <summary>
    /// Filled by LoadStyles from the attributes collected for one fixed style name.
    /// </summary>
    internal OdGraphicStyle GraphicStyle
    {
        get
        {
            return m_graphicStyle;
        }

        set
        {
            m_graphicStyle = value;
        }
    }

    internal int PageWidth
    {
        get
        {
            return m_documentWidth;
        }

        set
        {
            m_documentWidth = value;
        }
    }

    internal int PageHeight
    {
        get
        {
            return m_documentHeight;
        }

        set
        {
            m_documentHeight = value;
        }
    }

    /// <summary>
    /// Get the count of pages (lists of objects into content.xml of OD)
    /// </summary>
    /// <returns>Count of pages</returns>
    internal int GetObjectCount()
    {
        // Zero both before Load and when the selection found no pages.
        if (m_dataList == null)
        {
            return 0;
        }
        return m_dataList.Count;
    }

    /// <summary>
    /// Dispose
    /// </summary>
    public void Dispose()
    {
        // Only an archive source holds a disposable provider; a flat XML document needs no
        // release.
        if (m_odZip != null)
        {
            m_odZip.Dispose();
        }
    }

    /// <summary>
    /// Reads the page layout descriptions of the archive
    /// </summary>
    /// <param name="archiveReader">The archive reader</param>
    /// <returns>The page layouts</returns>
    public static List<DocumentInfo> ReadPageLayouts(ArchiveReader archiveReader)
    {
        // An archive without this entry yields an empty list, never null.
        if (!archiveReader.ContainsEntry(StringTable.GetString(1522719518)))
        {
            return new List<DocumentInfo>();
        }
        DocumentInfo documentInfo;
        XmlNodeList layoutNodeList;
        XmlNamespaceManager xmlNamespaceManager;
        XmlNode propertiesNode;
        XmlNode pageNode;
        Stream stream = archiveReader.GetEntryStream(StringTable.GetString(1522719518));
        // The entry stream is rewound before parsing and disposed by the using block right after;
        // with XmlResolver set to null the parser fetches no external resources.
        stream.Position = 0L;
        XmlDocument xmlDocument = new XmlDocument()
        {
            XmlResolver = null
        };
        using (stream)
        {
            xmlDocument.Load(stream);
        }
        List<DocumentInfo> list;
        XmlNode keywordsNode;
        // GetXmlNodeList uses its own namespace manager, so the same prefix and namespace are
        // registered again below for the relative queries on each layout node.
        layoutNodeList = GetXmlNodeList(xmlDocument, StringTable.GetString(1522719730), StringTable.GetString(1522719715), StringTable.GetString(1522719674));
        list = new List<DocumentInfo>();
        xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
        xmlNamespaceManager.AddNamespace(StringTable.GetString(1522719730), StringTable.GetString(1522719715));
        // Every layout node yields one DocumentInfo with its title; the other fields are filled
        // only when the properties child exists.
        foreach (XmlNode layoutNode in layoutNodeList)
        {
            documentInfo = new DocumentInfo();
            documentInfo.SetTitle(OdXmlParser.ReadStringAttribute(layoutNode.Attributes, StringTable.GetString(1522719646)));
            propertiesNode = layoutNode.SelectSingleNode(StringTable.GetString(1522719345), xmlNamespaceManager);
            if (propertiesNode != null)
            {
                keywordsNode = propertiesNode.SelectSingleNode(StringTable.GetString(1522719315), xmlNamespaceManager);
                pageNode = propertiesNode.SelectSingleNode(StringTable.GetString(1522719287), xmlNamespaceManager);

                // The author is a fixed string, not read from the XML.
                documentInfo.SetAuthor(StringTable.GetString(1522719254));
                if (keywordsNode != null)
                {
                    documentInfo.SetKeywords(OdXmlParser.ReadStringAttribute(keywordsNode.Attributes, StringTable.GetString(1522719237)));
                }
                if (pageNode != null)
                {
                    // The float attribute is truncated by the cast, so 3.7 becomes 3.
                    documentInfo.SetPageCount((int)OdXmlParser.ReadFloatAttribute(pageNode.Attributes, StringTable.GetString(1522719456), string.Empty));
                    documentInfo.SetSubject(OdXmlParser.ReadStringAttribute(pageNode.Attributes, StringTable.GetString(1522719425)));
                }

                // Only layouts that have the properties child are marked locked.
                documentInfo.SetLocked(true);
            }

            list.Add(documentInfo);
        }

        return list;
    }

    /// <summary>
    /// Get an array of object from index 
    /// </summary>
    /// <param name="index">index</param>
    /// <returns>Array of objects or null</returns>
    public OdObject[] LoadObjectAt(int index)
    {
        // Null here, and for an index past the end, distinguishes a missing page from an empty
        // array.
        if (m_dataList == null)
        {
            return null;
        }
        // With 3 pages, index 3 gives 2 < 3 and returns null, while index 2 is read.
        if (m_dataList.Count - 1 < index)
        {
            return null;
        }
        List<OdObject> list = new List<OdObject>();
        XmlNode xmlNode = m_dataList[index];
        // The factory may yield no object for the node name; the result is then an empty array,
        // and otherwise it holds exactly one object, read with this loader so nested content can
        // reach styles and markers.
        OdObject odObject = OdObjectFactory3.CreateObject(xmlNode.Name, null);
        if (odObject != null)
        {
            OdObjectFactory2.Create(odObject).Read(this, odObject, xmlNode);
            list.Add(odObject);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Reads graphic objects
    /// </summary>
    /// <param name="nodeList"></param>
    /// <param name="data">Data holder</param>
    /// <param name="owner">Parent node</param>
    public void LoadChildren(XmlNodeList nodeList, List<OdObject> data, OdObject owner)
    {
        OdObject odObject = null;
        foreach (XmlNode item in nodeList)
        {
            // Text nodes always become OdText; other nodes go to the factory with owner as their
            // parent, unrecognised ones are skipped, and results are appended to data in document
            // order without clearing it first.
            odObject = ((item.NodeType != XmlNodeType.Text) ? OdObjectFactory3.CreateObject(item.Name, owner) : new OdText());
            if (odObject != null)
            {
                OdObjectFactory2.Create(odObject).Read(this, odObject, item);
                data.Add(odObject);
            }
        }
    }

    /// <summary>
    /// Checks the stream for a supported document and optionally initializes the loader from it
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="reqestedType"></param>
    /// <param name="odCore"></param>
    /// <param name="loadOptions"></param>
    internal static bool TryLoad(Stream stream, FileFormat reqestedType, OdDocumentLoader odCore, LoadOptions loadOptions)
    {
        // The flat XML check restores the stream position, so the archive attempt below reads from
        // the same starting point.
        if (LoadFlatXmlFromStream(stream, reqestedType, odCore))
        {
            return true;
        }
        // A stream that is not a readable archive fails here.
        ArchiveReader archiveReader = new ArchiveReader(stream);
        if (!archiveReader.IsLoaded())
        {
            return false;
        }
        Stream stream2 = null;
        string mimeType;
        byte[] array;
        OdLoadOptions odLoadOptions;
        EncryptedStreamProvider streamProvider;
        string text;
        // Page layouts are read before the provider is built because the provider takes them along
        // with the password.
        List<DocumentInfo> pageLayouts = ReadPageLayouts(archiveReader);
        odLoadOptions = (loadOptions as OdLoadOptions);
        // Without OdLoadOptions the password is empty.
        string password = (odLoadOptions != null) ? odLoadOptions.Password : string.Empty;
        streamProvider = new EncryptedStreamProvider(archiveReader, pageLayouts, password);
        text = StringTable.GetString(1522719421);
        bool hasStyles = archiveReader.ContainsEntry(StringTable.GetString(1522719394));
        // A styles entry alone counts as a document even when the content entry is absent; both a
        // document entry and the mime type entry are required.
        bool hasDocument = hasStyles || archiveReader.ContainsEntry(StringTable.GetString(1522719389));
        bool hasMimeType = archiveReader.ContainsEntry(text);
        if (!hasDocument || !hasMimeType)
        {
            return false;
        }
        mimeType = string.Empty;
        // The whole mime type entry is read into a byte array and decoded as UTF-8, and the entry
        // stream is disposed in the finally block even if reading throws.
        stream2 = archiveReader.GetEntryStream(text);
        try
        {
            stream2.Position = 0L;
            array = new byte[stream2.Length];
            stream2.Read(array, 0, array.Length);
            mimeType = Encoding.UTF8.GetString(array);
        }
        finally
        {
            if (stream2 != null)
            {
                stream2.Dispose();
            }
        }
        // Any requested format other than Odg or Otg fails, as does a mime type that differs from
        // the one expected for the requested format.
        if (reqestedType == FileFormat.Odg)
        {
            if (mimeType != StringTable.GetString(1522719375))
            {
                return false;
            }
        }
        else if (reqestedType == FileFormat.Otg)
        {
            if (mimeType != StringTable.GetString(1522718041))
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        float width = 0f;
        float height = 0f;
        // When the styles entry is absent the size check is skipped, the result is true and width
        // and height stay 0, so both page dimensions become 0.
        bool num = !hasStyles || GetSizes(streamProvider, out width, out height);
        // A null odCore only tests the stream; the result is returned without keeping the
        // provider.
        if (odCore != null)
        {
            // For example a width of 21 gives 827.4, rounded to 827, and a height of 29.7 gives
            // 1170.18, rounded to 1170.
            odCore.PageWidth = (int)Math.Round((width * 39.4f));
            odCore.PageHeight = (int)Math.Round((height * 39.4f));
            odCore.m_metaType = DocumentKind.Local;
            odCore.m_odZip = streamProvider;
        }
        return num;
    }

    private static bool LoadFlatXmlFromStream(Stream stream, FileFormat reqestedType, OdDocumentLoader odCore)
    {
        long position = 0L;
        try
        {
            position = stream.Position;
            // startPosition carries the byte offset past the first match into the second search;
            // position is restored in the finally block, so the caller's stream is back where it
            // started whatever the outcome.
            long startPosition = position;
            // The first marker must begin at the first non-control character read, while the
            // second may follow after any other text.
            if (!IsTextPresented(stream, StringTable.GetString(1522717970), true, ref startPosition))
            {
                return false;
            }
            if (!IsTextPresented(stream, StringTable.GetString(1522717961), false, ref startPosition))
            {
                return false;
            }
            position = stream.Position;
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            // Any parse failure, like every other exception here, ends in the catch and returns
            // false.
            xmlDocument.Load(stream);
            // The document element is taken as the root.
            XmlNode xmlNode = xmlDocument.DocumentElement;
            if (xmlNode == null)
            {
                return false;
            }
            // A root element lacking this attribute makes the indexer return null, so reading
            // Value throws and the catch returns false.
            if (xmlNode.Attributes[StringTable.GetString(1522718182)].Value == StringTable.GetString(1522718163))
            {
                string value = xmlNode.Attributes[StringTable.GetString(1522718120)].Value;
                if (reqestedType == FileFormat.Odg)
                {
                    if (value != StringTable.GetString(1522719375))
                    {
                        return false;
                    }
                }
                else if (reqestedType == FileFormat.Otg)
                {
                    if (value != StringTable.GetString(1522718041))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                float width;
                float height;
                // odCore is filled in even when this is false; TryLoad then goes on to the archive
                // attempt, while Load still proceeds because m_flatXmlDoc is set.
                bool result = GetSizes(xmlDocument, out width, out height);
                if (odCore != null)
                {
                    odCore.PageWidth = (int)Math.Round((width * 39.4f));
                    odCore.PageHeight = (int)Math.Round((height * 39.4f));
                    odCore.m_metaType = DocumentKind.FlatXml;
                    odCore.m_flatXmlDoc = xmlDocument;
                }
                return result;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            stream.Position = position;
        }
    }

    /// <summary>
    /// Loads the document and initializes its node lists
    /// </summary>
    /// <returns></returns>
    internal bool Load(Stream imageStream, FileFormat reqestedType)
    {
        // The result of TryLoad is ignored; once a document is set up, success is judged only by
        // whether any page nodes were found.
        TryLoad(imageStream, reqestedType, this, m_pages);
        if (m_odZip == null && m_flatXmlDoc == null)
        {
            return false;
        }
        // Page nodes and styles are prepared here; false means the content document is missing or
        // holds no pages.
        return InitNodeList();
    }

    /// <summary>
    /// Collects the attributes of a style and its parent styles
    /// </summary>
    /// <param name="style">Style name</param>
    /// <param name="attrList">Target attribute list</param>
    /// <param name="scope">Attribute scope</param>
    internal void CollectAttributes(string style, List<XmlAttribute> attrList, AttributeScope scope)
    {
        XmlNamespaceManager nsmgr = null;
        string namespaceLink = StringTable.GetString(1522718086);
        string namespaceName = StringTable.GetString(1522717788);
        // An empty style list returns without touching attrList; m_stylesList must already be
        // filled by Load, because a null list would throw here.
        if (m_stylesList.Count > 0)
        {
            // The namespace manager is built over the name table of the first style node's
            // document.
            nsmgr = new XmlNamespaceManager(m_stylesList[0].OwnerDocument.NameTable);
            nsmgr.AddNamespace(namespaceName, namespaceLink);
        }
        else
        {
            return;
        }
        this.CollectAttributes(style, attrList, nsmgr, scope);
    }

    /// <summary>
    /// Retrieves style node by name
    /// </summary>
    /// <param name="style"></param>
    /// <param name="styleName"></param>
    /// <returns></returns>
    internal XmlNode FindStyleNode(string style, string styleName)
    {
        // Linear search in list order, so the styles document's nodes win over the content
        // document's; null when no node carries the value.
        foreach (XmlNode stylesNode in m_stylesList)
        {
            if (OdXmlParser.ReadStringAttribute(stylesNode.Attributes, style) == styleName)
            {
                return stylesNode;
            }
        }
        return null;
    }

    /// <summary>
    /// Loads a marker by its name
    /// </summary>
    /// <param name="markerName"></param>
    /// <returns></returns>
    internal OdMarker GetMarker(string markerName)
    {
        // Only nodes actually found are cached; the new marker has no owner and is read with this
        // loader.
        if (!m_markerByNameCache.ContainsKey(markerName))
        {
            XmlNode node = RetrieveMarkerNode(markerName);
            if (node != null)
            {
                OdMarker odMarker = new OdMarker(null);
                OdObjectFactory2.Create(odMarker).Read(this, odMarker, node);
                m_markerByNameCache.Add(markerName, odMarker);
                return odMarker;
            }
            return null;
        }

        return m_markerByNameCache[markerName];
    }

    /// <summary>
    /// Retrieves a stream by name
    /// </summary>
    /// <param name="name">Stream name</param>
    /// <returns>Stream</returns>
    internal Stream OpenStream(string name)
    {
        // Works only for archive sources, since m_odZip is set only there.
        return m_odZip.OpenStream(name);
    }

    /// <summary>
    /// Returns the meta datas
    /// </summary>
    /// <returns></returns>
    internal OdMetadata ReadMetadata()
    {
        // An empty result is returned on every failure path and exceptions are swallowed, so
        // callers always get an object, possibly partly filled.
        OdMetadata result = new OdMetadata(null);
        try
        {
            XmlNodeList xmlNodeList;
            if (m_metaType == DocumentKind.Local)
            {
                xmlNodeList = GetXmlNodeList(m_odZip, StringTable.GetString(1522717760), StringTable.GetString(1522717745), StringTable.GetString(1522718163), StringTable.GetString(1522717732));
                // Both branches read the second matched node, index 1; the archive branch returns
                // the empty result when fewer than two matched.
                if (xmlNodeList.Count < 2)
                {
                    return result;
                }
            }
            else
            {
                xmlNodeList = GetXmlNodeList(m_flatXmlDoc, StringTable.GetString(1522717745), StringTable.GetString(1522718163), StringTable.GetString(1522717719));
            }
            new OdMetadataLoader().Read(this, result, xmlNodeList[1]);
            return result;
        }
        catch
        {
            return result;
        }
    }

    /// <summary>
    /// Gets an XmlDocument from an input stream
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private XmlDocument GetXmlDocument(string name)
    {
        // A flat document is returned for every name, so the content and styles lookups read the
        // same document.
        if (m_metaType == DocumentKind.FlatXml)
        {
            return m_flatXmlDoc;
        }
        // Each archive call parses the entry again into a new XmlDocument; an absent entry gives
        // null.
        if (m_odZip.FileExists(name))
        {
            using (Stream streamByName = m_odZip.OpenStream(name))
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(streamByName);
                return xmlDocument;
            }
        }
        return null;
    }

    /// <summary>
    /// Initializes the node lists
    /// </summary>
    /// <returns></returns>
    private bool InitNodeList()
    {
        XmlDocument xmlDocument = GetXmlDocument(StringTable.GetString(1522719389));
        if (xmlDocument == null)
        {
            return false;
        }
        // The page list is set before LoadStyles runs, and styles are loaded even when no pages
        // matched.
        m_dataList = GetXmlNodeList(xmlDocument, StringTable.GetString(1522717699), StringTable.GetString(1522717940), StringTable.GetString(1522717900));
        LoadStyles();
        return m_dataList.Count > 0;
    }

    /// <summary>
    /// Loads and retrieves a marker node by its name
    /// </summary>
    /// <param name="markerName"></param>
    /// <returns></returns>
    private XmlNode RetrieveMarkerNode(string markerName)
    {
        // Outer spaces are trimmed before the comparison against one fixed attribute; the first
        // matching style node is returned.
        markerName = markerName.Trim();
        foreach (XmlNode stylesNode in m_stylesList)
        {
            if (OdXmlParser.ReadStringAttribute(stylesNode.Attributes, StringTable.GetString(1522718733)) == markerName)
            {
                return stylesNode;
            }
        }
        return null;
    }

    /// <summary>
    /// Loads the styles
    /// </summary>
    private void LoadStyles()
    {
        // A new list each call keeps repeated loads from stacking up style nodes.
        m_stylesList = new List<XmlNode>();
        // The styles document is optional, but the content document read next is not, and
        // InitNodeList has already checked that it exists.
        XmlDocument xmlDocument = GetXmlDocument(StringTable.GetString(1522719394));
        if (xmlDocument != null)
        {
            InitStyles(GetXmlNodeList(xmlDocument, StringTable.GetString(1522717745), StringTable.GetString(1522718163), StringTable.GetString(1522717886)));
        }
        xmlDocument = GetXmlDocument(StringTable.GetString(1522719389));
        InitStyles(GetXmlNodeList(xmlDocument, StringTable.GetString(1522717745), StringTable.GetString(1522718163), StringTable.GetString(1522717844)));
        List<XmlAttribute> attrsList = new List<XmlAttribute>();
        // This must follow both InitStyles calls, because CollectAttributes searches m_stylesList.
        CollectAttributes(StringTable.GetString(1522718580), attrsList, AttributeScope.Element);
        m_graphicStyle = OdStyleParser.ReadGraphicStyle(attrsList, null, this);
    }

    private void InitStyles(XmlNodeList children)
    {
        // An empty selection adds nothing; otherwise the direct children of every container are
        // appended in document order, whatever their node type.
        if (children.Count <= 0)
        {
            return;
        }
        foreach (XmlNode item in children)
        {
            for (int i = 0; i < item.ChildNodes.Count; i++)
            {
                m_stylesList.Add(item.ChildNodes[i]);
            }
        }
    }

    private static bool GetSizes(EncryptedStreamProvider document, out float width, out float height)
    {
        width = 0f;
        height = 0f;
        // Without a styles entry this path falls back to 21 by 29.7 and succeeds.
        if (document.FileExists(StringTable.GetString(1522719394)))
        {
            // Only the first matched layout node is read; with none, false is returned with both
            // sizes 0.
            XmlNodeList xmlNodeList = GetXmlNodeList(document, StringTable.GetString(1522719394), StringTable.GetString(1522717788), StringTable.GetString(1522718086), StringTable.GetString(1522718565));
            if (xmlNodeList.Count <= 0)
            {
                return false;
            }
            width = OdXmlParser.ReadFloatAttribute(xmlNodeList[0].Attributes, StringTable.GetString(1522718528), StringTable.GetString(1522925908));
            height = OdXmlParser.ReadFloatAttribute(xmlNodeList[0].Attributes, StringTable.GetString(1522718524), StringTable.GetString(1522925908));
        }
        else
        {
            width = 21.0f;
            height = 29.7f;
        }
        // Success requires both sizes above zero, so a zero or negative value in either yields
        // false.
        return width > 0f && height > 0f;
    }

    private static bool GetSizes(XmlDocument document, out float width, out float height)
    {
        // The defaults survive only when no layout node matches, and false is then returned, so
        // LoadFlatXmlFromStream still sets the page to 827 by 1170 while reporting failure.
        width = 21f;
        height = 29.7f;
        XmlNodeList xmlNodeList = GetXmlNodeList(document, StringTable.GetString(1522717788), StringTable.GetString(1522718086), StringTable.GetString(1522718565));
        if (xmlNodeList.Count <= 0)
        {
            return false;
        }
        width = OdXmlParser.ReadFloatAttribute(xmlNodeList[0].Attributes, StringTable.GetString(1522718528), StringTable.GetString(1522925908));
        height = OdXmlParser.ReadFloatAttribute(xmlNodeList[0].Attributes, StringTable.GetString(1522718524), StringTable.GetString(1522925908));
        return width > 0f && height > 0f;
    }

    private static XmlNodeList GetXmlNodeList(EncryptedStreamProvider odDoc, string name, string namespaceName, string namespaceLink, string xpath)
    {
        // The entry stream is disposed once parsed; each call reopens and reparses the entry.
        using (Stream stream = odDoc.OpenStream(name))
        {
            return GetXmlNodeList(stream, namespaceName, namespaceLink, xpath);
        }
    }

    private static XmlNodeList GetXmlNodeList(Stream stream, string namespaceName, string namespaceLink, string xpath)
    {
        XmlDocument xmlDocument = new XmlDocument()
        {
            XmlResolver = null
        };
        xmlDocument.Load(stream);
        return GetXmlNodeList(xmlDocument, namespaceName, namespaceLink, xpath);
    }

    private static XmlNodeList GetXmlNodeList(XmlDocument odDoc, string namespaceName, string namespaceLink, string xpath)
    {
        // A document without a root element yields null rather than an empty list.
        if (odDoc.DocumentElement == null)
        {
            return null;
        }
        XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(odDoc.NameTable);
        // The prefix is bound for this query only, and the XPath runs relative to the root
        // element.
        xmlNamespaceManager.AddNamespace(namespaceName, namespaceLink);
        return odDoc.DocumentElement.SelectNodes(xpath, xmlNamespaceManager);
    }

    private void CollectAttributes(string style, List<XmlAttribute> attrList, XmlNamespaceManager nsmgr, AttributeScope scope)
    {
        string nameAttribute = StringTable.GetString(1522718507);
        string text = StringTable.GetString(1522718490);
        // Scans the style list for the first node whose name attribute equals style.
        foreach (XmlNode stylesNode in m_stylesList)
        {
            if (OdXmlParser.ReadStringAttribute(stylesNode.Attributes, nameAttribute) != style)
            {
                continue;
            }
            XmlNodeList xmlNodeList = stylesNode.SelectNodes(text, nsmgr);
            XmlAttributeCollection xmlAttributeCollection = null;
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                xmlAttributeCollection = xmlNodeList[0].Attributes;
            }
            // A matching node whose query finds no attributes is skipped, and the search continues
            // with the next node of the same name.
            if (xmlAttributeCollection == null)
            {
                continue;
            }
            for (int i = 0; i < xmlAttributeCollection.Count; i++)
            {
                string name = xmlAttributeCollection[i].Name;
                bool flag = false;
                foreach (XmlAttribute item in attrList)
                {
                    if (name == item.Name)
                    {
                        flag = true;
                        break;
                    }
                }
                // An attribute is added only when no attribute of that name is in the list yet, so
                // values collected first win; for a child with A and a parent with A and B, the
                // list ends with the child's A and the parent's B.
                if (!flag)
                {
                    attrList.Add(xmlAttributeCollection[i]);
                    AddNodeAttributes(stylesNode, attrList, scope);
                }
            }
            // After the node's own attributes, the parent style named by this attribute is
            // collected recursively, and the scan stops either way.
            string text2 = OdXmlParser.ReadStringAttribute(stylesNode.Attributes, StringTable.GetString(1522718472));
            if (!string.IsNullOrEmpty(text2))
            {
                CollectAttributes(text2, attrList, nsmgr, scope);
                break;
            }

            break;
        }
    }

    private void AddNodeAttributes(XmlNode node, List<XmlAttribute> attrList, AttributeScope scope)
    {
        foreach (XmlNode childNode in node.ChildNodes)
        {
            // Nodes with no attribute collection, such as text nodes, are skipped along with their
            // subtrees, and unless scope is All so are children with one fixed name; all others
            // contribute every attribute, depth first.
            if (childNode.Attributes != null && (scope == AttributeScope.All || !(childNode.Name == StringTable.GetString(1522718702))))
            {
                foreach (XmlAttribute attribute in childNode.Attributes)
                {
                    attrList.Add(attribute);
                }
                AddNodeAttributes(childNode, attrList, scope);
            }
        }
    }

    private static bool IsTextPresented(Stream istream, string txt, bool withStartSpace, ref long startPosition)
    {
        int num;
        char[] array;
        int num2;
        long position = istream.Position;
        long num3 = startPosition;
        try
        {
            // A new UTF-8 StreamReader reads from startPosition one character at a time until the
            // first character of txt turns up, then reads the remaining Length - 1 characters in
            // one call and compares the whole string.
            istream.Position = startPosition;
            StreamReader streamReader = new StreamReader(istream, Encoding.UTF8);
            num2 = 1;
            num = 0;
            char c = txt[0];
            array = new char[txt.Length];
            while (streamReader.Read(array, num, num2) == num2)
            {
                // The byte offset grows by the UTF-8 size of the characters read, not by the
                // reader's buffered position, and is written back to startPosition in the finally
                // block, where the stream position is also restored.
                num3 += Encoding.UTF8.GetByteCount(array, num, num2);
                if (num == 0)
                {
                    if (!IsValid(array[0]))
                    {
                        continue;
                    }
                    // Whitespace counts as valid, so with withStartSpace true even a leading space
                    // fails; with it false other characters are passed over. For txt "ab" and
                    // input "xab", false finds the match and true returns false at 'x'.
                    if (array[0] != c)
                    {
                        if (!withStartSpace)
                        {
                            continue;
                        }
                        return false;
                    }
                    // For a one-character txt the next read asks for zero characters, returns 0
                    // and so still reaches the comparison.
                    num2 = txt.Length - 1;
                    num = 1;
                }
                else if (num == 1)
                {
                    // Once the first character has matched, the outcome is decided by the
                    // characters read in this one call.
                    return new string(array) == txt;
                }
            }
            // Running out of input before a full match gives false.
            return false;
        }
        catch
        {
            return false;
        }
        finally
        {
            startPosition = num3;
            istream.Position = position;
        }
    }

    private static bool IsValid(char ch)
    {
        // Letters, digits, punctuation, symbols and whitespace count; control and format
        // characters are passed over while scanning.
        return char.IsLetterOrDigit(ch) || char.IsPunctuation(ch) || char.IsSymbol(ch) || char.IsWhiteSpace(ch);
    }
}
