/*
 * Models the ADDRESS element in a document tree: it reports itself as flow content, checks whether
 * a candidate child may be appended, and clones itself with its attributes. The check runs in two
 * stages. First, any child whose category lacks the flow bit is rejected. Then specific address,
 * heading, sectioning, header and footer types are rejected by their exact runtime type. A child
 * that passes both stages gets ErrorMessage.Empty.
 */
using Aspose.Html.Drawing;

/// <summary>
/// HTML ADDRESS element
/// </summary>
internal sealed class AddressElement : SectioningFlowElement
{
    /// <summary>
    /// Element's name
    /// </summary>
    public const string TagName = "address";

    /// <summary>
    /// Element's name
    /// </summary>
    public override string LocalName
    {
        get { return TagName; }
    }

    public override ElementCategory GetNodeType()
    {
        return ElementCategory.Flow;
    }

    /// <summary>
    /// Checks whether the element may be appended as a child.
    /// </summary>
    /// <exception cref="T:System.ArgumentNullException"><paramref>
    ///         <name>childElement</name>
    ///     </paramref> is <see langword="null" />.</exception>
    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        if (ValueValidator.IsNull(childElement))
            throw new System.ArgumentNullException("childElement");

        // The mask tests only the flow bit, so a child with several categories passes as long as
        // flow is among them; the message prints the child's full category value.
        if ((childElement.GetNodeType() & ElementCategory.Flow) != ElementCategory.Flow)
            return
                new ErrorMessage(
                    string.Format(
                        "Only '{0}' content is permitted for the '{1}' element, while specified element '{2}' has content category '{3}'",
                        "flow", TagName.ToUpperInvariant(), childElement.LocalName.ToUpperInvariant(), childElement.GetNodeType()));

        // Because the comparison is on exact types, a subclass of any listed type is not rejected
        // by this check.
        System.Type t = childElement.GetType();
        if (t == typeof (AddressElement) ||
            t == typeof(HGroupElement2) ||
            t == typeof(HeadingElement) ||
            t == typeof(ArticleTag) ||
            t == typeof(AsideElement2) ||
            t == typeof(SectionElement) ||
            t == typeof(NavElement2) ||
            t == typeof(HeaderElement) ||
            t == typeof(FooterElement2))
            return
                new ErrorMessage(
                    string.Format("Element '{0}' is not permitted child for the ADDRESS element",
                                  childElement.LocalName));

        return ErrorMessage.Empty;
    }

    protected internal override CssNodeBase CloneNode()
    {
        var result = new AddressElement();
        // The clone carries only attributes; this method copies no child nodes.
        AttributeCollection2.CopyExcept(GetAttributes(), result.GetAttributes(), null);
        return result;
    }
}
