/// <summary>
/// Represents an attributes parser of the "TextArea" node
/// </summary>
internal sealed class TextAreaElement2 : TextAccumulator
{
    /// <summary>
    /// Specifies the name of the element
    /// </summary>
    public const string TagName = "textarea";
    /// <summary>
    /// Read-only state is kept in this field rather than in Attributes; AddChild writes it back as
    /// a flag, and FromAttributes sets it from the attribute's presence.
    /// </summary>
    private bool _isReadOnly;
    private string _placeholder;

    /// <inheritdoc />
    public override string GetName2()
    {
        return TagName;
    }

    /// <inheritdoc />
    public override ContentCategories CreateWriter()
    {
        return ContentCategories.Flow | ContentCategories.Phrasing |
               ContentCategories.Interactive | ContentCategories.FormAssociated;
    }

    /// <inheritdoc />
    protected internal override void AddChild(IStringAttributes context)
    {
        // Keeps the readonly attribute in step with the field: it is added as a flag when true and
        // removed when false, so an old value cannot linger.
        if (_isReadOnly)
        {
            Attributes.Add(new NamedFlag2("readonly", _isReadOnly));
        }
        else
        {
            Attributes.Remove("readonly");
        }

        // Placeholder is added only when it is non-empty; a null or empty value leaves any
        // existing placeholder attribute as it is.
        if (!TextDirectionAlt.IsNullOrEmpty(_placeholder))
        {
            Attributes.Add("placeholder", _placeholder);
        }
    }

    /// <inheritdoc />
    public override DocumentNode CreateBlueprint()
    {
        // The copy takes both fields directly and copies every other attribute except the excluded
        // names, so placeholder and readonly come only from the fields.
        var copy = new TextAreaElement2();
        copy.Uses = Uses;
        copy._placeholder = _placeholder;
        copy._isReadOnly = _isReadOnly;
        NamedItemCollection2.CopyAttributes(GetContext(), copy.GetContext(), Excluded);
        return copy;
    }

    public bool IsReadOnly()
    {
        return _isReadOnly;
    }

    public void SetReadOnly(bool value)
    {
        _isReadOnly = value;
    }

    public string GetPlaceholder()
    {
        return _placeholder;
    }

    public void SetPlaceholder(string value)
    {
        _placeholder = value;
    }        

    internal static TextAreaElement2 FromAttributes(NamedItemCollection2 attributes)
    {
        var node = new TextAreaElement2();
        if (!SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
        {
            var placeHolderAttribute = attributes.Get("placeholder");
            node._placeholder = placeHolderAttribute;
            var readOnly = attributes.Get("readonly");
            // Any readonly attribute that is present, whatever its value, marks the node
            // read-only.
            if (readOnly != null)
            {
                node._isReadOnly = true;
            }
            NamedItemCollection2.CopyAttributes(attributes, node.GetContext(), Excluded);
        }
        return node;
    }

    /// <summary>
    /// These names are handled through the fields and left out of attribute copies, so they are not
    /// duplicated when AddChild adds them again.
    /// </summary>
    private static readonly string[] Excluded = {"placeholder", "readonly"};
}
