using System.Xml;

/// <summary>
/// Represents an XML element whose two attribute values are read at construction.
/// </summary>
internal sealed class ReferenceElement2 : ChildElementNode
{
    #region Fields
    private string primaryValue;
    private string secondaryValue;
    /// <summary>
    /// Field initializers run before the constructor body, so both names are ready when attributes
    /// are read.
    /// </summary>
    private string primaryAttributeName = ResourceStrings2.GetString(-923391418);
    private string secondaryAttributeName = ResourceStrings2.GetString(-923393841);
    #endregion Fields

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ReferenceElement2"/> class.
    /// </summary>
    internal ReferenceElement2(XmlElement xmlNode) : base(xmlNode)
    {
        // A null element still reaches the base constructor; both values then stay null.
        if (xmlNode == null)
        {
            return;
        }

        // A missing attribute leaves the value null rather than an empty string.
        if (xmlNode.Attributes[this.primaryAttributeName] != null)
        {
            this.SetPrimaryValue(xmlNode.Attributes[this.primaryAttributeName].Value);
        }

        if (xmlNode.Attributes[this.secondaryAttributeName] != null)
        {
            this.SetSecondaryValue(xmlNode.Attributes[this.secondaryAttributeName].Value);
        }
    }
    #endregion Constructors

    #region Properties
    internal string GetPrimaryValue()
    {
        return this.primaryValue;
    }
    private void SetPrimaryValue(string value)
    {
        this.primaryValue = value;
    }
    internal string GetSecondaryValue()
    {
        return this.secondaryValue;
    }
    private void SetSecondaryValue(string value)
    {
        this.secondaryValue = value;
    }
    #endregion Properties

    #region DISDeserialization Members
    /// <summary>
    /// Passes this element and then its children to the specified visitor.
    /// </summary>
    /// <param name="dWFToolProperty"></param>
    internal override void Apply(ObjectVisitor dWFToolProperty)
    {
        // A null visitor skips this element and all its children.
        if (dWFToolProperty == null)
        {
            return;
        }
        // The element is visited before its children, giving a pre-order walk of the tree.
        dWFToolProperty.Visit(this);
        // now handle the childs
        foreach (ChildElementNode section in this.GetChildren())
        {
            section.Apply(dWFToolProperty);
        }
    }

    #endregion DISDeserialization Members
}
