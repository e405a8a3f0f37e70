using System;
using System.IO;
using System.Xml;

/// <summary>
/// Xml node adapter class.
/// </summary>
internal sealed class XmlNodeAdapter : XmlSerializerBase, IWritableSource, IEntityVisitor3, ArchiveWriter2, IVisitor2
{
    XmlElement m_officeDocument;
    XmlElement page;
    string defaultTitle = ResourceStrings2.GetString(-923389629);
    string defaultPathWmpfTagName = ResourceStrings2.GetString(-923391347);
    string defaultPathWmpfAttrName = ResourceStrings2.GetString(-923391387);

    /// <summary>
    /// Initializes a new instance of the <see cref="XmlNodeAdapter"/> class.
    /// </summary>
    /// <param name="title">The title.</param>
    /// <param name="context">The stream store.</param>
    internal XmlNodeAdapter(String title, IStreamStore context) : base(ResourceStrings2.GetString(-923391238), string.Empty, ResourceStrings2.GetString(-923391280), context)
    {
        // A null or empty title keeps the default stream name.
        if (!String.IsNullOrEmpty(title))
        {
            defaultTitle = title;
        }
    }

    /// <summary>
    /// Gets the name of the stream.
    /// </summary>
    public string GetStreamName()
    {
        return defaultTitle;
    }

    /// <summary>
    /// Gets the root element.
    /// </summary>
    internal XmlElement GetRootElement2()
    {
        return this.m_officeDocument;
    }

    /// <summary>
    /// Sets the root element.
    /// </summary>
    private void SetRootElement2(XmlElement value)
    {
        m_officeDocument = value;
    }

    /// <summary>
    /// Gets the current element.
    /// </summary>
    internal XmlElement GetCurrentElement2()
    {
        return page;
    }

    /// <summary>
    /// Sets the current element.
    /// </summary>
    private void SetCurrentElement2(XmlElement value)
    {
        page = value;
    }

    /// <summary>
    /// Adds an element for the specified handler.
    /// </summary>
    /// <param name="handler">The handler.</param>
    public void AddItem(IPropertyHandler handler)
    {
        if (GetCurrentElement2() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389662));
        }

        XmlElement element = GetDocument().CreateElement(GetPrefix(), defaultPathWmpfTagName, GetNamespaceUri());
        GetCurrentElement2().AppendChild(element);
        // The new element becomes the current element, so the AddItem(IKeyed) call that follows
        // writes its attribute onto this element.
        SetCurrentElement(element);
    }

    /// <summary>
    /// Writes the title of the specified item as an attribute.
    /// </summary>
    /// <param name="keyed">The item.</param>
    public void AddItem(IKeyed keyed)
    {
        if (GetCurrentElement() == null || keyed == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        // An empty or null title adds no attribute, so reading it back yields whatever
        // GetAttributeValue returns for a missing attribute.
        if (string.IsNullOrEmpty(keyed.GetTitle()))
        {
            return;
        }

        GetCurrentElement().SetAttribute(defaultPathWmpfAttrName, keyed.GetTitle());
    }

    /// <summary>
    /// Creates the document for the specified header.
    /// </summary>
    /// <param name="header">The header.</param>
    public void AddItem(EntryNode header)
    {
        if (header == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386457));
        }

        // Each header starts a new document and replaces any earlier one, and both current
        // pointers are reset to the new root.
        SetDocument(new XmlDocument());
        SetRootElement2(GetDocument().CreateElement(GetPrefix(), GetName7(), GetNamespaceUri()));
        SetCurrentElement(GetRootElement2());
        SetCurrentElement2(GetRootElement2());
        GetDocument().AppendChild(GetRootElement2());
    }

    /// <summary>
    /// Adds an element for the specified list.
    /// </summary>
    /// <param name="list">The list.</param>
    public void AddItem(IStringItemList list)
    {
        if (GetRootElement2() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389248));
        }

        // Each list gets a new child of the root and becomes the current parent for the handler
        // elements that AddItem(IPropertyHandler) appends under it.
        SetCurrentElement2(GetDocument().CreateElement(GetPrefix(), defaultPathWmpfTagName, GetNamespaceUri()));
        GetRootElement2().AppendChild(GetCurrentElement2());
    }

    /// <summary>
    /// Opens the stream.
    /// </summary>
    public Stream OpenStream()
    {
        if (GetDocument() == null)
        {
            return null;
        }

        // The document is saved to memory and rewound to position 0, so the caller reads from the
        // start; when no document has been built the result is null.
        MemoryStream mem = new MemoryStream();
        GetDocument().Save(mem);
        mem.Flush();
        mem.Position = 0;
        return mem;
    }

    /// <summary>
    /// Tries to load.
    /// </summary>
    /// <param name="header">The header.</param>
    public bool TryLoad(EntryNode header)
    {
        if (header == null)
        {
            return false;
        }

        if (GetContext() == null)
        {
            return false;
        }

        try
        {
            header.SetStream(GetContext().GetStream(defaultTitle));

            if (header.GetStream() == null)
            {
                return false;
            }

            XmlDocument xmlDocument = new XmlDocument();
            // External entities and DTDs are not resolved while loading, so the part only reads
            // its own stream and never fetches other resources.
            xmlDocument.XmlResolver = null;
            // The stream may have been read or written before, so it is rewound and Load always
            // parses from the first byte.
            header.GetStream().Seek(0, SeekOrigin.Begin);
            xmlDocument.Load(header.GetStream());

            SetRootElement2(xmlDocument.DocumentElement);
            if (GetRootElement2() == null)
            {
                return false;
            }

            // Prefix, name and namespace come from the loaded root, so later writes reuse the same
            // qualified name instead of the constructor defaults.
            SetPrefix(GetRootElement2().Prefix);
            SetName(GetRootElement2().LocalName);
            SetNamespaceUri(GetRootElement2().NamespaceURI);
            SetCurrentElement(GetRootElement2());
        }
        catch
        {
            return false;
        }


        return true;
    }

    /// <summary>
    /// Tries to load.
    /// </summary>
    /// <param name="list">The list.</param>
    public bool TryLoad(IStringItemList list)
    {
        if (list == null)
        {
            return false;
        }

        if (GetRootElement2() == null)
        {
            return false;
        }

        // Only children with the item tag name count, and each is made current before its handler
        // registers, so the handler reads from that element.
        foreach (XmlElement node in GetRootElement2().ChildNodes)
        {
            if (node.LocalName != defaultPathWmpfTagName)
            {
                continue;
            }

            XmlElement path = node;
            SetCurrentElement(path);

            IPropertyHandler handler = list.Pop();
            handler.Register((ArchiveWriter2)this);

            // An active handler ends the load with false, and handlers already added to the list
            // stay there.
            if (handler.IsActive())
            {
                return false;
            }

            list.Add(handler);
        }

        // A root with no matching children gives false even when the load itself succeeded.
        return list.Count > 0;
    }

    /// <summary>
    /// Tries to load.
    /// </summary>
    /// <param name="keyed">The item.</param>
    public bool TryLoad(IKeyed keyed)
    {
        if (GetCurrentElement() == null || keyed == null)
        {
            return false;
        }

        keyed.SetTitle(GetAttributeValue(GetCurrentElement(), defaultPathWmpfAttrName));

        return true;
    }

    public override void Visit35(INamedElement element)
    {
    }

    public override bool Visit(INamedElement element)
    {
        return true;
    }
}
