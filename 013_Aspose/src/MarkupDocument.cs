/*
 * Holds an XML document together with a DeclarationInfo, an optional ElementTag, a RelationshipSet
 * and a FlagValue, and exposes named parts found in or added to that XML. The parts map is built
 * lazily from the XML on first use, and each part is bound to the current XmlDocument.
 * Serialization goes through WriteTo, which pushes the encoding, the root attributes and the
 * FlagValue into the XML before saving. As a result, ToString, GetName, ToByteArray and OpenStream
 * all reflect the live document and also modify it.
 */
using System;
using System.Text;
using System.Xml;

[CodecAttribute(MarkerKind.Members)]
internal sealed class MarkupDocument : INameProvider, IPackage
{
    /// <summary>
    /// Bytes the instance was loaded from, or null; GetBytes prefers a copy of these over
    /// serializing.
    /// </summary>
    private readonly Byte[] sourceBytes;
    /// <summary>
    /// Null until GetPartMap first reads the parts from the XML.
    /// </summary>
    private System.Collections.Generic.Dictionary<System.String, NameValueTag> parts;
    private DeclarationInfo coreProperties;
    private ElementTag extendedProperties;
    private FlagValue manifest;
    private XmlDocument xmlDocument;
    private RelationshipSet catalog;

    public MarkupDocument(DeclarationInfo coreProperties, FlagValue manifest, ElementTag extendedProperties) : this(coreProperties, extendedProperties, null, manifest, null)
    {
    }

    public MarkupDocument() : this(null, null, null)
    {
    }

    /// <summary>
    /// The chained constructor first builds a default document from empty settings; the parsed
    /// package then replaces every setting and the XML.
    /// </summary>
    public MarkupDocument(Byte[] data) : this(null, null, null, null, null, data)
    {
        MarkupDocument loaded = new PackageReader2(data, true).Read();
        this.sourceBytes = data;
        this.Initialize(loaded.CoreProperties, loaded.ExtendedProperties, loaded.Catalog, loaded.Manifest, loaded.GetXmlDocument());
    }

    internal MarkupDocument(
        DeclarationInfo coreProperties = null, ElementTag extendedProperties = null, RelationshipSet catalog = null, FlagValue manifest = null, XmlDocument document = null, Byte[] data = null
    )
    {
        this.sourceBytes = data;
        this.Initialize(coreProperties, extendedProperties, catalog, manifest, document);
    }

    [Exposed]
    public DeclarationInfo CoreProperties
    {
        get { return this.coreProperties; }
        internal set { this.coreProperties = value; }
    }

    [Exposed]
    public ElementTag ExtendedProperties
    {
        get { return this.extendedProperties; }
        internal set { this.extendedProperties = value; }
    }

    [Exposed]
    public FlagValue Manifest
    {
        get { return this.manifest; }
        internal set { this.manifest = value; }
    }

    public NameValueTag[] GetParts()
    {
        // Returns a new array, so callers may remove parts while iterating it.
        return this.GetPartMap().Values.ToArrayFast<NameValueTag>();
    }

    public Int32 GetPartCount()
    {
        return this.GetPartMap().Count;
    }

    public Byte[] GetBytes()
    {
        // When loaded from bytes, this returns a copy of those original bytes, so later part or
        // property changes do not appear; otherwise the current document is serialized.
        return (this.sourceBytes?.Clone() as Byte[]) ?? this.ToByteArray();
    }

    internal XmlDocument GetXmlDocument()
    {
        return this.xmlDocument;
    }

    private void SetXmlDocument(XmlDocument document)
    {
        this.xmlDocument = document;
    }

    [Exposed]
    internal RelationshipSet Catalog
    {
        get { return this.catalog; }
        private set { this.catalog = value; }
    }

    private System.Collections.Generic.Dictionary<System.String, NameValueTag> GetPartMap()
    {
        // The first access reads parts from the XML and binds each one to the document; later
        // calls reuse the same map.
        if (this.parts == null)
        {
            System.Collections.Generic.Dictionary<System.String, NameValueTag> map = this.ReadParts();
            this.parts = map;
            foreach (System.Collections.Generic.KeyValuePair<System.String, NameValueTag> entry in map)
            {
                entry.Value.Bind(this.GetXmlDocument());
            }
        }

        return this.parts;
    }

    private void SetPartMap(System.Collections.Generic.Dictionary<System.String, NameValueTag> map)
    {
        this.parts = map;
    }

    [Exposed]
    private Byte[] Content
    {
        get { return this.ToByteArray(); }
        set { this.SetXmlDocument(XmlHelper.Load(new System.IO.MemoryStream(value))); }
    }

    public void AddPart(NameValueTag part)
    {
        if (part == null)
        {
            throw new System.ArgumentNullException(StringTable.Get(2013520310));
        }

        // A part with a null or empty name fails here with ArgumentNullException from
        // ContainsPart; a name already in use throws ArgumentException.
        if (this.ContainsPart(part.GetName()))
        {
            throw new System.ArgumentException(StringTable.Get(2013520317), StringTable.Get(2013519998));
        }

        this.GetPartMap().Add(part.GetName(), part);
        System.Xml.XmlElement element;
        // Only parts that carry an element add XML: a deep copy is imported into this document and
        // appended under the root found by RootFinder.
        if (part.TryGetElement(out element))
        {
            RootFinder.FindRoot(this.GetXmlDocument()).AppendChild(this.GetXmlDocument().ImportNode(element, true));
        }

        part.Bind(this.GetXmlDocument());
    }

    public NameValueTag FindPart(System.String name)
    {
        if (System.String.IsNullOrEmpty(name))
        {
            throw new System.ArgumentNullException(StringTable.Get(2013519973));
        }

        NameValueTag part;
        this.GetPartMap().TryGetValue(name, out part);
        return part;
    }

    public Boolean ContainsPart(System.String name)
    {
        if (System.String.IsNullOrEmpty(name))
        {
            throw new System.ArgumentNullException(StringTable.Get(2013519976));
        }

        return this.FindPart(name) != null;
    }

    public void RemovePart(NameValueTag part)
    {
        if (part == null)
        {
            throw new System.ArgumentNullException(StringTable.Get(2013519967));
        }

        NameValueTag existing;
        // Removal needs the same instance stored under the name; a different part with an equal
        // name, or an unknown name, leaves both the map and the XML untouched.
        if (this.GetPartMap().TryGetValue(part.GetName(), out existing) && (part == existing))
        {
            this.GetPartMap().Remove(part.GetName());
            new XmlQueries(this.GetXmlDocument()).RemovePartElement(part.GetName());
        }
    }

    public void RemoveAllParts()
    {
        foreach (NameValueTag part in this.GetParts())
        {
            this.RemovePart(part);
        }
    }

    public System.String GetName()
    {
        return this.ToString();
    }

    /// <summary>
    /// Renders the whole document as text by running WriteTo into a fresh stream, so each call
    /// reserializes and updates the declarations and root attributes.
    /// </summary>
    public override System.String ToString()
    {
        using (System.IO.StreamReader reader = new System.IO.StreamReader(this.OpenStream()))
        {
            return reader.ReadToEnd();
        }
    }

    internal static MarkupDocument LoadFromBytes(Byte[] data)
    {
        return new PackageReader2(data, false).Read();
    }

    internal static MarkupDocument Load(System.IO.Stream stream)
    {
        return new PackageReader2(stream, false).Read();
    }

    internal Byte[] ToByteArray()
    {
        using (System.IO.Stream stream = this.OpenStream())
        {
            return HexCodec.ReadAll(stream);
        }
    }

    internal MarkupDocument Clone2()
    {
        // Bytes are fetched twice: the clone's XML tree is parsed from one copy, and the second
        // copy becomes its source bytes. Each descriptive object is cloned rather than shared.
        Byte[] bytes = this.GetBytes();
        return new MarkupDocument(this.CoreProperties.Clone(),
            this.ExtendedProperties?.CloneObject() as ElementTag,
            (RelationshipSet)this.Catalog.CloneObject(),
            this.Manifest.Clone(),
            XmlHelper.Load(new System.IO.MemoryStream(bytes)),
            this.GetBytes()
        );
    }

    internal void WriteTo(System.IO.Stream stream)
    {
        XmlDocument document = this.GetXmlDocument();
        // The resolver and whitespace settings are changed on the live document, so they stay in
        // effect after this call.
        document.XmlResolver = null;
        document.PreserveWhitespace = false;
        DeclarationInfo core = this.CoreProperties;
        // When the located processing instruction exists, its pseudo-attribute is set from
        // DeclarationInfo.GetEncoding; otherwise nothing is added.
        System.Xml.XmlProcessingInstruction encodingDeclaration = EncodingDeclarationLocator.Locate(document);
        if (encodingDeclaration != null)
        {
            XmlHelper.SetPseudoAttribute(encodingDeclaration,
                StringTable.Get(2013399414),
                core.GetEncoding(),
                null
            );
        }

        // Root attributes are synchronized before saving so the output carries the ElementTag's
        // current attributes.
        this.UpdateRootElement();
        FlagValue flag = this.Manifest;
        System.Xml.XmlProcessingInstruction standaloneDeclaration = StandaloneDeclarationLocator.Locate(document);
        if (standaloneDeclaration != null)
        {
            XmlHelper.SetPseudoAttribute(standaloneDeclaration,
                StringTable.Get(2013337052),
                flag.GetFlag() ? StringTable.Get(2013327981) : StringTable.Get(2013328261),
                null
            );
        }

        XmlHelper.SaveTo(document, stream);
    }

    internal System.IO.Stream OpenStream()
    {
        PagedMemoryStream stream = new PagedMemoryStream(8192);
        this.WriteTo(stream);
        // Rewinds so readers start at the first byte; the caller owns and disposes the stream.
        stream.Position = 0;
        return stream;
    }

    private XmlDocument CreateDefaultDocument()
    {
        XmlDocument document = new XmlDocument() {XmlResolver = null};
        StringBuilder builder = new StringBuilder();
        builder.AppendLine(this.CoreProperties.GetName());
        XmlElement element = document.CreateElement(
            StringTable.Get(2013423830),
            StringTable.Get(2013423640)
        );
        // Formatting runs in two stages. The ElementTag name (or a fresh ElementTag's) is
        // formatted with the catalog name, and that result is used again as a format string that
        // receives the element's OuterXml at {0}. Literal braces in these names therefore change
        // the output or throw FormatException.
        System.String format = System.String.Format(this.ExtendedProperties is null ?
                                                 new ElementTag().GetName() :
                                                 this.ExtendedProperties.GetName(),
            this.Catalog.GetName()
        );
        builder.AppendLine(System.String.Format(format, element.OuterXml));
        builder.AppendLine(this.Manifest.GetName());
        document.RemoveAll();
        // The assembled lines must form well-formed XML, otherwise LoadXml throws XmlException.
        document.LoadXml(builder.ToString());
        return document;
    }

    private System.Collections.Generic.Dictionary<System.String, NameValueTag> ReadParts()
    {
        System.Collections.Generic.Dictionary<System.String, NameValueTag> map =
            new System.Collections.Generic.Dictionary<System.String, NameValueTag>();
        new XmlQueries(this.GetXmlDocument()).CollectParts(map);
        return map;
    }

    private void UpdateRootElement()
    {
        ElementTag extended = this.ExtendedProperties;
        XmlElement root = RootElementLocator.Locate(this.GetXmlDocument());
        // When there is an ElementTag but no located wrapper element, a new element is created and
        // the existing document root is moved inside it.
        if ((extended != null) && (root == null))
        {
            System.Xml.XmlElement documentRoot = RootFinder.FindRoot(this.GetXmlDocument());
            root = this.GetXmlDocument().CreateElement(
                StringTable.Get(2013399339),
                StringTable.Get(2013399323)
            );
            System.Xml.XmlNode parent = documentRoot.ParentNode;
            if (parent == null)
            {
                this.GetXmlDocument().AppendChild(root);
            }
            else
            {
                // The old root is detached before the wrapper takes its place, then reattached as
                // the wrapper's child.
                parent.RemoveChild(documentRoot);
                parent.AppendChild(root);
            }

            root.AppendChild(documentRoot);
        }

        if (((AttributeMap)extended)?.GetAttributes() != null && root?.Attributes != null)
        {
            System.Collections.Generic.List<System.String> obsolete =
                new System.Collections.Generic.List<System.String>();

            // Names to drop are collected first, because removing attributes while enumerating
            // root.Attributes would break the loop; names starting with the StringTable prefix are
            // always kept.
            foreach (System.Xml.XmlAttribute attribute in root.Attributes)
            {
                if (!attribute.Name.StartsWith(StringTable.Get(2013519938))
                    && !((AttributeMap)extended).GetAttributes().TryGetValue(attribute.Name, out _))
                {
                    obsolete.Add(attribute.Name);
                }
            }

            foreach (System.Collections.Generic.KeyValuePair<System.String, System.String> pair in ((AttributeMap)extended)
                .GetAttributes())
            {
                // Each mapped attribute is written in the wrapper's namespace when its key starts
                // with the second prefix, and without a namespace otherwise.
                XmlHelper.SetPseudoAttribute(root, pair.Key, pair.Value,
                    pair.Key.StartsWith(StringTable.Get(2013519926))
                        ?
                        StringTable.Get(2013399323)
                        :
                        null);
            }

            foreach (System.String name in obsolete)
            {
                root.RemoveAttribute(name);
            }
        }
    }

    private void Initialize(DeclarationInfo coreProperties, ElementTag extendedProperties, RelationshipSet catalog, FlagValue manifest, XmlDocument document)
    {
        // Null arguments get fresh defaults except the ElementTag, which may stay null; a null
        // ElementTag means no wrapper element is created.
        this.CoreProperties = coreProperties ?? new DeclarationInfo();
        this.Manifest = manifest ?? new FlagValue();
        this.ExtendedProperties = extendedProperties;
        this.Catalog = catalog ?? new RelationshipSet();
        // Runs last because CreateDefaultDocument reads the properties set above.
        this.SetXmlDocument(document ?? this.CreateDefaultDocument());
    }
}
