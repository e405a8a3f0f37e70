/*
 * Holds an index and two fixed offsets for a paragraph; the paragraph given at construction stays
 * fixed, while a second, current paragraph reference can be replaced later.
 */
using ZenbeMex;

internal sealed class ParagraphAnchor
{
    private readonly int index;
    private readonly Paragraph sourceParagraph;
    /// <summary>
    /// Starts out as the same paragraph as sourceParagraph; it is the only field that can change
    /// after construction.
    /// </summary>
    private Paragraph currentParagraph;
    private readonly double horizontalOffset;
    private readonly double verticalOffset;

    internal ParagraphAnchor(int index, Paragraph paragraph, double horizontalOffset, double verticalOffset)
    {
        this.index = index;
        this.sourceParagraph = paragraph;
        SetCurrentParagraph(paragraph);
        this.horizontalOffset = horizontalOffset;
        this.verticalOffset = verticalOffset;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal Paragraph GetSourceParagraph()
    {
        return sourceParagraph;
    }

    internal Paragraph GetCurrentParagraph()
    {
        return currentParagraph;
    }

    internal void SetCurrentParagraph(Paragraph paragraph)
    {
        currentParagraph = paragraph;
    }

    internal double GetHorizontalOffset()
    {
        return horizontalOffset;
    }

    internal double GetVerticalOffset()
    {
        return verticalOffset;
    }
}
