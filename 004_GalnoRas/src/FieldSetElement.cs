/// <summary>
/// <c>FieldSetElement</c> class represents &lt;fieldset&gt; tag.
/// </summary>
internal sealed class FieldSetElement : ParentElement
{
    /// <summary>
    /// Represents &lt;fieldset&gt; tag name in lower case.
    /// </summary>
    public const string TagName = "fieldset";

    /// <summary>
    /// Gets a value that define tag name.
    /// </summary>
    public override string ElementTagName => TagName;

    /// <summary>
    /// The fieldset is flow content and also accepts flow content as children.
    /// </summary>
    public override ElementCategory GetNodeType => ElementCategory.Flow;

    protected internal override ElementCategory ContentCategory => ElementCategory.Flow;

    /// <summary>
    /// Checks if the <c>childElement</c> can be contained inside the element.
    /// </summary>
    /// <typeparam name="T">Type of the child node.</typeparam>
    /// <param name="childElement">Child node.</param>
    /// <returns>Returns <see cref="ErrorMessage.Empty"/> for a legend child, otherwise the result of the base check.</returns>
    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        // A null child throws before any rule is checked.
        if (childElement == null)
        {
            throw new System.ArgumentNullException("childElement");
        }
        // This is an exact type match. A legend is accepted without the base rules, but a subclass
        // of LegendElement goes through the base check.
        if (childElement.GetType() == typeof(LegendElement))
        {
            return ErrorMessage.Empty;
        }
        return base.ValidateChild(childElement);
    }

    /// <summary>
    /// Clone the element to new one.
    /// </summary>
    /// <returns>Created clone of <see cref="FieldSetElement"/></returns>
    protected internal override CssNodeBase CloneNode()
    {
        // Only attributes are copied to the new element. Children are not.
        FieldSetElement fieldSet = new FieldSetElement();
        AttributeCollection2.CopyExcept(this.GetAttributes(), fieldSet.GetAttributes(), null);
        return fieldSet;
    }
}
