using System.Collections.Generic;

/// <summary>
/// Represents a table row element.
/// </summary>
internal sealed class TableRowElement2 : ElementNode4
{
    #region Constants

    /// <summary>
    /// The name of the element.
    /// </summary>
    public const string TagName = "tr";

    #endregion

    #region Overrides

    /// <summary>
    /// Gets the element name.
    /// </summary>
    public override string GetName2 { get { return TagName; } }

    /// <summary>
    /// Gets the element content categories.
    /// </summary>
    public override ContentCategories CreateWriter { get { return ContentCategories.None; } }

    /// <summary>
    /// Gets the element contents kind.
    /// </summary>
    protected internal override ContentCategories GetContentCategory { get { return ContentCategories.None; } }

    /// <summary>
    /// Checks if the specified child element can be appended to the current element.
    /// </summary>
    /// <typeparam name="T">The new child element type.</typeparam>
    /// <param name="childElement">The child element to be inserted to the current element.</param>
    public override OperationResult ValidateChild<T>(T childElement)
    {
        if (Validator.IsNull(childElement))
        {
            throw new System.ArgumentNullException("childElement");
        }

        // Names are compared case-sensitively, so only lowercase td, th, script and template pass.
        // A rejected child yields a failed result instead of an exception; only a null child
        // throws.
        if (childElement.GetName2 != "td" && childElement.GetName2 != "th")
        {
            if ((childElement.GetName2 != "script") && (childElement.GetName2 != "template"))
            {
                return new OperationResult(string.Format("Only TD and TH elements, and script-supporting SCRIPT and TEMPLATE elements, can be added as child to the TR element, but not the specified '{0}' element", childElement.GetName2));
            }
        }

        return OperationResult.Default;
    }

    /// <summary>
    /// Checks the availability of adding a text node to the current element.
    /// </summary>
    public override bool CanContainText
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Appends the text as child of the current element in HTML.
    /// </summary>
    /// <param name="text">The text to be appended to the current element.</param>
    public override ElementNode4 AppendText(string text)
    {
        // Text is always refused, in line with CanContainText returning false.
        throw new System.InvalidOperationException("This operation is permitted - TR element cannot have child text nodes");
    }

    /// <summary>
    /// Inserts the text as child of the current element in HTML.
    /// </summary>
    /// <param name="text">The text to be inserted to the current element.</param>
    public override ElementNode4 InsertText(string text)
    {
        throw new System.InvalidOperationException("This operation is permitted - TR element cannot have child text nodes");
    }

    protected internal override void AddChild(IStringAttributes attributes)
    {
    }

    /// <summary>
    /// Creates a new Node that is a clone of this node.
    /// </summary>
    /// <returns> The duplicated node.</returns>
    public override DocumentNode Clone()
    {
        // The clone starts as a new row and gets what CopyItems transfers from this element's
        // context; no child nodes are appended here.
        TableRowElement2 element = new TableRowElement2();
        NamedItemCollection2.CopyItems(GetContext(), element.GetContext(), null);
        return element;
    }

    #endregion

    /// <summary>
    /// Gets the cell elements of the row.
    /// </summary>
    public List<TableCellAttributes> ElementChildren()
    {
        // Capacity starts at the count of all child elements. TrimExcess drops the slots left
        // unused when script or template children are skipped. An empty row gives an empty list,
        // and each call returns a new list.
        List<TableCellAttributes> cells = new List<TableCellAttributes>(base.CountChildElements());
        foreach (DocumentNode node in base.GetChildElements())
        {
            // Children that are not TableCellAttributes are skipped rather than rejected.
            TableCellAttributes cell = node as TableCellAttributes;
            if (cell == null)
            {
                continue;
            }
            cells.Add(cell);
        }
        cells.TrimExcess();
        return cells;
    }
}
