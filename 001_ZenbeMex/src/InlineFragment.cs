/// <summary>
/// An inline text fragment.
/// </summary>
internal sealed class InlineFragment : Block2
{
    /// <summary>
    /// Creates an instance of InlineFragment.
    /// </summary>
    /// <param name="strContent">The original text.</param>
    internal InlineFragment(string strContent)
    {
        // Passes the whole string with start index 0 to the base Text method; the bool it returns
        // is dropped here, unlike in TryMatchText.
        Text(strContent, 0);
    }

    internal override bool TryMatchText(string strContent, int index)
    {
        return Text(strContent, index);
    }

    /// <summary>
    /// Always false, so no block, not even another InlineFragment, counts as equivalent to this
    /// one.
    /// </summary>
    internal override bool IsEquivalentTo(Block2 context)
    {
        return false;
    }

    /// <summary>
    /// This and the next three hooks return string.Empty whatever the input and index.
    /// </summary>
    protected override string GetLeadingText(string strContent, int index)
    {
        return string.Empty;
    }

    protected override string GetTrailingText(string strContent, int index)
    {
        return string.Empty;
    }

    protected override string GetSeparatorText(string strContent, int index)
    {
        return string.Empty;
    }

    protected override string GetSubstring(string strContent, int startIndex, int count)
    {
        return string.Empty;
    }

    /// <summary>
    /// Both placement mode and level report Inline.
    /// </summary>
    internal override BlockType GetPlacementMode()
    {
        return BlockType.Inline;
    }

    internal override BlockLevel GetLevel()
    {
        return BlockLevel.Inline;
    }
}
