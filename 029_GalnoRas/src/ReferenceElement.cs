/// <summary>
/// Represents a metadata element with a URI, a media type and a relation.
/// </summary>
internal sealed partial class ReferenceElement : AttributedNodeBase, IResettable
{
    /// <summary>
    /// Initializes the element.
    /// </summary>
    public ReferenceElement()
    {
    }

    /// <summary>
    /// Values are stored as given, with no blank check; Reset2 treats a blank value as absent.
    /// </summary>
    public ReferenceElement(string uri)
    {
        this.uri = uri;
    }

    public ReferenceElement(string uri, string mediaType, string relation)
    {
        this.uri = uri;
        this.mediaType = mediaType;
        this.relation = relation;
    }

    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678597408);
    }

    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        // The element is Metadata only, unless the attribute list is non-empty and contains one
        // specific name. That adds Flow and Phrasing.
        if (!(EnumerableExtensions.IsEmptySequence<ICssNode>(this.attributeList) ? false : this.attributeList.Contains(StringTable.Lookup(678597437))))
            return ContentCategory.Metadata;
        return ContentCategory.Metadata | ContentCategory.Flow | ContentCategory.Phrasing;
    }
    /// <summary>
    /// Writes the URI, the media type and the relation to the attribute list.
    /// </summary>
    public void Reset2()
    {
        // Each of the three fields is written when non-blank and removed otherwise, so afterwards
        // the attributes mirror the fields.
        if (!TextFlow.IsNullOrBlank(this.uri))
            this.attributeList.SetValue(StringTable.Lookup(678593922), this.uri);
        else
            this.attributeList.Remove(StringTable.Lookup(678593922));
        if (!TextFlow.IsNullOrBlank(this.mediaType))
            this.attributeList.SetValue(StringTable.Lookup(678597390), this.mediaType);
        else
            this.attributeList.Remove(StringTable.Lookup(678597390));
        if (!TextFlow.IsNullOrBlank(this.relation))
            this.attributeList.SetValue(StringTable.Lookup(678465886), this.relation);
        else
            this.attributeList.Remove(StringTable.Lookup(678465886));
    }
    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var clone = new ReferenceElement();
        clone.uri = this.uri;
        clone.mediaType = this.mediaType;
        clone.relation = this.relation;
        // The three attributes backed by fields are excluded, so the clone's Reset2 writes them
        // from the copied fields.
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), StringTable.Lookup(678593922), StringTable.Lookup(678597390), StringTable.Lookup(678465886));
        return (Node2) clone;
    }

    /// <summary>
    /// Gets the URI of the element.
    /// </summary>
    public string Uri()
    {
        return this.uri;
    }

    /// <summary>
    /// Sets the URI of the element.
    /// </summary>
    public void Uri(string value)
    {
        // The setters store blank values too; Reset2 later removes such attributes.
        this.uri = value;
    }

    /// <summary>
    /// Gets the media type of the element.
    /// </summary>
    public string MediaType()
    {
        return this.mediaType;
    }

    /// <summary>
    /// Sets the media type of the element.
    /// </summary>
    public void MediaType(string value)
    {
        this.mediaType = value;
    }

    /// <summary>
    /// Gets the relation of the element.
    /// </summary>
    public string Relation()
    {
        return this.relation;
    }

    /// <summary>
    /// Sets the relation of the element.
    /// </summary>
    public void Relation(string value)
    {
        this.relation = value;
    }

    internal static ReferenceElement FromAttributes(DeclarationList xml)
    {
        var element = new ReferenceElement();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(xml))
            return element;
        string str1 = xml.GetValueOf(StringTable.Lookup(678593922));
        // Only null is skipped here. An empty or blank value is stored, and Reset2 then removes
        // that attribute.
        if (str1 != null)
            element.Uri(str1);
        string str2 = xml.GetValueOf(StringTable.Lookup(678597390));
        if (str2 != null)
            element.MediaType(str2);
        string str3 = xml.GetValueOf(StringTable.Lookup(678465886));
        if (str3 != null)
            element.Relation(str3);
        // The three backed attributes are held only in the fields; all others are copied.
        DeclarationList.CopyExcept(xml, element.Attributes(), StringTable.Lookup(678593922), StringTable.Lookup(678597390), StringTable.Lookup(678465886));
        return element;
    }
}
