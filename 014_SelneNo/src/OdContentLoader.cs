/*
 * Opens a graphics document given either as one flat XML stream or as an archive of XML entries,
 * and serves its pages, styles, markers and metadata. TryLoad tries the flat form first and then
 * the archive form, checking the document type against the requested format and reading the page
 * size. When it is given an instance, it stores the scaled size, the content type and the parsed
 * document or entry provider. CanLoad then runs LoadPages, which selects the page nodes and builds
 * the flat styles list in LoadStyles. Page, marker and style lookups read that shared state, so
 * CanLoad must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Newtonsoft.Json;
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.ImageLoadOptions;

/// <summary>
/// Only members marked JsonProperty are serialized; defaultStyle, pageWidth and pageHeight travel
/// through their properties.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class OdContentLoader : IDisposable
{
    /// <summary>
    /// Set only by the archive path of TryLoad and null for a flat document, which Dispose allows
    /// for.
    /// </summary>
    [JsonProperty] private ArchiveEntryProvider fileReader;
    /// <summary>
    /// Null until LoadPages runs; GetPageCount then reports 0 and GetPageObjects returns null.
    /// </summary>
    [JsonProperty] private XmlNodeList pages;
    /// <summary>
    /// Flat list of style nodes built by LoadStyles; it is null before then, so every style lookup
    /// needs LoadStyles to have run.
    /// </summary>
    [JsonProperty] private List<XmlNode> styles;
    [JsonProperty] private bool styleXmlExists;
    [JsonProperty] private DocumentContentType contentType;
    /// <summary>
    /// Set only by the flat path; when contentType is Odf, LoadXmlDocument returns it for every
    /// entry name.
    /// </summary>
    [JsonProperty] private XmlDocument XmlDoc;
    /// <summary>
    /// Cache for GetMarker, keyed by the name exactly as passed in, without trimming.
    /// </summary>
    [JsonProperty] Dictionary<string, OdMarker> markers = new Dictionary<string, OdMarker>();
    [JsonProperty] List<XmlAttribute> style = new List<XmlAttribute>();
    /// <summary>
    /// Parameterless constructor for JSON deserialization, which leaves loadOptions null.
    /// </summary>
    [JsonConstructor] protected OdContentLoader() { }
    /// <summary>
    /// loadOptions becomes null when the options are not OdLoadOptions, and TryLoad then uses an
    /// empty password.
    /// </summary>
    public OdContentLoader(LoadOptions loadOptions) => this.loadOptions = loadOptions as OdLoadOptions;
    [JsonProperty] OdLoadOptions loadOptions;
    internal List<XmlAttribute> GetStyleAttributes() => this.style;
    [JsonProperty] internal OdGraphicStyle DefaultStyle { get => this.defaultStyle; set => this.defaultStyle = value; }
    OdGraphicStyle defaultStyle;
    [JsonProperty] internal int PageWidth { get => this.pageWidth; set => this.pageWidth = value; }
    int pageWidth;
    [JsonProperty] internal int PageHeight { get => this.pageHeight; set => this.pageHeight = value; }
    int pageHeight;
    internal int GetPageCount() => this.pages == null ? 0 : this.pages.Count;
    public void Dispose() => this.fileReader?.Dispose();
    /// <summary>
    /// Returns an empty list when the entry is absent. Each selected node yields one TextRecordInfo
    /// carrying its font name. Only nodes that have the inner child also get text, style, size and
    /// language and are marked enabled, but every node is added to the list.
    /// </summary>
    public static List<TextRecordInfo> ReadManifestEntries(ArchiveReader dataReader)
    {
        if (!dataReader.ContainsPath(StringDecoder.DecodeString(312999608)))
        {
            return new List<TextRecordInfo>();
        }
        // Setting XmlResolver to null keeps Load from resolving external resources referenced by
        // the XML.
        XmlDocument xmlDocument = new XmlDocument { XmlResolver = null };
        using (Stream stream = dataReader.OpenEntry(StringDecoder.DecodeString(312999608)))
        {
            stream.Position = 0;
            xmlDocument.Load(stream);
        }
        XmlNodeList xmlNodeList = SelectXmlNodes(xmlDocument, StringDecoder.DecodeString(312999516), StringDecoder.DecodeString(312999535), StringDecoder.DecodeString(312999444));
        List<TextRecordInfo> entries = new List<TextRecordInfo>();
        // SelectXmlNodes keeps its namespace manager to itself, so the same prefix and URI are
        // registered again here for the relative queries below.
        XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
        xmlNamespaceManager.AddNamespace(StringDecoder.DecodeString(312999516), StringDecoder.DecodeString(312999535));
        foreach (XmlNode xmlNode in xmlNodeList)
        {
            TextRecordInfo fileEntry = new TextRecordInfo();
            fileEntry.SetFontName(SvgTransformParser.ReadAttributeText(xmlNode.Attributes, StringDecoder.DecodeString(312999480)));
            XmlNode xmlNode2 = xmlNode.SelectSingleNode(StringDecoder.DecodeString(312967617), xmlNamespaceManager);
            if (xmlNode2 != null)
            {
                XmlNode xmlNode3 = xmlNode2.SelectSingleNode(StringDecoder.DecodeString(312967679), xmlNamespaceManager);
                XmlNode xmlNode4 = xmlNode2.SelectSingleNode(StringDecoder.DecodeString(312967555), xmlNamespaceManager);
                fileEntry.SetText(StringDecoder.DecodeString(312967584));
                if (xmlNode3 != null)
                {
                    fileEntry.SetStyle(SvgTransformParser.ReadAttributeText(xmlNode3.Attributes, StringDecoder.DecodeString(312967605)));
                }
                if (xmlNode4 != null)
                {
                    // The cast truncates the float toward zero, so 10.8 becomes 10.
                    fileEntry.SetSize((int)SvgTransformParser.ReadFloatAttribute(xmlNode4.Attributes, StringDecoder.DecodeString(312967534), string.Empty));
                    fileEntry.SetLanguage(SvgTransformParser.ReadAttributeText(xmlNode4.Attributes, StringDecoder.DecodeString(312967537)));
                }
                fileEntry.SetIsEnabled(true);
            }
            entries.Add(fileEntry);
        }
        return entries;
    }
    /// <summary>
    /// Returns null when pages are not loaded or index is past the last page. Otherwise it returns
    /// an array holding the single page object, or an empty array when the factory knows no object
    /// for the node name.
    /// </summary>
    public OdObject[] GetPageObjects(int index)
    {
        if (pages == null)
        {
            return null;
        }
        if (pages.Count - 1 < index)
        {
            return null;
        }
        List<OdObject> list = new List<OdObject>();
        XmlNode xmlNode = pages[index];
        OdObject odObject = OdObjectFactory2.CreateObject(xmlNode.Name, null);
        if (odObject != null)
        {
            // Reading is delegated to the codec that OdObjectFactory picks for the object, and
            // that codec is handed this loader along with the node.
            OdObjectFactory.Create(odObject).ReadRecord(this, odObject, xmlNode);
            list.Add(odObject);
        }
        return list.ToArray();
    }
    /// <summary>
    /// Appends one object per child node: text nodes always become OdText, other nodes are created
    /// by name under parent, and nodes for which the factory returns null are skipped. The objects
    /// list is added to, never cleared.
    /// </summary>
    public void ParseChildObjects(XmlNodeList node, List<OdObject> objects, OdObject parent)
    {
        foreach (XmlNode xmlNode in node)
        {
            XmlNode xmlNode2 = xmlNode;
            OdObject odObject = ((xmlNode2.NodeType != XmlNodeType.Text) ? OdObjectFactory2.CreateObject(xmlNode2.Name, parent) : new OdText());
            OdObject obj = odObject;
            if (obj != null)
            {
                OdObjectFactory.Create(obj).ReadRecord(this, obj, xmlNode2);
                objects.Add(obj);
            }
        }
    }
    /// <summary>
    /// Returns true only when one of the two forms is recognised for format. zipReader may be null,
    /// which probes the stream without storing any state.
    /// </summary>
    internal static bool TryLoad(Stream stream, FileFormat format, OdContentLoader zipReader, LoadOptions loadOptions)
    {
        // TryLoadFlat moves the stream back before returning, to its starting position or to 0
        // when a markup search fails, so the archive attempt reads it again.
        if (TryLoadFlat(stream, format, zipReader))
        {
            return true;
        }
        ArchiveReader dataReader = new ArchiveReader(stream);
        if (!dataReader.IsArchiveOpen())
        {
            return false;
        }
        List<TextRecordInfo> list = ReadManifestEntries(dataReader);
        OdLoadOptions obj = loadOptions as OdLoadOptions;
        string password = ((obj != null) ? obj.Password : string.Empty);
        ArchiveEntryProvider fileReader = new ArchiveEntryProvider(dataReader, list, password);
        string text = StringDecoder.DecodeString(312967453);
        bool flag = dataReader.ContainsPath(StringDecoder.DecodeString(312967468));
        // At least one of the two entries tested for flag and flag2 must exist, together with the
        // type entry named by text. flag alone later decides whether the page size is read.
        bool flag2 = flag || dataReader.ContainsPath(StringDecoder.DecodeString(312967485));
        bool flag3 = dataReader.ContainsPath(text);
        if (!flag2 || !flag3)
        {
            return false;
        }
        string text2 = string.Empty;
        using (Stream stream2 = dataReader.OpenEntry(text))
        {
            stream2.Position = 0;
            // The whole type entry is read into memory and decoded as UTF-8, so it can be compared
            // exactly with the string expected for format.
            byte[] array = new byte[stream2.Length];
            stream2.Read(array, 0, array.Length);
            text2 = new UTF8Encoding(false).GetString(array);
        }
        // Only Odg and Otg are accepted, as in the flat path; every other format fails here.
        if (format == FileFormat.Odg)
        {
            if (text2 != StringDecoder.DecodeString(312967371))
            {
                return false;
            }
        }
        else if (format == FileFormat.Otg)
        {
            if (text2 != StringDecoder.DecodeString(312967417))
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        float num = 0f;
        float num2 = 0f;
        // With flag false the size stays 0 by 0 and the load still counts as successful.
        bool flag4 = !flag || ReadPageSize(fileReader, out num, out num2);
        if (zipReader != null)
        {
            // The size is scaled by 39.4 and rounded: 21 gives 827.4, stored as 827, and 29.7
            // gives 1170.18, stored as 1170.
            zipReader.PageWidth = (int)Math.Round((double)(num * 39.4f));
            zipReader.PageHeight = (int)Math.Round((double)(num2 * 39.4f));
            // State is stored even when the page-size read failed, so CanLoad can still succeed.
            zipReader.contentType = DocumentContentType.Archive;
            zipReader.fileReader = fileReader;
        }
        return flag4;
    }
    /// <summary>
    /// Accepts a stream that holds the whole document as XML. Two markup strings must be found, the
    /// first as the first visible text and the second anywhere after it. The root must then carry
    /// the attribute values expected for format, and the page size is read from the same document.
    /// Any exception counts as failure.
    /// </summary>
    private static bool TryLoadFlat(Stream stream, FileFormat format, OdContentLoader zipReader)
    {
        long position2 = 0;
        try
        {
            long position = stream.Position;
            // position carries the byte offset from the first search into the second, so the
            // second markup is looked for only after the first.
            if (!FindMarkup(stream, StringDecoder.DecodeString(312967356), true, ref position))
            {
                return false;
            }
            if (!FindMarkup(stream, StringDecoder.DecodeString(312967241), false, ref position))
            {
                return false;
            }
            // FindMarkup restores the stream position, so this is the position on entry, and Load
            // parses from there.
            position2 = stream.Position;
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(stream);
            // The document element is taken as the root.
            XmlNode xmlNode = xmlDocument.DocumentElement;
            if (xmlNode == null)
            {
                return false;
            }
            // A missing attribute makes the indexer return null and Value throw, and the catch
            // turns that into false.
            if (xmlNode.Attributes[StringDecoder.DecodeString(312967248)].Value == StringDecoder.DecodeString(312967295))
            {
                string value = xmlNode.Attributes[StringDecoder.DecodeString(312967206)].Value;
                if (format == FileFormat.Odg)
                {
                    if (value != StringDecoder.DecodeString(312967371))
                    {
                        return false;
                    }
                }
                else
                {
                    if (format != FileFormat.Otg)
                    {
                        return false;
                    }
                    if (value != StringDecoder.DecodeString(312967417))
                    {
                        return false;
                    }
                }
                float num;
                float num2;
                bool result2 = ReadPageSize(xmlDocument, out num, out num2);
                if (zipReader != null)
                {
                    zipReader.PageWidth = (int)Math.Round((double)(num * 39.4f));
                    zipReader.PageHeight = (int)Math.Round((double)(num2 * 39.4f));
                    zipReader.contentType = DocumentContentType.Odf;
                    zipReader.XmlDoc = xmlDocument;
                }
                // As in the archive path, state is stored before the page-size result is returned.
                return result2;
            }
            return false;
        }
        catch (Exception)
        {
            return false;
        }
        finally
        {
            // The stream ends at position2: the entry position once both markups are found, and 0
            // otherwise.
            stream.Position = position2;
        }
    }
    /// <summary>
    /// TryLoad is run for the state it sets. Once a document is set up, success depends only on
    /// LoadPages finding at least one page.
    /// </summary>
    internal bool CanLoad(Stream stream, FileFormat formatFormatDocument)
    {
        TryLoad(stream, formatFormatDocument, this, this.loadOptions);
        // Both are null only when TryLoad returned before storing state; a failed page-size read
        // alone still leaves state set.
        if (fileReader == null && XmlDoc == null)
        {
            return false;
        }
        return LoadPages();
    }
    /// <summary>
    /// Returns without changes when styles is empty. Otherwise it builds a namespace manager from
    /// the first style's document name table, which the recursive overload needs for its XPath
    /// query.
    /// </summary>
    internal void CollectStyleAttributes(string name, List<XmlAttribute> resList, StyleFamily family)
    {
        XmlNamespaceManager nsManager = null;
        string uri = StringDecoder.DecodeString(312967216);
        string uri2 = StringDecoder.DecodeString(312968186);
        if (styles.Count > 0)
        {
            nsManager = new XmlNamespaceManager(styles[0].OwnerDocument.NameTable);
            nsManager.AddNamespace(uri2, uri);
        }
        else
        {
            return;
        }
        CollectStyleAttributes(name, resList, nsManager, family);
    }
    /// <summary>
    /// Returns the first style whose xmlAttributeName attribute equals name exactly, with no
    /// trimming, or null.
    /// </summary>
    internal XmlNode FindStyleNode(string xmlAttributeName, string name)
    {
        foreach (XmlNode xmlNode in styles)
        {
            if (!(SvgTransformParser.ReadAttributeText(xmlNode.Attributes, xmlAttributeName) == name))
            {
                continue;
            }
            XmlNode xmlNode2 = xmlNode;
            if (xmlNode2 != null)
            {
                return xmlNode2;
            }
            break;
        }
        return null;
    }
    /// <summary>
    /// Builds and caches the marker on first request. A name with no matching style returns null
    /// and is not cached, so it is searched for again on every call.
    /// </summary>
    internal OdMarker GetMarker(string name)
    {
        if (!markers.ContainsKey(name))
        {
            XmlNode xmlNode = FindStyleByName(name);
            if (xmlNode != null)
            {
                OdMarker odMarker = new OdMarker(null);
                OdObjectFactory.Create(odMarker).ReadRecord(this, odMarker, xmlNode);
                markers.Add(name, odMarker);
                return odMarker;
            }
            return null;
        }
        return markers[name];
    }
    /// <summary>
    /// Usable only in archive mode, since fileReader is null for a flat document.
    /// </summary>
    internal Stream OpenEntryStream(string file) => this.fileReader.OpenEntryStream(file);
    /// <summary>
    /// Any failure, including a missing entry or too few nodes, yields the empty OdMetadata created
    /// here. When nodes are found, the second matched node is the one read.
    /// </summary>
    internal OdMetadata LoadMetadata()
    {
        OdMetadata odMetadata = new OdMetadata(null);
        try
        {
            XmlNodeList xmlNodeList;
            if (this.contentType == DocumentContentType.Archive)
            {
                xmlNodeList = SelectXmlNodes(this.fileReader, StringDecoder.DecodeString(312968078), StringDecoder.DecodeString(312968065), StringDecoder.DecodeString(312967295), StringDecoder.DecodeString(312968082));
                // The archive path needs at least two nodes because index 1 is read; the flat path
                // has no such check and relies on the catch.
                if (xmlNodeList.Count < 2)
                {
                    return odMetadata;
                }
            }
            else
            {
                xmlNodeList = SelectXmlNodes(this.XmlDoc, StringDecoder.DecodeString(312968065), StringDecoder.DecodeString(312967295), StringDecoder.DecodeString(312968099));
            }
            new OdMetadataReader().ReadRecord(this, odMetadata, xmlNodeList[1]);
            return odMetadata;
        }
        catch
        {
        }
        return odMetadata;
    }
    /// <summary>
    /// In Odf mode file is ignored and the single flat document is returned. In archive mode the
    /// entry is parsed anew on each call, and null is returned when it is absent.
    /// </summary>
    XmlDocument LoadXmlDocument(string file)
    {
        if (contentType == DocumentContentType.Odf)
        {
            return XmlDoc;
        }
        if (fileReader.ContainsEntry(file))
        {
            using (Stream stream = fileReader.OpenEntryStream(file))
            {
                XmlDocument xmlDocument = new XmlDocument { XmlResolver = null };
                xmlDocument.Load(stream);
                return xmlDocument;
            }
        }
        return null;
    }
    /// <summary>
    /// Returns false when the entry is missing. LoadStyles runs whenever the document loads, even
    /// when it has no pages.
    /// </summary>
    bool LoadPages()
    {
        XmlDocument xmlDocument = LoadXmlDocument(StringDecoder.DecodeString(312967485));
        if (xmlDocument == null)
        {
            return false;
        }
        pages = SelectXmlNodes(xmlDocument, StringDecoder.DecodeString(312968015), StringDecoder.DecodeString(312968002), StringDecoder.DecodeString(312967946));
        LoadStyles();
        return pages.Count > 0;
    }
    /// <summary>
    /// Trims name before comparing, unlike FindStyleNode; the first match wins.
    /// </summary>
    XmlNode FindStyleByName(string name)
    {
        name = name.Trim();
        foreach (XmlNode xmlNode in styles)
        {
            if (SvgTransformParser.ReadAttributeText(xmlNode.Attributes, StringDecoder.DecodeString(312999757)) == name)
            {
                return xmlNode;
            }
        }
        return null;
    }
    /// <summary>
    /// Styles from the first entry, when present, are added before those from the second, so
    /// first-match lookups prefer them. In Odf mode both loads return the same document, queried
    /// with two different paths. DefaultStyle is then parsed from the attributes collected for one
    /// fixed style name in the Graphics family.
    /// </summary>
    void LoadStyles()
    {
        styles = new List<XmlNode>();
        XmlDocument xmlDocument = LoadXmlDocument(StringDecoder.DecodeString(312967468));
        if (xmlDocument != null)
        {
            AddStyleNodes(SelectXmlNodes(xmlDocument, StringDecoder.DecodeString(312968065), StringDecoder.DecodeString(312967295), StringDecoder.DecodeString(312967960)));
        }
        xmlDocument = LoadXmlDocument(StringDecoder.DecodeString(312967485));
        AddStyleNodes(SelectXmlNodes(xmlDocument, StringDecoder.DecodeString(312968065), StringDecoder.DecodeString(312967295), StringDecoder.DecodeString(312967970)));
        List<XmlAttribute> list = new List<XmlAttribute>();
        CollectStyleAttributes(StringDecoder.DecodeString(312967874), list, StyleFamily.Graphics);
        DefaultStyle = StyleParser.ParseGraphicStyle(list, null, this);
    }
    /// <summary>
    /// Every child node of each matched container is added, so styles holds the containers'
    /// children, not the containers themselves.
    /// </summary>
    void AddStyleNodes(XmlNodeList defArr)
    {
        if (defArr.Count <= 0)
        {
            return;
        }
        foreach (XmlNode xmlNode in defArr)
        {
            for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            {
                styles.Add(xmlNode.ChildNodes[i]);
            }
        }
    }
    /// <summary>
    /// When the entry is missing the size defaults to 21 by 29.7. Otherwise it comes from two
    /// attributes of the first matched node, and 0 by 0 with false is returned when no node
    /// matches. The result is true only when both values are positive.
    /// </summary>
    static bool ReadPageSize(ArchiveEntryProvider fileReader, out float w, out float h)
    {
        w = 0f;
        h = 0f;
        if (fileReader.ContainsEntry(StringDecoder.DecodeString(312967468)))
        {
            XmlNodeList xmlNodeList = SelectXmlNodes(fileReader, StringDecoder.DecodeString(312967468), StringDecoder.DecodeString(312968186), StringDecoder.DecodeString(312967216), StringDecoder.DecodeString(312967893));
            if (xmlNodeList.Count <= 0)
            {
                return false;
            }
            w = SvgTransformParser.ReadFloatAttribute(xmlNodeList[0].Attributes, StringDecoder.DecodeString(312967822), StringDecoder.DecodeString(312695355));
            h = SvgTransformParser.ReadFloatAttribute(xmlNodeList[0].Attributes, StringDecoder.DecodeString(312967834), StringDecoder.DecodeString(312695355));
        }
        else
        {
            w = 21f;
            h = 29.7f;
        }
        return w > 0f && h > 0f;
    }
    /// <summary>
    /// Unlike the archive overload, the defaults stay in the outputs when no node matches, but
    /// false is still returned.
    /// </summary>
    static bool ReadPageSize(XmlDocument xmlDocument, out float w, out float h)
    {
        w = 21f;
        h = 29.7f;
        XmlNodeList xmlNodeList = SelectXmlNodes(xmlDocument, StringDecoder.DecodeString(312968186), StringDecoder.DecodeString(312967216), StringDecoder.DecodeString(312967893));
        if (xmlNodeList.Count <= 0)
        {
            return false;
        }
        w = SvgTransformParser.ReadFloatAttribute(xmlNodeList[0].Attributes, StringDecoder.DecodeString(312967822), StringDecoder.DecodeString(312695355));
        h = SvgTransformParser.ReadFloatAttribute(xmlNodeList[0].Attributes, StringDecoder.DecodeString(312967834), StringDecoder.DecodeString(312695355));
        return w > 0f && h > 0f;
    }
    /// <summary>
    /// The entry stream is disposed once the nodes are selected. The nodes belong to the loaded
    /// XmlDocument, so the list stays usable.
    /// </summary>
    static XmlNodeList SelectXmlNodes(ArchiveEntryProvider file, string path, string prefix, string namespaceUri, string xpath)
    {
        XmlNodeList result;
        using (Stream stream = file.OpenEntryStream(path))
        {
            XmlNodeList xmlNodeList = SelectXmlNodes(stream, prefix, namespaceUri, xpath);
            result = xmlNodeList;
        }
        return result;
    }
    static XmlNodeList SelectXmlNodes(Stream stream, string prefix, string namespaceUri, string xpath)
    {
        XmlDocument xmlDocument = new XmlDocument { XmlResolver = null };
        xmlDocument.Load(stream);
        return SelectXmlNodes(xmlDocument, prefix, namespaceUri, xpath);
    }
    /// <summary>
    /// Returns null when the document has no root element; otherwise xpath is evaluated relative to
    /// the root.
    /// </summary>
    static XmlNodeList SelectXmlNodes(XmlDocument xmlDocument, string prefix, string namespaceUri, string xpath)
    {
        if (xmlDocument.DocumentElement == null)
        {
            return null;
        }
        XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
        xmlNamespaceManager.AddNamespace(prefix, namespaceUri);
        return xmlDocument.DocumentElement.SelectNodes(xpath, xmlNamespaceManager);
    }
    /// <summary>
    /// Walks a style and its parents. The first style with the given name and a properties node
    /// adds each of its attributes not already in resList by name, and then the style named by its
    /// parent attribute is processed the same way. Because earlier entries win, a child's value
    /// overrides its parent's: if B, whose parent is A, and A both set a width, only B's width is
    /// kept. The walk stops at a style with no parent name.
    /// </summary>
    void CollectStyleAttributes(string name, List<XmlAttribute> resList, XmlNamespaceManager nsManager, StyleFamily family)
    {
        string nameAttribute = StringDecoder.DecodeString(312967847);
        string propertiesPath = StringDecoder.DecodeString(312967860);
        foreach (XmlNode xmlNode in styles)
        {
            if (!(SvgTransformParser.ReadAttributeText(xmlNode.Attributes, nameAttribute) != name))
            {
                XmlNodeList xmlNodeList = xmlNode.SelectNodes(propertiesPath, nsManager);
                XmlAttributeCollection xmlAttributeCollection = null;
                // A matching style with no properties node is passed over, and the search
                // continues with the next style.
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    xmlAttributeCollection = xmlNodeList[0].Attributes;
                }
                if (xmlAttributeCollection != null)
                {
                    for (int i = 0; i < xmlAttributeCollection.Count; i++)
                    {
                        string name2 = xmlAttributeCollection[i].Name;
                        bool flag = false;
                        foreach (XmlAttribute xmlAttribute in resList)
                        {
                            if (name2 == xmlAttribute.Name)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            resList.Add(xmlAttributeCollection[i]);
                            CollectChildAttributes(xmlNode, resList, family);
                        }
                    }
                    string text = SvgTransformParser.ReadAttributeText(xmlNode.Attributes, StringDecoder.DecodeString(312967750));
                    if (string.IsNullOrEmpty(text))
                    {
                        break;
                    }
                    CollectStyleAttributes(text, resList, nsManager, family);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Adds the attributes of every descendant that has attributes, depth first, with no duplicate
    /// check. Unless family is All, children with one fixed name are skipped together with their
    /// subtrees. Nodes without attributes, such as text nodes, are skipped along with their
    /// children.
    /// </summary>
    void CollectChildAttributes(XmlNode currNode, List<XmlAttribute> resList, StyleFamily family)
    {
        foreach (XmlNode xmlNode in currNode.ChildNodes)
        {
            if (xmlNode.Attributes == null)
            {
                continue;
            }
            if (family == StyleFamily.All || !(xmlNode.Name == StringDecoder.DecodeString(312967784)))
            {
                foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
                {
                    resList.Add(xmlAttribute);
                }
                CollectChildAttributes(xmlNode, resList, family);
            }
        }
    }
    /// <summary>
    /// Reads characters from offset and looks for match. Until the first character matches,
    /// characters that are not letters, digits, punctuation, symbols or white space are ignored,
    /// and any other character either fails the search (useBrackets true) or is skipped. After the
    /// first character matches, the rest is read in one call and compared. With useBrackets false,
    /// match "ab" and text " xab", the space and the x are skipped and true is returned.
    /// </summary>
    static bool FindMarkup(Stream stream, string match, bool useBrackets, ref long offset)
    {
        long position = stream.Position;
        long num = offset;
        try
        {
            stream.Position = offset;
            StreamReader streamReader = new StreamReader(stream, new UTF8Encoding(false));
            int num2 = 1;
            int num3 = 0;
            char c = match[0];
            char[] array = new char[match.Length];
            // A short read ends the loop, so reaching the end of the stream, or the rest of match
            // not arriving in one read, returns false.
            while (streamReader.Read(array, num3, num2) == num2)
            {
                // offset counts the UTF-8 bytes of the characters consumed, so a following search
                // can start after them. StreamReader's buffering moves the stream further than
                // that, which is why the position is restored in finally.
                num += (long)(new UTF8Encoding(false)).GetByteCount(array, num3, num2);
                if (num3 == 0)
                {
                    if (IsVisibleChar(array[0]))
                    {
                        if (array[0] != c)
                        {
                            if (useBrackets)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            num2 = match.Length - 1;
                            num3 = 1;
                        }
                    }
                }
                else if (num3 == 1)
                {
                    return new string(array) == match;
                }
            }
            return false;
        }
        catch
        {
            return false;
        }
        finally
        {
            offset = num;
            stream.Position = position;
        }
    }
    static bool IsVisibleChar(char ch) => char.IsLetterOrDigit(ch) || char.IsPunctuation(ch) || char.IsSymbol(ch) || char.IsWhiteSpace(ch);
}
