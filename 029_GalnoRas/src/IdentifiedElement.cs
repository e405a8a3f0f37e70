/// <summary>
/// Represents a text element with a value that has a default.
/// </summary>
internal sealed partial class IdentifiedElement : ComponentText, IResettable
{
    /// <summary>
    /// Initializes a new instance of the <see cref="IdentifiedElement"/> class.
    /// </summary>
    public IdentifiedElement()
    {
        // The stored value never stays blank, because the constructors and the setter use the same
        // default.
        this.storedValue = StringTable.Lookup(678621178);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IdentifiedElement"/> class.
    /// </summary>
    public IdentifiedElement(string value)
      : base(value)
    {
        this.storedValue = StringTable.Lookup(678621178);
    }
    /// <summary>
    /// Gets HTML element tag name.
    /// </summary>
    public override string TagName()
    {
        return StringTable.Lookup(678469870);
    }
    /// <summary>
    /// Gets the content categories of the current element.
    /// </summary>
    public override ContentCategory ContentCategories()
    {
        return ContentCategory.Metadata | ContentCategory.Flow | ContentCategory.Phrasing;
    }
    /// <summary>
    /// Writes the value to the attribute list.
    /// </summary>
    public void Reset2()
    {
        // Always written, even at the default, because the stored value is never blank.
        this.attributeList.SetValue(StringTable.Lookup(678465886), this.storedValue);
    }

    /// <summary>
    /// Clones the current node.
    /// </summary>
    protected internal override Node2 Clone()
    {
        var clone = new IdentifiedElement();
        clone.text = this.text;
        // The value attribute is excluded below, so the clone's Reset2 writes it from storedValue.
        clone.storedValue = this.storedValue;
        DeclarationList.CopyExcept(Attributes(), clone.Attributes(), StringTable.Lookup(678465886));
        return (Node2) clone;
    }

    /// <summary>
    /// Gets the value of the element.
    /// </summary>
    public string Value()
    {
        return this.storedValue;
    }

    /// <summary>
    /// Sets the value of the element; a blank value restores the default.
    /// </summary>
    public void Value(string value)
    {
        // Blank restores the default instead of storing an empty value.
        if (TextFlow.IsNullOrBlank(value))
            this.storedValue = StringTable.Lookup(678621178);
        else
            this.storedValue = value;
    }

    internal static IdentifiedElement FromAttributes(DeclarationList xml)
    {
        var element = new IdentifiedElement();
        if (EnumerableExtensions.IsEmptySequence<ICssNode>(xml))
            return element;
        string str = xml.GetValueOf(StringTable.Lookup(678465886));
        // A blank attribute keeps the default, as in the setter.
        if (!TextFlow.IsNullOrBlank(str))
            element.storedValue = str;
        DeclarationList.CopyExcept(xml, element.Attributes(), StringTable.Lookup(678465886));
        return element;
    }
}
