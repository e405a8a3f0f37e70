using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// XML-based writer and reader, creating corresponding XML elements
/// for drawing documents and entities and reading them back
/// </summary>
internal abstract class XmlDocumentWriter : XmlSerializerBase, IElementContainer, IEntityVisitor3, IVisitor3, IVisitor2
{
    #region Fields and constants

    /// <summary>
    /// Current parent element of list entries
    /// </summary>
    private XmlElement currentListElement = null;

    /// <summary>
    /// Container sub-element
    /// </summary>
    private XmlElement containerElement = null;

    /// <summary>
    /// Title attribute name
    /// </summary>
    private string titleAttributeName = ResourceStrings2.GetString(-923391692);

    /// <summary>
    /// Dimension element name
    /// </summary>
    private string dimensionElementName = ResourceStrings2.GetString(-923389829);

    /// <summary>
    /// Name attribute name
    /// </summary>
    private string nameAttributeName = ResourceStrings2.GetString(-923389873);

    /// <summary>
    /// Renderable element name
    /// </summary>
    private string renderableElementName = ResourceStrings2.GetString(-923389858);

    /// <summary>
    /// Named value attribute name
    /// </summary>
    private string valueNameAttributeName = ResourceStrings2.GetString(-923301025);

    /// <summary>
    /// Text attribute name
    /// </summary>
    private string textAttributeName = ResourceStrings2.GetString(-923301044);

    /// <summary>
    /// Second named value attribute name
    /// </summary>
    private string namedValue2AttributeName = ResourceStrings2.GetString(-923302736);

    /// <summary>
    /// Container sub-element name
    /// </summary>
    private string containerElementName = ResourceStrings2.GetString(-923386301);

    /// <summary>
    /// List entry element name
    /// </summary>
    private string listItemElementName = ResourceStrings2.GetString(-923389918);

    /// <summary>
    /// Document element name
    /// </summary>
    private string documentElementName = ResourceStrings2.GetString(-923392248);

    /// <summary>
    /// Parent elements stack
    /// </summary>
    private Stack<XmlElement> parentElements = new Stack<XmlElement>();

    #endregion Fields and constants

    #region Constructor

    /// <summary>
    /// Class constructor
    /// </summary>
    /// <param name="namespaceURI">xml namespace of the document</param>
    /// <param name="rootElemName">root element name</param>
    /// <param name="prefix">xml namespace prefix</param>
    /// <param name="options">export options</param>
    protected XmlDocumentWriter(string namespaceURI, string rootElemName, string prefix, IStreamStore options)
        : base(namespaceURI, rootElemName, prefix, options)
    {
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// Gets current parent element of list entries
    /// </summary>
    internal XmlElement GetCurrentListElement()
    {
        // Null until one of the block Add or Visit overloads sets it; the list-entry Add throws
        // and the list-entry Visit returns false while it is null.
        return this.currentListElement;
    }

    /// <summary>
    /// Sets current parent element of list entries
    /// </summary>
    private void SetCurrentListElement(XmlElement value)
    {
        this.currentListElement = value;
    }

    /// <summary>
    /// Gets container element
    /// </summary>
    internal XmlElement GetContainerElement2()
    {
        return this.containerElement;
    }

    /// <summary>
    /// Sets container element
    /// </summary>
    private void SetContainerElement2(XmlElement value)
    {
        this.containerElement = value;
    }

    #endregion Properties

    #region Public methods

    /// <summary>
    /// Creates dimension XML element
    /// <param name="dimension">dimension entity</param>
    /// </summary>
    public void Add(DimensionEntity dimension)
    {
        // Dimension elements are always appended directly under the root, never under the current
        // element, so calls must follow one of the document-creating Add overloads.
        if (this.GetRootElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389901));
        }

        XmlElement elem = this.GetDocument().CreateElement(this.GetPrefix(), this.dimensionElementName, this.GetNamespaceUri());
        this.GetRootElement().AppendChild(elem);
        this.SetCurrentElement(elem);
    }

    /// <summary>
    /// Writes name attribute
    /// <param name="option">named element</param>
    /// </summary>
    public override void Visit35(INamedElement option)
    {
        if (this.GetCurrentElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (option == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        // An empty or null name writes no attribute at all, so reading it back yields whatever
        // GetAttributeValue returns for a missing attribute.
        if (string.IsNullOrEmpty(option.GetName()))
        {
            return;
        }

        this.GetCurrentElement().SetAttribute(this.nameAttributeName, option.GetName());
    }

    /// <summary>
    /// Reads name attribute
    /// <param name="option">named element</param>
    /// </summary>
    public override bool Visit(INamedElement option)
    {
        if (this.GetCurrentElement() == null)
        {
            return false;
        }

        if (option == null)
        {
            return false;
        }

        // No name check on read: a missing attribute still overwrites the option's name.
        option.SetName(this.GetAttributeValue(this.GetCurrentElement(), this.nameAttributeName));

        return true;
    }

    /// <summary>
    /// Writes named value attribute
    /// <param name="filePath">named value</param>
    /// </summary>
    public void Add(INamedValue filePath)
    {
        if (this.GetCurrentElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (filePath == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (string.IsNullOrEmpty(filePath.GetName()))
        {
            return;
        }

        this.GetCurrentElement().SetAttribute(this.valueNameAttributeName, filePath.GetName());
    }

    /// <summary>
    /// Reads named value attribute
    /// <param name="filePath">named value</param>
    /// </summary>
    public bool Visit(INamedValue filePath)
    {
        if (this.GetCurrentElement() == null)
        {
            return false;
        }

        if (filePath == null)
        {
            return false;
        }

        filePath.SetName6(this.GetAttributeValue(this.GetCurrentElement(), this.valueNameAttributeName));

        return true;
    }

    /// <summary>
    /// Reads text attribute
    /// <param name="wrapper">text accessor</param>
    /// </summary>
    public bool Visit(IStringAccessor wrapper)
    {
        if (this.GetCurrentElement() == null)
        {
            return false;
        }

        if (wrapper == null)
        {
            return false;
        }

        wrapper.SetText(this.GetAttributeValue(this.GetCurrentElement(), this.textAttributeName));

        return true;
    }

    /// <summary>
    /// Writes text attribute
    /// <param name="option">text accessor</param>
    /// </summary>
    public void Add(IStringAccessor option)
    {
        if (this.GetCurrentElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (option == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (string.IsNullOrEmpty(option.GetText()))
        {
            return;
        }

        this.GetCurrentElement().SetAttribute(this.textAttributeName, option.GetText());
    }

    /// <summary>
    /// Writes title attribute
    /// </summary>
    /// <param name="document">titled object</param>
    public void Add(ITitled2 document)
    {
        if (this.GetCurrentElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (document == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (string.IsNullOrEmpty(document.GetTitle2()))
        {
            return;
        }

        this.GetCurrentElement().SetAttribute(this.titleAttributeName, document.GetTitle2());
    }

    /// <summary>
    /// Reads title attribute
    /// <param name="document">titled object</param>
    /// </summary>
    public bool Visit(ITitled2 document)
    {
        if (this.GetCurrentElement() == null)
        {
            return false;
        }

        if (document == null)
        {
            return false;
        }

        document.SetTitle2(this.GetAttributeValue(this.GetCurrentElement(), this.titleAttributeName));

        return true;
    }

    /// <summary>
    /// Writes second named value attribute
    /// </summary>
    /// <param name="name">named value</param>
    public void Add(INamedValue2 name)
    {
        if (this.GetCurrentElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (name == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }

        if (string.IsNullOrEmpty(name.GetName()))
        {
            return;
        }

        this.GetCurrentElement().SetAttribute(this.namedValue2AttributeName, name.GetName());
    }

    /// <summary>
    /// Reads second named value attribute
    /// <param name="name">named value</param>
    /// </summary>
    public bool Visit(INamedValue2 name)
    {
        if (this.GetCurrentElement() == null)
        {
            return false;
        }

        if (name == null)
        {
            return false;
        }

        name.SetName(this.GetAttributeValue(this.GetCurrentElement(), this.namedValue2AttributeName));

        return true;
    }

    /// <summary>
    /// Creates document XML element inside the container element
    /// <param name="primitive">document</param>
    /// </summary>
    public void Add(ICadDocument2 primitive)
    {
        // The container element is created lazily once and reused, so several documents become
        // siblings under one container element.
        if (this.GetContainerElement2() == null)
        {
            this.SetContainerElement2(this.GetDocument().CreateElement(this.GetPrefix(), this.containerElementName, this.GetNamespaceUri()));
            this.GetRootElement().AppendChild(this.GetContainerElement2());
        }

        XmlElement elem = this.GetDocument().CreateElement(this.GetPrefix(), this.documentElementName, this.GetNamespaceUri());
        this.GetContainerElement2().AppendChild(elem);

        this.SetCurrentElement(elem);
    }

    /// <summary>
    /// Returns the XML document as a stream.
    /// </summary>
    public Stream GetStream()
    {
        if (this.GetDocument() == null)
        {
            return null;
        }

        MemoryStream stream = new MemoryStream();
        // Position is reset after saving so the caller reads from the start; the caller owns and
        // disposes the returned stream.
        this.GetDocument().Save(stream);

        stream.Flush();
        stream.Position = 0;

        return stream;
    }

    /// <summary>
    /// Creates XML document with its root element
    /// <param name="document">document object</param>
    /// </summary>
    public void Add(IEntityDocument document)
    {
        if (document == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389462));
        }
        // Each document-creating Add replaces the whole XmlDocument, so anything written before is
        // dropped.
        this.SetDocument(new XmlDocument());
        this.SetRootElement(this.GetDocument().CreateElement(this.GetPrefix(), this.GetName7(), this.GetNamespaceUri()));
        this.SetCurrentElement(this.GetRootElement());
        this.SetGroupElement(this.GetCurrentElement());
        // The container starts as the root itself, so the lazy creation in the document Add is
        // skipped until something clears it.
        this.SetContainerElement2(this.GetCurrentElement());
        this.GetDocument().AppendChild(this.GetRootElement());
    }

    /// <summary>
    /// Creates XML document with its root element
    /// <param name="document">block object</param>
    /// </summary>
    public void Add(BlockEntity2 document)
    {
        if (document == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389462));
        }
        this.SetDocument(new XmlDocument());
        this.SetRootElement(this.GetDocument().CreateElement(this.GetPrefix(), this.GetName7(), this.GetNamespaceUri()));
        this.SetCurrentElement(this.GetRootElement());
        this.SetGroupElement(this.GetCurrentElement());
        this.SetContainerElement2(this.GetCurrentElement());
        // Only the block variant sets the list parent, so list entries can be written only after
        // this overload.
        this.SetCurrentListElement(this.GetCurrentElement());
        this.GetDocument().AppendChild(this.GetRootElement());
    }

    /// <summary>
    /// Creates list entry element
    /// <param name="entity">list entry</param>
    /// </summary>
    public void Add(INestedList entity)
    {
        if (this.currentListElement == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389481));
        }

        XmlElement elemEntity = this.GetDocument().CreateElement(this.GetPrefix(), this.listItemElementName, this.GetNamespaceUri());
        this.currentListElement.AppendChild(elemEntity);

        this.SetCurrentElement(elemEntity);

        base.Visit30((INamed2)entity);
        base.Visit11((ISummary)entity);

        // The parent is pushed before descending and popped after, so nested entries of any depth
        // return to the right list parent; a throw from a child leaves the stack unbalanced.
        if (entity.Count > 0)
        {
            // entry has child entries - they are written under current entry
            this.parentElements.Push(this.currentListElement);
            this.SetCurrentListElement(this.GetCurrentElement());

            foreach (INestedList child in entity)
            {
                child.Attach((IElementContainer)this);
            }

            this.SetCurrentListElement(this.parentElements.Pop());
        }
    }

    /// <summary>
    /// Creates XML document with its root element
    /// <param name="document">drawing node</param>
    /// </summary>
    public void Add(IDrawingNode2 document)
    {
        if (document == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389547));
        }
        this.SetDocument(new XmlDocument());
        this.SetRootElement(this.GetDocument().CreateElement(this.GetPrefix(), this.GetName7(), this.GetNamespaceUri()));
        this.SetCurrentElement(this.GetRootElement());
        this.SetGroupElement(this.GetCurrentElement());
        this.SetContainerElement2(this.GetCurrentElement());
        this.GetDocument().AppendChild(this.GetRootElement());
    }

    /// <summary>
    /// Creates renderable element
    /// <param name="blocks">renderable object</param>
    /// </summary>
    public void Add(IRenderable blocks)
    {
        if (this.GetRootElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389901));
        }

        XmlElement elem = this.GetDocument().CreateElement(this.GetPrefix(), this.renderableElementName, this.GetNamespaceUri());
        this.GetRootElement().AppendChild(elem);
        this.SetCurrentElement(elem);
    }

    /// <summary>
    /// Finds dimension element and makes it current
    /// <param name="point">dimension entity</param>
    /// </summary>
    public bool Visit(DimensionEntity point)
    {
        if (point == null)
        {
            return false;
        }

        if (this.GetRootElement() == null)
        {
            return false;
        }

        // Non-element children such as comments or text nodes are skipped; only
        // the first matching element is made current.
        foreach (XmlElement element in this.GetRootElement().ChildNodes.OfType<XmlElement>())
        {
            // check element name first
            if (element.LocalName != this.dimensionElementName)
            {
                continue;
            }

            XmlElement elem = element;
            // element found, set it as current
            this.SetCurrentElement(elem);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Finds renderable element and makes it current
    /// <param name="blocks">renderable object</param>
    /// </summary>
    public bool Visit(IRenderable blocks)
    {
        if (blocks == null)
        {
            return false;
        }

        if (this.GetRootElement() == null)
        {
            return false;
        }

        foreach (XmlElement element in this.GetRootElement().ChildNodes.OfType<XmlElement>())
        {
            // check element name first
            if (element.LocalName == this.renderableElementName)
            {
                XmlElement elem = element;

                this.SetCurrentElement(elem);

                return true;
            }
        }

        return false;
    }

    public bool Visit(IShapeList document)
    {
        if (document == null)
        {
            return false;
        }

        if (this.GetRootElement() == null)
        {
            return false;
        }

        // Every container child adds one item; a read-only item stops the loop and makes the whole
        // read return false even if earlier items were added.
        foreach (XmlElement element in this.GetRootElement().ChildNodes.OfType<XmlElement>())
        {
            // check element name first
            if (element.LocalName != this.containerElementName)
            {
                continue;
            }

            XmlElement elem = element;

            this.SetSequenceElement(elem);
            this.SetCurrentElement(elem);

            // read child item
            IFontFaceList primitive = document.GetItem();

            primitive.Register((IVisitor2)this);

            if (primitive.IsReadOnly2())
            {
                return false;
            }

            document.Add(primitive);
        }

        // An empty container or no container children count as failure.
        return document.Count > 0;
    }

    /// <summary>
    /// Opens XML document
    /// <param name="document">document object</param>
    /// <param name="stream">XML input stream</param>
    /// </summary>
    public bool Visit(IEntityDocument document, Stream stream)
    {
        if (document == null)
        {
            return false;
        }

        if (stream == null)
        {
            return false;
        }

        try
        {
            XmlDocument doc = new XmlDocument();

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.NameTable = new NameTable();
            GeneratedNamespaceManager namespaceManager = new GeneratedNamespaceManager(settings.NameTable);
            // A custom namespace manager lets prefixes be resolved that the document itself may
            // not declare.
            XmlParserContext context = new XmlParserContext(null, namespaceManager, null, XmlSpace.Default);

            using (XmlReader reader = XmlReader.Create(stream, settings, context))
            {
                doc.Load(reader);
            }

            this.SetRootElement(doc.DocumentElement);

            if (this.GetRootElement() == null)
            {
                return false;
            }

            this.SetPrefix(this.GetRootElement().Prefix);
            this.SetName(this.GetRootElement().LocalName);
            this.SetNamespaceUri(this.GetRootElement().NamespaceURI);

            this.SetCurrentElement(this.GetRootElement());

            this.SetGroupElement(this.GetRootElement());
            this.SetContainerElement2(this.GetRootElement());
        }
        catch
        {
            // Any parse or read failure is swallowed and reported as false, leaving the writer
            // state partly updated.
            return false;
        }

        return true;
    }

    /// <summary>
    /// Opens XML document
    /// <param name="document">block object</param>
    /// <param name="stream">XML input stream</param>
    /// </summary>
    public bool Visit(BlockEntity2 document, Stream stream)
    {
        if (document == null)
        {
            return false;
        }

        if (stream == null)
        {
            return false;
        }

        try
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);

            this.SetRootElement(doc.DocumentElement);

            if (this.GetRootElement() == null)
            {
                return false;
            }

            this.SetPrefix(this.GetRootElement().Prefix);
            this.SetName(this.GetRootElement().LocalName);
            this.SetNamespaceUri(this.GetRootElement().NamespaceURI);

            this.SetCurrentElement(this.GetRootElement());

            this.SetCurrentListElement(this.GetRootElement());

            this.SetGroupElement(this.GetRootElement());
            this.SetContainerElement2(this.GetRootElement());
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Reads list entry elements
    /// <param name="primitive">list entry</param>
    /// </summary>
    public bool Visit(INestedList primitive)
    {
        if (primitive == null)
        {
            return false;
        }

        if (this.GetCurrentListElement() == null)
        {
            return false;
        }

        foreach (XmlElement element in this.GetCurrentListElement().ChildNodes)
        {
            // check element name first
            if (element.LocalName != this.listItemElementName)
            {
                continue;
            }

            XmlElement elem = element;
            // element found, set it as current and read attributes
            this.SetCurrentElement(elem);

            if (!base.Visit((INamed2)primitive))
            {
                continue;
            }

            base.Visit((ISummary)primitive);

            // check child entries
            INestedList child = primitive.Pop();

            this.SetCurrentListElement(elem);
            child.Attach((IVisitor3)this);
            primitive.Add(child);
        }

        return !string.IsNullOrEmpty(primitive.GetName());
    }

    #endregion Public methods

    /// <summary>
    /// Opens XML document
    /// <param name="document">drawing node</param>
    /// <param name="stream">XML input stream</param>
    /// </summary>
    /// <returns>true in case of success, false otherwise</returns>
    public bool Visit(IDrawingNode2 document, Stream stream)
    {
        if (document == null)
        {
            return false;
        }

        if (stream == null)
        {
            return false;
        }

        try
        {
            XmlDocument doc = new XmlDocument();

            StreamReader rdr = new StreamReader(stream);

            string contents;
            try
            {
                contents = rdr.ReadToEnd();
            }
            finally
            {
                rdr.Dispose();
            }

            // A fixed text substitution is applied to the raw contents before parsing, so the
            // stream is decoded as text first and must fit in memory.
            contents = contents.Replace(
                ResourceStrings2.GetString(-923389583),
                ResourceStrings2.GetString(-923315047)
            );

            doc.LoadXml(contents);

            // DocumentElement is used, so a leading declaration or comment does not hide the root.
            this.SetRootElement(doc.DocumentElement);

            if (this.GetRootElement() == null)
            {
                return false;
            }

            this.SetPrefix(this.GetRootElement().Prefix);
            this.SetName(this.GetRootElement().LocalName);
            this.SetNamespaceUri(this.GetRootElement().NamespaceURI);

            this.SetCurrentElement(this.GetRootElement());

            this.SetGroupElement(this.GetRootElement());
            this.SetContainerElement2(this.GetRootElement());
        }
        catch
        {
            return false;
        }

        return true;
    }
}
