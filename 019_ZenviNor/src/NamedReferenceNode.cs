/// <summary>
/// Node holding a reference read from an XML attribute
/// </summary>
internal sealed class NamedReferenceNode : ChildElementNode
{

    #region Fields and constants
    /// <summary>
    /// Reference value
    /// </summary>
    private string reference;

    /// <summary>
    /// Reference attribute name
    /// </summary>
    private string referenceAttributeName = ResourceStrings2.GetString(-923393797);
    #endregion Fields and constants

    #region Constructor

    /// <summary>
    /// Constructs the node from an XML element
    /// </summary>
    /// <param name="dxfElement">source XmlElement</param>
    internal NamedReferenceNode(System.Xml.XmlElement dxfElement)
        : base(dxfElement)
    {
        if (dxfElement == null)
        {
            return;
        }
        // A missing attribute leaves the reference null; a null element skips reading entirely.
        if (dxfElement.Attributes[this.referenceAttributeName] != null)
        {
            this.SetReference(dxfElement.Attributes[this.referenceAttributeName].Value);
        }
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// Gets reference
    /// </summary>
    internal string GetReference()
    {
        return this.reference;
    }

    /// <summary>
    /// Sets reference
    /// </summary>
    private void SetReference(string value)
    {
        this.reference = value;
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Passes this node to the visitor
    /// </summary>
    /// <param name="export">visitor object</param>
    internal override void Apply(ObjectVisitor export)
    {
        if (export == null)
        {
            return;
        }
        export.Visit(this);
    }

    #endregion Methods

}
