/*
 * Immutable record of a paragraph, a start and end index into it, and two flags. A negative index
 * means no range: Create returns null for one unless force is set, and HasRange reports false.
 */
using ZenbeMex;

internal sealed class ParagraphRange
{
    private ParagraphRange(Paragraph paragraph, int startIndex, int endIndex, bool isOpen, bool isFinal)
    {
        this.paragraph = paragraph;
        this.startIndex = startIndex;
        this.endIndex = endIndex;
        this.isOpen = isOpen;
        this.isFinal = isFinal;
    }

    /// <summary>
    /// With force, a range with negative indices is still built, and HasRange later reports it as
    /// empty.
    /// </summary>
    internal static ParagraphRange Create(Paragraph paragraph, int startIndex, int endIndex, bool isOpen, bool isFinal, bool force)
    {
        if (force || ParagraphRange.IsValidRange(startIndex, endIndex))
        {
            return new ParagraphRange(paragraph, startIndex, endIndex, isOpen, isFinal);
        }
        return null;
    }

    internal static ParagraphRange CreateForParagraph(Paragraph paragraph, bool isOpen)
    {
        NodeCollection nodeCollection = StyleRefSearcher.GetSearchableNodes(paragraph);
        bool flag = nodeCollection.Count != 0;
        // Covers every node GetSearchableNodes returns: five nodes give 0..4, and none gives
        // -1..0, which HasRange treats as empty. isFinal is always false here.
        return new ParagraphRange(paragraph, flag ? 0 : -1, flag ? (nodeCollection.Count - 1) : 0, isOpen, false);
    }

    /// <summary>
    /// Only the signs are checked, so (0, 0) is valid and (-1, 0) is not.
    /// </summary>
    private static bool IsValidRange(int startIndex, int endIndex)
    {
        return startIndex >= 0 && endIndex >= 0;
    }

    internal Paragraph GetParagraph()
    {
        return this.paragraph;
    }

    internal int GetStartIndex()
    {
        return this.startIndex;
    }

    internal int GetEndIndex()
    {
        return this.endIndex;
    }

    internal bool IsOpen()
    {
        return this.isOpen;
    }

    internal bool IsFinal()
    {
        return this.isFinal;
    }

    internal bool HasRange()
    {
        return ParagraphRange.IsValidRange(this.GetStartIndex(), this.GetEndIndex());
    }

    private readonly Paragraph paragraph;

    private readonly int startIndex;

    private readonly int endIndex;

    private readonly bool isOpen;

    private readonly bool isFinal;
}
