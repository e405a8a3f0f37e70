/*
 * Maps a tree of model objects to an XmlDocument and reads it back, through paired visitor
 * methods: void VisitNN methods write and bool Visit overloads read. The structural writers nest
 * elements in a fixed chain: sequence under the container element, then a category-named
 * container, group, list, items and element. Each creates its child under the element held by the
 * previous level. Attribute writers and readers then act on whichever element is current. All
 * methods share the element slot fields, so the walk order decides where each element or attribute
 * lands.
 */
using System;
using System.Xml;

/// <summary>
/// Derived classes supply the INamedElement visits and may override the type and name attribute
/// names. They must set the document and the starting slot elements before any structural visit
/// runs.
/// </summary>
internal abstract class XmlSerializerBase : IEntityVisitor3, IVisitor2
{
    /// <summary>
    /// Returned by GetName7 and replaced by SetName; no method here uses it to build elements.
    /// </summary>
    private string ns;
    /// <summary>
    /// Prefix passed to every CreateElement call, read through GetPrefix.
    /// </summary>
    private string ns_declaration;
    /// <summary>
    /// Namespace URI passed to every CreateElement call, read through GetNamespaceUri, so every
    /// created element shares one prefix and namespace.
    /// </summary>
    private string ns_declaration_value;
    /// <summary>
    /// The constructor rejects null, but SetContext accepts any value; reading an
    /// IDocumentContainer returns false whenever this is null.
    /// </summary>
    private IStreamStore context;

    /// <summary>
    /// Owner document for every created element; it must be set before any structural writer runs,
    /// as each calls GetDocument().CreateElement.
    /// </summary>
    private XmlDocument curDoc;

    /// <summary>
    /// Target of every attribute writer and source of every attribute reader; structural writers
    /// and readers move it to the element they create or visit.
    /// </summary>
    private XmlElement currentElement;
    /// <summary>
    /// Element under which element-level children are created or read; Visit19 and the IEntityList
    /// reader set it to an items element.
    /// </summary>
    private XmlElement parentElement;
    /// <summary>
    /// Holds the current group element; list-level children are appended under it and read from it.
    /// </summary>
    private XmlElement listElement;
    /// <summary>
    /// Element under which items elements are created or read; set to the container element by
    /// Visit27 and by the IDocumentContainer reader.
    /// </summary>
    private XmlElement itemsElement;
    /// <summary>
    /// Element under which group elements are created or read; set to each container element when
    /// writing or reading.
    /// </summary>
    private XmlElement groupElement;
    /// <summary>
    /// Starting point for Visit6, which appends the sequence element under it; nothing in this
    /// class assigns it except SetContainerElement.
    /// </summary>
    private XmlElement containerElement;
    /// <summary>
    /// Sequence element that holds container elements; set by Visit6 on write, and it must be set
    /// before reading an IFontFaceList.
    /// </summary>
    private XmlElement sequenceElement;
    private XmlElement rootElement;

    /// <summary>
    /// Left to derived classes along with the bool INamedElement overload below.
    /// </summary>
    public abstract void Visit35(INamedElement a);

    public abstract bool Visit(INamedElement a);

    /// <summary>
    /// Attribute names are resolved once per instance at construction. Each writer and its matching
    /// reader use the same field, so a value written under a name is read back under that same
    /// name.
    /// </summary>
    private string NAME_ATTRIBUTE = ResourceStrings2.GetString(-923301175);
    private string TITLE_ATTRIBUTE = ResourceStrings2.GetString(-923391890);
    private string DESCRIPTION_ATTRIBUTE = ResourceStrings2.GetString(-923386553);
    private string CAPTION_ATTRIBUTE = ResourceStrings2.GetString(-923386538);
    private string HEIGHT_ATTRIBUTE = ResourceStrings2.GetString(-923391395);
    private string HINT_ATTRIBUTE = ResourceStrings2.GetString(-923391652);
    private string NAME_HOLDER2_ATTRIBUTE = ResourceStrings2.GetString(-923391437);
    private string LINE_ATTRIBUTE = ResourceStrings2.GetString(-923391467);
    private string TAG_ATTRIBUTE = ResourceStrings2.GetString(-923386591);
    private string TITLE3_ATTRIBUTE = ResourceStrings2.GetString(-923302829);
    private string TEXT_VALUE_ATTRIBUTE = ResourceStrings2.GetString(-923386572);
    private string CAPTIONED_ATTRIBUTE = ResourceStrings2.GetString(-923386623);
    private string CONFIG_VALUE_ATTRIBUTE = ResourceStrings2.GetString(-923386598);
    private string NAMED_ITEM_ATTRIBUTE = ResourceStrings2.GetString(-923386136);
    private string PADDING_ATTRIBUTE = ResourceStrings2.GetString(-923386162);
    private string TEXT_SETTING_ATTRIBUTE = ResourceStrings2.GetString(-923391798);
    private string LABELLED_ATTRIBUTE = ResourceStrings2.GetString(-923336536);
    private string MESSAGE_ATTRIBUTE = ResourceStrings2.GetString(-923386159);
    private string TITLE_HOLDER_ATTRIBUTE = ResourceStrings2.GetString(-923391821);
    private string CAPTIONED3_ATTRIBUTE = ResourceStrings2.GetString(-923391859);
    private string SUMMARY_ATTRIBUTE = ResourceStrings2.GetString(-923391816);
    private string DATE_ATTRIBUTE = ResourceStrings2.GetString(-923393889);
    private string NAMED_STRING_ATTRIBUTE = ResourceStrings2.GetString(-923391932);
    private string IDENTIFIER_ATTRIBUTE = ResourceStrings2.GetString(-923391462);
    private string PATH_ATTRIBUTE = ResourceStrings2.GetString(-923386205);
    private string NAMED_VALUE_ATTRIBUTE = ResourceStrings2.GetString(-923386192);
    private string NAME_HOLDER_ATTRIBUTE = ResourceStrings2.GetString(-923386238);
    private string NOTE_ATTRIBUTE = ResourceStrings2.GetString(-923386212);
    private string KEY_ATTRIBUTE = ResourceStrings2.GetString(-923386261);
    private string LABELED_ATTRIBUTE = ResourceStrings2.GetString(-923391927);
    private string TITLED_ATTRIBUTE = ResourceStrings2.GetString(-923391909);
    private string TEXT_ATTRIBUTE = ResourceStrings2.GetString(-923391944);
    private string LABELED5_ATTRIBUTE = ResourceStrings2.GetString(-923391500);
    private string SUBTITLE_ATTRIBUTE = ResourceStrings2.GetString(-923391514);
    /// <summary>
    /// Local names of the structural elements; each reader loop skips children whose local name
    /// differs from the one its writer used.
    /// </summary>
    private string ITEMS_LOCAL_NAME = ResourceStrings2.GetString(-923390491);
    private string GROUP_LOCAL_NAME = ResourceStrings2.GetString(-923393958);
    /// <summary>
    /// Matched as a substring, not exactly, when reading containers; it uses the same resource key
    /// as the ContentCategory.None element name in GetContainerLocalName.
    /// </summary>
    private string CONTAINER_NAME_PART = ResourceStrings2.GetString(-923304311);
    private string SEQUENCE_LOCAL_NAME = ResourceStrings2.GetString(-923386301);
    private string ELEMENT_LOCAL_NAME = ResourceStrings2.GetString(-923390530);
    private string LIST_LOCAL_NAME = ResourceStrings2.GetString(-923394007);
    private string LABELED3_ATTRIBUTE = ResourceStrings2.GetString(-923334613);

    /// <summary>
    /// Parameters map as ns to the name returned by GetName7, ns_declaration to the element prefix
    /// and ns_declaration_value to the namespace URI.
    /// </summary>
    protected XmlSerializerBase(string ns, string ns_declaration, string ns_declaration_value, IStreamStore context)
    {
        // Checked before any field is set, so a failed construction leaves no partly set namespace
        // values.
        if (context == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923386285));
        }
        this.ns = ns;
        this.ns_declaration = ns_declaration;
        this.ns_declaration_value = ns_declaration_value;
        SetContext(context);
    }

    protected IStreamStore GetContext()
    {
        return context;
    }

    protected void SetContext(IStreamStore context)
    {
        this.context = context;
    }

    /// <summary>
    /// Used by both Visit17 and the IKeyedNode reader, so an override changes write and read
    /// together and keeps them matched.
    /// </summary>
    protected virtual string GetTypeAttributeName()
    {
        return ResourceStrings2.GetString(-923391418);
    }

    /// <summary>
    /// Used by both Visit31 and the IStringProperty reader; overriding it renames the attribute on
    /// both sides.
    /// </summary>
    protected virtual string GetNameAttributeName()
    {
        return ResourceStrings2.GetString(-923391442);
    }

    /// <summary>
    /// Returns the ns constructor argument, which is separate from the prefix and namespace URI
    /// used for elements.
    /// </summary>
    protected string GetName7()
    {
        return ns;
    }

    protected void SetName(string ns)
    {
        this.ns = ns;
    }

    protected string GetNamespaceUri()
    {
        return ns_declaration_value;
    }

    protected void SetNamespaceUri(string value)
    {
        ns_declaration_value = value;
    }

    protected string GetPrefix()
    {
        return ns_declaration;
    }

    protected void SetPrefix(string value)
    {
        ns_declaration = value;
    }

    protected XmlDocument GetDocument()
    {
        return curDoc;
    }

    protected void SetDocument(XmlDocument doc)
    {
        curDoc = doc;
    }

    protected XmlElement GetCurrentElement()
    {
        return currentElement;
    }

    protected void SetCurrentElement(XmlElement element)
    {
        currentElement = element;
    }

    protected XmlElement GetParentElement()
    {
        return parentElement;
    }

    protected void SetParentElement(XmlElement element)
    {
        parentElement = element;
    }

    protected XmlElement GetListElement()
    {
        return listElement;
    }

    protected void SetListElement(XmlElement element)
    {
        listElement = element;
    }

    protected XmlElement GetItemsElement()
    {
        return itemsElement;
    }

    protected void SetItemsElement(XmlElement element)
    {
        itemsElement = element;
    }

    protected XmlElement GetGroupElement()
    {
        return groupElement;
    }

    protected void SetGroupElement(XmlElement element)
    {
        groupElement = element;
    }

    protected XmlElement GetContainerElement()
    {
        return containerElement;
    }

    protected void SetContainerElement(XmlElement element)
    {
        containerElement = element;
    }

    protected XmlElement GetSequenceElement()
    {
        return sequenceElement;
    }

    protected void SetSequenceElement(XmlElement element)
    {
        sequenceElement = element;
    }

    protected string GetElementLocalName()
    {
        return ELEMENT_LOCAL_NAME;
    }

    protected string GetListLocalName()
    {
        return LIST_LOCAL_NAME;
    }

    protected string GetItemsLocalName()
    {
        return ITEMS_LOCAL_NAME;
    }

    protected string GetGroupLocalName()
    {
        return GROUP_LOCAL_NAME;
    }

    /// <summary>
    /// Expose the name, hint, title and description attribute names; the title and hint readers and
    /// Visit14 go through these accessors rather than the fields.
    /// </summary>
    protected string GetAttrNameA()
    {
        return NAME_ATTRIBUTE;
    }

    protected string GetAttrNameF()
    {
        return HINT_ATTRIBUTE;
    }

    protected string GetAttrNameB()
    {
        return TITLE_ATTRIBUTE;
    }

    protected string GetAttrNameC()
    {
        return DESCRIPTION_ATTRIBUTE;
    }

    protected XmlElement GetRootElement()
    {
        return rootElement;
    }

    protected void SetRootElement(XmlElement element)
    {
        rootElement = element;
    }

    /// <summary>
    /// Each attribute writer follows this pattern: it throws if there is no current element or no
    /// argument, skips a null or empty value and otherwise sets one attribute on the current
    /// element. The attribute is set, so writing the same visitor twice overwrites it.
    /// </summary>
    public void Visit30(INamed2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        // Empty strings are not written, so on read the attribute is missing and the reader sets
        // null; an empty name comes back as null.
        if (string.IsNullOrEmpty(a.GetName()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(NAME_ATTRIBUTE, a.GetName());
    }

    /// <summary>
    /// Appends a new element-named child under the parent element and makes it current, so the
    /// attribute writers called next stamp it. The argument itself is not read.
    /// </summary>
    public void Visit(IPageSink a)
    {
        if (GetParentElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386280));
        }
        XmlElement xmlElement = GetDocument().CreateElement(GetPrefix(), GetElementLocalName(), GetNamespaceUri());
        GetParentElement().AppendChild(xmlElement);
        SetCurrentElement(xmlElement);
    }

    /// <summary>
    /// Same as the element case one level up: a list-named child goes under the list element and
    /// becomes the target for the attribute writers that follow.
    /// </summary>
    public void Visit(IMultiVisitor a)
    {
        if (GetListElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923385881));
        }
        XmlElement xmlElement = GetDocument().CreateElement(GetPrefix(), GetListLocalName(), GetNamespaceUri());
        GetListElement().AppendChild(xmlElement);
        SetCurrentElement(xmlElement);
    }

    public void Visit20(IIdentifiable a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetIdentifier()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(IDENTIFIER_ATTRIBUTE, a.GetIdentifier());
    }

    public void Visit10(IHintHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetHint()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(HINT_ATTRIBUTE, a.GetHint());
    }

    /// <summary>
    /// Creates the items element and makes it both parent and current. Later IPageSink visits
    /// append their elements under it, and attribute writers called now land on the items element
    /// itself.
    /// </summary>
    public void Visit19(EntityItem a)
    {
        if (GetItemsElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923385896));
        }
        SetParentElement(GetDocument().CreateElement(GetPrefix(), ITEMS_LOCAL_NAME, GetNamespaceUri()));
        SetCurrentElement(GetParentElement());
        GetItemsElement().AppendChild(GetParentElement());
    }

    /// <summary>
    /// The new group element becomes both the list element and the current element, so
    /// IMultiVisitor children nest under it and pending attributes go on the group.
    /// </summary>
    public void Visit24(IEntityList2 a)
    {
        if (GetGroupElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923385987));
        }
        SetListElement(GetDocument().CreateElement(GetPrefix(), GROUP_LOCAL_NAME, GetNamespaceUri()));
        SetCurrentElement(GetListElement());
        SetListElement(GetCurrentElement());
        GetGroupElement().AppendChild(GetListElement());
    }

    public void Visit42(ILabelled a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetLabel4()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(LABELLED_ATTRIBUTE, a.GetLabel4());
    }

    /// <summary>
    /// The container element name depends on the container's ContentCategory. The element is
    /// appended under the sequence element, which Visit6 must have created first.
    /// </summary>
    public void Visit27(IDocumentContainer a)
    {
        if (GetSequenceElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386091));
        }
        XmlElement xmlElement = GetDocument().CreateElement(GetPrefix(), GetContainerLocalName(a), GetNamespaceUri());
        GetSequenceElement().AppendChild(xmlElement);
        SetCurrentElement(xmlElement);
        // Group and items slots both point at the container, so IEntityList2 groups and EntityItem
        // items are siblings directly under it.
        SetGroupElement(GetCurrentElement());
        SetItemsElement(GetCurrentElement());
    }

    public void Visit17(IKeyedNode a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetValue35()))
        {
            return;
        }
        // The attribute name comes from the overridable GetTypeAttributeName instead of a field.
        GetCurrentElement().SetAttribute(GetTypeAttributeName(), a.GetValue35());
    }

    public void Visit18(IDateNode a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetName()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(DATE_ATTRIBUTE, a.GetName());
    }

    public void Visit26(INamedString a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetValue()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(NAMED_STRING_ATTRIBUTE, a.GetValue());
    }

    public void Visit34(ICaptioned2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetCaption()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(CAPTION_ATTRIBUTE, a.GetCaption());
    }

    public void Visit41(ILabeled a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetLabel7()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(LABELED_ATTRIBUTE, a.GetLabel7());
    }

    public void Visit43(ITitled a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetTitle4()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(TITLED_ATTRIBUTE, a.GetTitle4());
    }

    public void Visit5(ITextHolder2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetText()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(TEXT_ATTRIBUTE, a.GetText());
    }

    public void Visit13(ILabeled5 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetLabel()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(LABELED5_ATTRIBUTE, a.GetLabel());
    }

    public void Visit39(ISubtitled a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetSubtitle()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(SUBTITLE_ATTRIBUTE, a.GetSubtitle());
    }

    public void Visit29(INamedValue3 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetValue37()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(NAMED_VALUE_ATTRIBUTE, a.GetValue37());
    }

    public void Visit21(IPathHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetPath()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(PATH_ATTRIBUTE, a.GetPath());
    }

    public void Visit28(INameHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetName()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(NAME_HOLDER_ATTRIBUTE, a.GetName());
    }

    public void Visit12(INoteHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetNote()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(NOTE_ATTRIBUTE, a.GetNote());
    }

    public void Visit8(IKeyHolder2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetKey()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(KEY_ATTRIBUTE, a.GetKey());
    }

    public void Visit7(IMessage a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetMessage()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(MESSAGE_ATTRIBUTE, a.GetMessage());
    }

    public void Visit9(ITagHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetTag()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(TAG_ATTRIBUTE, a.GetTag());
    }

    public void Visit36(ITitled3 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetTitle3()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(TITLE3_ATTRIBUTE, a.GetTitle3());
    }

    public void Visit25(ITextValue2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetText3()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(TEXT_VALUE_ATTRIBUTE, a.GetText3());
    }

    public void Visit40(ICaptioned a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetCaption2()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(CAPTIONED_ATTRIBUTE, a.GetCaption2());
    }

    public void Visit33(IConfigValue a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetValue34()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(CONFIG_VALUE_ATTRIBUTE, a.GetValue34());
    }

    public void Visit15(INamedItem2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetLabel()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(NAMED_ITEM_ATTRIBUTE, a.GetLabel());
    }

    public void Visit16(IPaddingNode a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetText()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(PADDING_ATTRIBUTE, a.GetText());
    }

    /// <summary>
    /// Creates the sequence element under the container element and keeps it in the sequence slot
    /// for Visit27. The current element is left unchanged.
    /// </summary>
    public void Visit6(IFontFaceList a)
    {
        if (GetContainerElement() == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923389743));
        }
        SetSequenceElement(GetDocument().CreateElement(GetPrefix(), SEQUENCE_LOCAL_NAME, GetNamespaceUri()));
        GetContainerElement().AppendChild(GetSequenceElement());
    }

    public void Visit23(ILabeled3 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetLabel()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(LABELED3_ATTRIBUTE, a.GetLabel());
    }

    public void Visit31(IStringProperty a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetValue()))
        {
            return;
        }
        // The attribute name comes from the overridable GetNameAttributeName, so it differs from
        // NAME_ATTRIBUTE unless a subclass makes them equal.
        GetCurrentElement().SetAttribute(GetNameAttributeName(), a.GetValue());
    }

    public void Visit22(ICaptioned3 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetCaption3()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(CAPTIONED3_ATTRIBUTE, a.GetCaption3());
    }

    public void Visit37(IHeightNode a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetHeight()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(HEIGHT_ATTRIBUTE, a.GetHeight());
    }

    public void Visit11(ISummary a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        // Only null is skipped here, so an empty summary is still written as an empty attribute
        // and reads back as an empty string, not null.
        if (a.GetSummary() == null)
        {
            return;
        }
        GetCurrentElement().SetAttribute(SUMMARY_ATTRIBUTE, a.GetSummary());
    }

    /// <summary>
    /// Description and title are checked separately, so either attribute can be written without the
    /// other; nothing is thrown when both are empty.
    /// </summary>
    public void Visit14(ITitledItem a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (!string.IsNullOrEmpty(a.GetDescription()))
        {
            GetCurrentElement().SetAttribute(GetAttrNameC(), a.GetDescription());
        }
        if (!string.IsNullOrEmpty(a.GetTitle()))
        {
            GetCurrentElement().SetAttribute(GetAttrNameB(), a.GetTitle());
        }
    }

    public void Visit4(INameHolder2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetName5()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(NAME_HOLDER2_ATTRIBUTE, a.GetName5());
    }

    public void Visit32(ITextSetting a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetText()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(TEXT_SETTING_ATTRIBUTE, a.GetText());
    }

    public void Visit3(ITitleHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetTitle()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(TITLE_HOLDER_ATTRIBUTE, a.GetTitle());
    }

    public void Visit38(ILineVisitor a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923386701));
        }
        if (string.IsNullOrEmpty(a.GetLine()))
        {
            return;
        }
        GetCurrentElement().SetAttribute(LINE_ATTRIBUTE, a.GetLine());
    }

    /// <summary>
    /// Each attribute reader returns false only when there is no current element or no argument.
    /// Otherwise it always assigns the looked-up value and returns true, even when the attribute is
    /// missing and the value is null.
    /// </summary>
    public bool Visit(INamed2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        // GetAttributeValue returns null for a missing attribute, so any earlier value on the
        // object is replaced with null.
        a.SetName(GetAttributeValue(GetCurrentElement(), NAME_ATTRIBUTE));
        return true;
    }

    public bool Visit(INameHolder2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetName5(GetAttributeValue(GetCurrentElement(), NAME_HOLDER2_ATTRIBUTE));
        return true;
    }

    public bool Visit(ITitledItem a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        // The title is passed to SetTitle3, while Visit14 read it from GetTitle; the reader and
        // writer use different members of ITitledItem.
        a.SetTitle3(GetAttributeValue(GetCurrentElement(), GetAttrNameB()));
        a.SetDescription(GetAttributeValue(GetCurrentElement(), GetAttrNameC()));
        return true;
    }

    public bool Visit(ITextSetting a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.WriteText(GetAttributeValue(GetCurrentElement(), TEXT_SETTING_ATTRIBUTE));
        return true;
    }

    public bool Visit(ICaptioned3 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetCaption3(GetAttributeValue(GetCurrentElement(), CAPTIONED3_ATTRIBUTE));
        return true;
    }

    public bool Visit(ITitleHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetTitle(GetAttributeValue(GetCurrentElement(), TITLE_HOLDER_ATTRIBUTE));
        return true;
    }

    public bool Visit(ISummary a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetSummary(GetAttributeValue(GetCurrentElement(), SUMMARY_ATTRIBUTE));
        return true;
    }

    public bool Visit(IHeightNode a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetHeight(GetAttributeValue(GetCurrentElement(), HEIGHT_ATTRIBUTE));
        return true;
    }

    public bool Visit(IStringProperty a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetValue(GetAttributeValue(GetCurrentElement(), GetNameAttributeName()));
        return true;
    }

    public bool Visit(ILabeled3 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetLabel(GetAttributeValue(GetCurrentElement(), LABELED3_ATTRIBUTE));
        return true;
    }

    public bool Visit(IHintHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetHint(GetAttributeValue(GetCurrentElement(), GetAttrNameF()));
        return true;
    }

    /// <summary>
    /// Reads every element-named child of the parent element into the list. For each one it makes
    /// the child current, obtains an item from the list, lets the item accept this visitor so the
    /// attribute readers fill it, then adds it.
    /// </summary>
    public bool Visit(EntityItem a)
    {
        if (a == null)
        {
            return false;
        }
        if (GetParentElement() == null)
        {
            return false;
        }
        // The foreach casts every child node to XmlElement, so it relies on the parent holding
        // only element children.
        foreach (XmlElement child in GetParentElement().ChildNodes)
        {
            // Children with other local names are skipped, so an items element holding two element
            // children and one other child yields two items.
            if (child.LocalName != GetElementLocalName())
            {
                continue;
            }
            SetCurrentElement(child);
            IPageSink item = a.GetItem();
            item.Accept((IVisitor2)this);
            // A true IsReady after reading stops the loop and returns false. Items added before it
            // stay in the list, and later children are not read.
            if (item.IsReady())
            {
                return false;
            }
            a.Add(item);
        }
        // Returns false for an empty result even when nothing failed. For example, a parent with
        // no element-named children leaves Count at 0 unless the list already held items.
        return a.Count > 0;
    }

    /// <summary>
    /// Same loop as the EntityItem reader, one level up: list-named children of the list element
    /// are read into IMultiVisitor items, and a true IsHandled stops the loop with false.
    /// </summary>
    public bool Visit(IEntityList2 a)
    {
        if (a == null)
        {
            return false;
        }
        if (GetListElement() == null)
        {
            return false;
        }
        foreach (XmlElement child in GetListElement().ChildNodes)
        {
            if (child.LocalName != GetListLocalName())
            {
                continue;
            }
            SetCurrentElement(child);
            IMultiVisitor item = a.GetCurrent();
            item.Accept((IVisitor2)this);
            if (item.IsHandled())
            {
                return false;
            }
            a.Add(item);
        }
        return a.Count > 0;
    }

    public bool Visit(IKeyedNode a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetValue11(GetAttributeValue(GetCurrentElement(), GetTypeAttributeName()));
        return true;
    }

    public bool Visit(IDateNode a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetName(GetAttributeValue(GetCurrentElement(), DATE_ATTRIBUTE));
        return true;
    }

    /// <summary>
    /// Walks the sequence element's children and, for each container-like child, looks up a
    /// container by the child's local name and registers this visitor with it so it reads its own
    /// content.
    /// </summary>
    public bool Visit(IFontFaceList a)
    {
        if (a == null)
        {
            return false;
        }
        if (GetSequenceElement() == null)
        {
            return false;
        }
        foreach (XmlElement child in GetSequenceElement().ChildNodes)
        {
            // Because this is a substring test, any container name that includes
            // CONTAINER_NAME_PART is read; a child whose name lacks it is skipped even if a
            // container exists for it.
            if (!child.LocalName.Contains(CONTAINER_NAME_PART))
            {
                continue;
            }
            SetCurrentElement(child);
            // The group slot must point at the container before Register runs, because the
            // IItemList reader below starts from the group element.
            SetGroupElement(GetCurrentElement());
            // A local name the list cannot resolve ends the whole read with false, so later
            // containers are not processed.
            IDocumentContainer container = a.Lookup(child.LocalName);
            if (container == null)
            {
                return false;
            }
            container.Register((IVisitor2)this);
            // A container that reports itself loaded after registration also stops the loop with
            // false, before it is added.
            if (container.GetIsLoaded())
            {
                return false;
            }
            a.Add(container);
        }
        return a.Count > 0;
    }

    /// <summary>
    /// Needs a non-null context, then points the items slot at the current element, which the
    /// IFontFaceList reader set to the container. This lets the IEntityList reader find items
    /// elements under it. The GetSummary result is not used.
    /// </summary>
    public bool Visit(IDocumentContainer a)
    {
        if (a == null)
        {
            return false;
        }
        if (GetContext() == null)
        {
            return false;
        }
        a.GetSummary();
        SetItemsElement(GetCurrentElement());
        return true;
    }

    public bool Visit(INamedString a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetValue(GetAttributeValue(GetCurrentElement(), NAMED_STRING_ATTRIBUTE));
        return true;
    }

    public bool Visit(ICaptioned2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetCaption(GetAttributeValue(GetCurrentElement(), CAPTION_ATTRIBUTE));
        return true;
    }

    public bool Visit(ILabelled a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetLabel4(GetAttributeValue(GetCurrentElement(), LABELLED_ATTRIBUTE));
        return true;
    }

    public bool Visit(IMessage a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetMessage(GetAttributeValue(GetCurrentElement(), MESSAGE_ATTRIBUTE));
        return true;
    }

    public bool Visit(ILineVisitor a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetLine(GetAttributeValue(GetCurrentElement(), LINE_ATTRIBUTE));
        return true;
    }

    public bool Visit(ITagHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetTag(GetAttributeValue(GetCurrentElement(), TAG_ATTRIBUTE));
        return true;
    }

    public bool Visit(ITitled3 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetTitle4(GetAttributeValue(GetCurrentElement(), TITLE3_ATTRIBUTE));
        return true;
    }

    public bool Visit(ITextValue2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetText3(GetAttributeValue(GetCurrentElement(), TEXT_VALUE_ATTRIBUTE));
        return true;
    }

    public bool Visit(ICaptioned a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetCaption2(GetAttributeValue(GetCurrentElement(), CAPTIONED_ATTRIBUTE));
        return true;
    }

    public bool Visit(IConfigValue a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetValue10(GetAttributeValue(GetCurrentElement(), CONFIG_VALUE_ATTRIBUTE));
        return true;
    }

    public bool Visit(INamedItem2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetLabel(GetAttributeValue(GetCurrentElement(), NAMED_ITEM_ATTRIBUTE));
        return true;
    }

    public bool Visit(IPaddingNode a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetText(GetAttributeValue(GetCurrentElement(), PADDING_ATTRIBUTE));
        return true;
    }

    public bool Visit(IIdentifiable a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetIdentifier(GetAttributeValue(GetCurrentElement(), IDENTIFIER_ATTRIBUTE));
        return true;
    }

    public bool Visit(IPathHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetPath(GetAttributeValue(GetCurrentElement(), PATH_ATTRIBUTE));
        return true;
    }

    public bool Visit(INamedValue3 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetValue13(GetAttributeValue(GetCurrentElement(), NAMED_VALUE_ATTRIBUTE));
        return true;
    }

    /// <summary>
    /// Reads group-named children of the group element. Each child becomes both the list and
    /// current element before the new item reads itself through AddItem, so its IEntityList2 visit
    /// and pending attribute reads target that group.
    /// </summary>
    public bool Visit(IItemList a)
    {
        if (a == null)
        {
            return false;
        }
        if (GetGroupElement() == null)
        {
            return false;
        }
        foreach (XmlElement child in GetGroupElement().ChildNodes)
        {
            if (child.LocalName != GetGroupLocalName())
            {
                continue;
            }
            SetListElement(child);
            SetCurrentElement(child);
            IEntityList2 item = a.NewItem();
            item.AddItem((IVisitor2)this);
            // A true IsFixedSize on a freshly read item ends the read with false without adding
            // it.
            if (item.IsFixedSize())
            {
                return false;
            }
            a.Add(item);
        }
        return a.Count > 0;
    }

    /// <summary>
    /// Reads items-named children of the items element. Each child becomes both parent and current,
    /// so the item's attribute reads use that element and its EntityItem visit then walks that
    /// element's children.
    /// </summary>
    public bool Visit(IEntityList a)
    {
        if (a == null)
        {
            return false;
        }
        if (GetItemsElement() == null)
        {
            return false;
        }
        foreach (XmlElement child in GetItemsElement().ChildNodes)
        {
            if (child.LocalName != GetItemsLocalName())
            {
                continue;
            }
            SetParentElement(child);
            SetCurrentElement(child);
            EntityItem item = a.First();
            item.Accept((IVisitor2)this);
            // A true IsEnabled after reading stops the loop and returns false, before the item is
            // added.
            if (item.IsEnabled())
            {
                return false;
            }
            a.Add(item);
        }
        return a.Count > 0;
    }

    public bool Visit(INameHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetName7(GetAttributeValue(GetCurrentElement(), NAME_HOLDER_ATTRIBUTE));
        return true;
    }

    public bool Visit(INoteHolder a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetNote(GetAttributeValue(GetCurrentElement(), NOTE_ATTRIBUTE));
        return true;
    }

    public bool Visit(IKeyHolder2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetKey(GetAttributeValue(GetCurrentElement(), KEY_ATTRIBUTE));
        return true;
    }

    public bool Visit(ILabeled a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetLabel(GetAttributeValue(GetCurrentElement(), LABELED_ATTRIBUTE));
        return true;
    }

    public bool Visit(ITitled a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetTitle4(GetAttributeValue(GetCurrentElement(), TITLED_ATTRIBUTE));
        return true;
    }

    public bool Visit(ITextHolder2 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetText(GetAttributeValue(GetCurrentElement(), TEXT_ATTRIBUTE));
        return true;
    }

    public bool Visit(ILabeled5 a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetLabel(GetAttributeValue(GetCurrentElement(), LABELED5_ATTRIBUTE));
        return true;
    }

    public bool Visit(ISubtitled a)
    {
        if (GetCurrentElement() == null || a == null)
        {
            return false;
        }
        a.SetSubtitle(GetAttributeValue(GetCurrentElement(), SUBTITLE_ATTRIBUTE));
        return true;
    }

    /// <summary>
    /// Matches on local name first, ignoring any prefix, so an attribute written with or without a
    /// namespace prefix is found. It returns the first match in attribute order.
    /// </summary>
    protected string GetAttributeValue(XmlElement element, string name)
    {
        foreach (XmlAttribute attribute in element.Attributes)
        {
            if (attribute.LocalName == name)
            {
                return attribute.Value;
            }
        }
        // Fallback when no local name matches: the name is inserted into a resource format string,
        // and the result is tried as a full attribute name.
        string qualifiedName = string.Format(ResourceStrings2.GetString(-923389847), name);
        if (element.HasAttribute(qualifiedName))
        {
            return element.GetAttribute(qualifiedName);
        }
        // Null means neither lookup found the attribute; every reader passes this on to its
        // setter.
        return null;
    }

    /// <summary>
    /// Picks the container element's local name from its ContentCategory. Reading back relies on
    /// the IFontFaceList substring match and the Lookup by this same local name.
    /// </summary>
    private string GetContainerLocalName(IDocumentContainer container)
    {
        switch (container.GetTables())
        {
            case ContentCategory.None:
                return ResourceStrings2.GetString(-923304311);
            case ContentCategory.Drawing:
                return ResourceStrings2.GetString(-923392248);
            case ContentCategory.Layout:
                return ResourceStrings2.GetString(-923387678);
            case ContentCategory.Block:
                return ResourceStrings2.GetString(-923387650);
            case ContentCategory.Resource:
                return ResourceStrings2.GetString(-923392214);
        }
        // Categories outside the five listed cases get the same name as ContentCategory.None.
        return ResourceStrings2.GetString(-923304311);
    }
}
