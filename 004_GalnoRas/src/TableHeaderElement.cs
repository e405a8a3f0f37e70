using System;

/// <summary>
/// The HTML TH cell, with its row and column spans.
/// </summary>
internal sealed class TableHeaderElement : TableCellAttributes
{
    ///<summary>
    ///The name of the HTML element represented by the HEADER CELL element
    ///</summary>
    public const string TagName = "th";

    /// <summary>
    /// Gets the name of the HTML element represented by the HEADER CELL element
    /// </summary>
    public override string GetName2
    {
        get { return TagName; }
    }

    /// <summary>
    /// Determines whether the HEADERCELL can contain specified element
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="childElement">The child element</param>
    /// <returns><see cref="OperationResult"/> type of result</returns>
    public override OperationResult ValidateChild<T>(T childElement)
    {
        // The checks run in order, so the first rule a child breaks decides the message returned.
        if (Validator.IsNull((object)childElement))
        {
            throw new ArgumentNullException(
                "childElement");
        }
        else if ((childElement.CreateWriter & ContentCategories.Flow) != ContentCategories.Flow)
        {
            return new OperationResult(
                string.Format(
                    @"Only flow content is permitted to be added as a child to the TH element, but not the specified '{0}' element with content category '{1}'",
                    childElement.GetName2,
                    childElement.CreateWriter));
        }
        else if ((childElement.CreateWriter & ContentCategories.Sectioning) == ContentCategories.Sectioning)
        {
            return new OperationResult(string.Format(@"Sectioning content is prohibited to be descendants of the TH element, so specified '{0}' element with content category '{1}' can not be added as a child", childElement.GetName2, childElement.CreateWriter));
        }
        else if ((childElement.CreateWriter & ContentCategories.Heading) == ContentCategories.Heading)
        {
            return new OperationResult(string.Format(
                    @"Sectioning content is prohibited to be descendants of the TH element, so specified '{0}' element with content category '{1}' can not be added as a child",
                    childElement.GetName2,
                    childElement.CreateWriter));
        }
        else if (childElement.GetType() == typeof(ExcludedFooterChild))
        {
            return new OperationResult(
                @"HEADER element is prohibited to be descendant of the TH element");
        }
        else if (childElement.GetType() == typeof(FooterElement))
        {
            return new OperationResult(
                @"FOOTER element is prohibited to be descendant of the TH element");
        }

        return OperationResult.OK;
    }

    /// <summary>
    /// Clones the source HEADER CELL HTML element
    /// </summary>
    /// <returns><see cref="DocumentNode"/> which represents the cloned HeaderCell HTML element</returns>
    public override DocumentNode Clone()
    {
        // Only the spans and the attributes are copied onto the new element; no child nodes are
        // copied here.
        TableHeaderElement clone = new TableHeaderElement();
        clone.RowSpanValue = RowSpanValue;
        clone.ColSpanValue = ColSpanValue;

        NamedItemCollection2.CopyAttributes(GetContext(), clone.GetContext(), TableCellAttributes.SpanAttributeNames);
        return clone;
    }

    /// <summary>
    /// Creates a HEADER CELL element and reads its span attributes from the source
    /// </summary>
    /// <param name="source">The source attributes</param>
    /// <returns>The created element</returns>
    internal static TableHeaderElement CreateFromSource(NamedItemCollection2 source)
    {
        TableHeaderElement element = new TableHeaderElement();
        // The spans are read from the source attributes, not taken from defaults.
        TableCellAttributes.ReadSpanAttributes(element, source);
        return element;
    }
}
