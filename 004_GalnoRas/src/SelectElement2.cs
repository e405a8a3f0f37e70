using System;

/// <summary>
/// Represents the select element.
/// </summary>
internal sealed class SelectElement2 : ElementNode4
{
    #region Constants

    /// <summary>
    /// The intrinsic name of the tag.
    /// </summary>
    public const String TagName = "select";

    #endregion

    #region Properties

    /// <summary> 
    /// Gets the local name of the element.
    /// </summary>
    public override String GetName2()
    {
        return TagName;
    }

    /// <summary>
    /// Gets the allowed content types.
    /// </summary>
    public override ContentCategories CreateWriter()
    {
        // These are the categories the select element belongs to, not what it may contain.
        return ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Interactive | ContentCategories.FormAssociated;
    }

    /// <summary>
    /// Gets the kind of content the element can have.
    /// </summary>
    protected internal override ContentCategories GetContentCategory()
    {
        // No general content is allowed; children are limited to those accepted by ValidateChild.
        return ContentCategories.None;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Tries to append the element.
    /// </summary>
    /// <typeparam name="T">The type of node to insert.</typeparam>
    /// <param name="childElement">The element to try to append.</param>
    /// <returns>The state of the operation.</returns>
    public override OperationResult ValidateChild<T>(T childElement)
    {
        // A null child throws, rather than returning a failed result.
        if (Validator.IsNull(childElement))
        {
            throw new ArgumentNullException("childElement");
        }

        var type = childElement.GetType();

        // The exact type is compared, so subclasses of OptionElement2 or OptgroupElement are
        // rejected.
        if (type != typeof(OptionElement2) && type != typeof(OptgroupElement))
        {
            return new OperationResult(String.Format("Only OPTION and OPTGROUP elements can be added as child to the SELECT element, but not the '{0}' element of type '{1}'", childElement.GetName2(), type.Name));
        }

        return OperationResult.Valid;
    }

    public override Boolean AllowsTextContent()
    {
        return false;
    }

    public override ElementNode4 AppendText(String value)
    {
        // Text is refused by throwing, not by returning a result the way ValidateChild does.
        throw new System.InvalidOperationException("This operation is permitted - SELECT element cannot have child text nodes");
    }

    public override ElementNode4 InsertText(String value)
    {
        throw new System.InvalidOperationException("This operation is permitted - SELECT element cannot have child text nodes");
    }

    /// <summary>
    /// Intentionally empty: this element ignores the call.
    /// </summary>
    protected internal override void AddChild(IStringAttributes eventData)
    {
    }

    /// <summary>
    /// Clones the element without its children and assigns the same
    /// prefix, namespace, local name and user data.
    /// </summary>
    /// <returns>The cloned element.</returns>
    public override DocumentNode CloneElement()
    {
        var node = new SelectElement2();
        // Only the context items are copied; children are never cloned.
        NamedItemCollection2.CopyItems(GetContext(), node.GetContext(), null);
        return node;
    }

    #endregion
}
