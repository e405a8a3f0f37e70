/// <summary>
/// Represents a HTML element that specifies <strong>Subscript</strong>, i.e. lowered text.
/// </summary>
/// <example>Almost nobody uses Kalium in 19th <sub>th</sub>.</example>
/// <see href="https://html.spec.whatwg.org/multipage/text-level-semantics.html#the-sub-and-sup-elements">HTML 5.2 specification</see>
internal sealed class SubscriptElement : ParentElement
{
    /// <summary>
    /// The element name.
    /// </summary>
    public const string TagName = "sub";
    /// <summary>
    /// Gets the element name.
    /// </summary>
    public override string LocalName => TagName;
    /// <summary>
    /// Gets the ways in which this element can be used: as flow content and as phrasing content.
    /// </summary>
    public override ElementCategory GetNodeType => ElementCategory.Flow | ElementCategory.Phrasing;
    /// <summary>
    /// When the element is used as flow content, gets a combination of <see cref="ElementCategory"/> values
    /// describing the ways in which the current element may appear in various element's contexts.
    /// </summary>
    protected internal override ElementCategory ContentCategory => ElementCategory.Phrasing;
    /// <summary>
    /// Makes a copy of the current node by cloning its attributes.
    /// </summary>
    protected internal override CssNodeBase CloneNode()
    {
        // Only attributes are copied onto the new element; child nodes are not, so the clone
        // starts empty.
        var element = new SubscriptElement();
        AttributeCollection2.CopyExcept(this.GetAttributes(), element.GetAttributes(), null);
        return element;
    }
}
