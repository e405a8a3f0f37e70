using System.Diagnostics;
using System.Text;

/// <summary>
/// Represents a header or footer story type for document elements.
/// </summary>
internal sealed class HeaderFooterWrapper : ComparisonNodeList, CommentItem, IChangeGroup, IStyledChange, System.Collections.IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private readonly ZenbeMex.HeaderFooter headerFooter;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string text;
    
    #region Constructors

    internal HeaderFooterWrapper(ZenbeMex.HeaderFooter headerFooter) : base(headerFooter)
    {
        this.headerFooter = headerFooter;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Indicates whether this is a header or a footer.
    /// </summary>
    public bool IsHeader
    {
        get { return headerFooter.IsHeader; }
    }

    #endregion
    
    #region Overrides
    
    /// <summary>
    /// Retrieves a literal of the current document element.
    /// </summary>
    /// <returns>A literal of the current document element.</returns>
    public override string GetText()
    {
        // The text is built on the first call and cached, so later changes to the child nodes are
        // not reflected.
        if (text == null)
        {
            StringBuilder content = new StringBuilder();

            IStyledChange[] nodes = GetChildNodes(false);
            for (int i = 0; i < nodes.Length; i++)
            {
                // Each child's text is preceded by a space, so the result starts with a space when
                // there are children and is empty when there are none.
                content.Append(' ');
                content.Append(nodes[i].GetText());
            }

            text = content.ToString();
        }
        return text;
    }
    #endregion
}
