/*
 * Parses XMP packet XML, given as bytes or a string, into an XmpPacketWrapper. CreatePacketWrapper
 * loads the XML and rewrites namespace prefixes. It then reads the header instruction, the trailer
 * instruction, the optional meta element, the RDF body and the packages from that same document.
 * Each constructor runs Initialize, because CreatePacketWrapper depends on the readers it creates.
 * The packages reader is built on top of the metadata reader.
 */
using System.Collections.Generic;
using System.Globalization;

internal sealed class XmpPacketLoader : XmpPacketBase {
    private IXmpReader2 documentReader;
    private IXmpHeaderReader headerReader;
    private IXmpTrailerFactory trailerFactory;
    private IXmlMetadataReader metadataReader;
    private IXmpReader packageReader;

    public XmpPacketLoader(byte[] a) : base(a) {
        this.Initialize();
    }

    public XmpPacketLoader(string a) : base(a) {
        this.Initialize();
    }

    private void Initialize() {
        this.documentReader = new XmpDocumentReader();
        this.headerReader = new XmpHeaderReader();
        this.trailerFactory = new XmpTrailerParser();
        this.metadataReader = new XmpParser();
        this.packageReader = new XmpArrayNodes(this.metadataReader);
    }

    protected override GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper CreatePacketWrapper() {
        var document = new System.Xml.XmlDocument();
        // External entities and DTD references are not resolved. Whitespace is preserved so that
        // packet padding stays intact.
        document.XmlResolver = null;
        document.PreserveWhitespace = true;
        document.LoadXml(this.xmlContent);

        // Prefixes are rewritten before any reader runs, so every reader sees the normalized
        // names.
        XmpPacketLoader.NormalizeNamespaces(document);

        var result = new GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper();

        var headerPI = this.headerReader.ReadHeader(
            document,
            this.IsPaddingIncluded(),
            this.IsHeaderIncluded());

        var trailerPI = this.trailerFactory.ParseTrailer(
            document,
            this.IsReadOnly());

        GalnoRas.Metadata.Standards.Xmp.XmpMeta meta = null;
        // Meta is read only when the reader's check on the document passes; otherwise it stays
        // null in the result.
        if (this.documentReader.__n506fdfc9cefaa7095b7ffc75(document)) {
            meta = this.documentReader.Read(document);
        }

        var rdf = this.metadataReader.ParseXmpMeta(document);

        // A missing RDF root is fatal, and the whole XML text is put into the exception message.
        if (rdf == null) {
            throw new GalnoRas.Metadata.Exceptions.XmpException(
                string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Invalid XMP structure. Rdf root not found. XMP: {0}",
                    this.xmlContent));
        }

        var packages = this.packageReader.__n5cc555d40ce07660575ffbba(document);

        result.HeaderPI = headerPI;
        result.Meta = meta;
        result.TrailerPI = trailerPI;
        result.SetBody(rdf);

        foreach (GalnoRas.Metadata.Standards.Xmp.XmpPackage package in packages) {
            result.AddPackage(package);
        }

        return result;
    }

    /// <summary>
    /// For each namespace URI that needs rewriting, the new prefix is the standard one if the URI
    /// is listed, or "default" otherwise. That prefix is declared on the rdf:RDF element and
    /// applied to every element in the namespace. If there is no rdf:RDF element, the document is
    /// left unchanged.
    /// </summary>
    private static void NormalizeNamespaces(System.Xml.XmlDocument a) {
        var dictionary = XmpPacketLoader.FindNonStandardNamespaces(a, XmpPacketLoader.GetStandardPrefixes());

        foreach (var b in dictionary.Keys) {
            var s = XmpPacketLoader.GetStandardPrefixes().ContainsKey(b)
                ? XmpPacketLoader.GetStandardPrefixes()[b]
                : "default";
            if (a.DocumentElement != null) {
                var xmlElement = a.DocumentElement.SelectSingleNode(
                                     string.Format(
                                         "//*[namespace-uri()='{0}' and local-name()='{1}']",
                                         "http://www.w3.org/1999/02/22-rdf-syntax-ns#",
                                         "RDF")) as System.Xml.XmlElement;

                if (xmlElement != null) {
                    // The element list is taken before the declaration is added. Only elements are
                    // renamed; attributes keep their prefixes.
                    var xmlNodeList = a.GetElementsByTagName("*", b);
                    xmlElement.SetAttribute(string.Format("xmlns:{0}", s), b);

                    if (xmlNodeList != null) {
                        for (int i = 0; i < xmlNodeList.Count; i++) {
                            xmlNodeList[i].Prefix = s;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks every element's local namespace declarations and records three cases: an empty prefix,
    /// a standard URI under a different prefix, and a non-standard URI that reuses a standard
    /// prefix. Example: xmlns:r for the RDF URI is recorded and later becomes rdf, and
    /// xmlns:rdf="urn:x" is recorded and later becomes default. The result maps URI to prefix, and
    /// the first declaration of a URI wins.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> FindNonStandardNamespaces(System.Xml.XmlDocument a, System.Collections.Generic.Dictionary<string, string> b) {
        var dictionary = new Dictionary<string, string>();
        var xpathNavigator = a.CreateNavigator();

        while (xpathNavigator.MoveToFollowing(System.Xml.XPath.XPathNodeType.Element)) {
            foreach (var kvp in xpathNavigator.GetNamespacesInScope(System.Xml.XmlNamespaceScope.Local)) {
                var key = kvp.Key;
                var value = kvp.Value;

                if (!string.IsNullOrEmpty(key) && (!b.ContainsKey(value) || !(b[value] != key)) && (b.ContainsKey(value) || !b.ContainsValue(key))) {
                    continue;
                }

                if (!dictionary.ContainsKey(value)) {
                    dictionary.Add(value, key);
                }
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Builds a fresh map on every call. The RDF syntax URI mapped to "rdf" is its only entry.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, string> GetStandardPrefixes() {
        return new Dictionary<string, string> {
            { "http://www.w3.org/1999/02/22-rdf-syntax-ns#", "rdf" }
        };
    }
}
