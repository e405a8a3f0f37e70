/// <summary>
/// Descendant selector: matches when the second part matches and an ancestor matches the first part.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "By design.")]
internal sealed class DescendantSelector : CompositeNode
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DescendantSelector"/> class.
    /// </summary>
    /// <param name="first">The first part.</param>
    /// <param name="second">The second part.</param>
    public DescendantSelector(ITextSearcher first, ITextSearcher second)
        : base(first, second)
    {
    }

    /// <summary>
    /// Gets the start value.
    /// </summary>
    public override int GetStart()
    {
        return 12;
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    public override string GetText()
    {
        return this.GetFirstPart().GetText() + StringTable.GetString(1522945900) + this.GetSecondPart().GetText();
    }

    /// <summary>
    /// Checks whether the selector matches.
    /// </summary>
    /// <param name="processorState">State of the processor.</param>
    /// <param name="data">The data.</param>
    /// <returns>
    /// returns <c> true </c> if data is applicable
    /// </returns>
    public override bool Matches(IScopedConfig processorState, string data)
    {
        if (!this.GetSecondPart().Matches(processorState, data))
        {
            return false;
        }

        for (IConfigNode node = processorState.GetPrevious(); node != null; node = node.GetPrevious())
        {
            if (node.GetParent() == NodeKind2.Element)
            {
                return this.GetFirstPart().Matches((IScopedConfig)node, null);
            }
        }

        return false;
    }
}
