/*
 * Models the HTML object element. The data and type values are kept in fields, and all other
 * attributes stay in the attribute collection. FromElement and Clone copy every attribute except
 * data and type into the node's context, and set those two separately. CreateWriter adds
 * Interactive to the categories only when a usemap attribute is present. Child validation accepts
 * param and embed elements, and elements whose direct base type is CitationElement.
 */
using System;

/// <summary>
/// Represents the OBJECT element.
/// </summary>
internal sealed class ObjectElement : ElementNode4
{
    #region Fields

    public const string TagName = "object";

    private string data;
    private string type;

    #endregion

    #region HtmlElementConverter

    public override string GetName2() => TagName;

    #endregion

    #region HtmlNodeParser

    public override ContentCategories CreateWriter()
    {
        // With usemap present, the element has Interactive on top of the Flow, Phrasing, Embedded
        // and FormAssociated categories.
        if (!SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(this.attributes) && this.attributes.Contains("usemap"))
            return (ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Interactive | ContentCategories.Embedded | ContentCategories.FormAssociated);

        return (ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Embedded | ContentCategories.FormAssociated);
    }

    protected internal override ContentCategories GetContentCategory() => ContentCategories.None;

    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (Validator.IsNull(childElement))
            throw new ArgumentNullException(nameof(childElement));

        var isParam = childElement.GetName2() == "param";
        // Only the immediate base type is compared, so a class derived further down from
        // CitationElement does not pass this test.
        var isSvg = childElement.GetType().BaseType == typeof(CitationElement);
        var isEmbed = childElement.GetName2() == "embed";

        if (isParam || isSvg || isEmbed)
            return OperationResult.Valid;

        var message = $"Only zero or more PARAM elements, then transparent element(s) are allowed to be children of this OBJECT element, but not specified '{childElement.GetName2()}' element with content category '{childElement.CreateWriter()}'";
        return new OperationResult(message);
    }

    /// <summary>
    /// Copies the data and type fields back into the attributes; the element argument is not read.
    /// A stored data value overrides the attribute, and with no stored value any existing data
    /// attribute is removed. Type is written whenever the field or the attribute exists.
    /// </summary>
    protected internal override void AddChild(IStringAttributes element)
    {
        if (this.data != null)
            this.attributes.SetAttribute("data", this.data);
        else if (this.attributes.Contains("data"))
            this.attributes.Remove("data");

        // Stays optional
        if (this.type != null || this.attributes.Contains("type"))
            this.attributes.SetAttribute("type", this.type);
    }

    public override DocumentNode Clone()
    {
        var clone = new ObjectElement();
        clone.type = type;
        clone.data = data;
        // Data and type are left out of the transfer because the fields above already carry them.
        NamedItemCollection2.TransferItems(this.GetContext(), clone.GetContext(), new[] { "data", "type" });
        return clone;
    }

    #endregion

    #region Properties

    internal string GetData()
    {
        return this.data;
    }

    internal void SetData(string value)
    {
        // Blank values are stored as null, so AddChild treats a blank data value as absent and
        // removes the attribute.
        this.data = TextDirectionAlt.IsBlank(value) ? null : value;
    }

    internal string GetTypeAttribute()
    {
        return this.type;
    }

    internal void SetTypeAttribute(string value)
    {
        this.type = TextDirectionAlt.IsBlank(value) ? null : value;
    }

    #endregion

    #region Static Methods

    public static ObjectElement FromElement(NamedItemCollection2 attributes)
    {
        var node = new ObjectElement();

        if (!SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(attributes))
        {
            string data = attributes.Get("data");
            if (data != null)
                node.SetData(data);
            string type = attributes.Get("type");
            if (type != null)
                node.SetTypeAttribute(type);
            NamedItemCollection2.TransferItems(attributes, node.GetContext(), new[] { "data", "type" });
        }

        return node;
    }

    #endregion
}
