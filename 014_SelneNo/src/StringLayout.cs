/*
 * Mutable layout state for a run of text. A first index, an alignment and a total length are set
 * at construction, while the other counters and the token list are filled in by callers and
 * cleared by Reset. Alignment has only a private setter, so it stays fixed after construction.
 */
using System.Collections.Generic;
using SelneNo;

[TagAttribute]
internal sealed class StringLayout
{
    /// <summary>
    /// Total length, fixed at construction; GetUsableLength subtracts the margin from it.
    /// </summary>
    private int length;
    private List<TextLabel> tokens;
    private int firstIndex;
    private int lastIndex;
    private int offset;
    private int start;
    private int end;
    private int marker;
    private int margin;
    private int padding;
    private int spacing;
    private StringAlignment alignment;

    internal StringLayout(int firstIndex, StringAlignment alignment, int length)
    {
        SetFirstIndex(firstIndex);
        SetAlignment(alignment);
        SetTokens(new List<TextLabel>());
        this.length = length;
    }

    internal List<TextLabel> GetTokens()
    {
        return tokens;
    }

    internal void SetTokens(List<TextLabel> value)
    {
        tokens = value;
    }

    internal int GetFirstIndex()
    {
        return firstIndex;
    }

    internal void SetFirstIndex(int value)
    {
        firstIndex = value;
    }

    internal int GetLastIndex()
    {
        return lastIndex;
    }

    internal void SetLastIndex(int value)
    {
        lastIndex = value;
    }

    internal int GetOffset()
    {
        return offset;
    }

    internal void SetOffset(int value)
    {
        offset = value;
    }

    internal int GetStart()
    {
        return start;
    }

    internal void SetStart(int value)
    {
        start = value;
    }

    internal int GetEnd()
    {
        return end;
    }

    internal void SetEnd(int value)
    {
        end = value;
    }

    internal int GetMarker()
    {
        return marker;
    }

    internal void SetMarker(int value)
    {
        marker = value;
    }

    internal int GetMargin()
    {
        return margin;
    }

    internal void SetMargin(int value)
    {
        margin = value;
    }

    internal int GetPadding()
    {
        return padding;
    }

    internal void SetPadding(int value)
    {
        padding = value;
    }

    internal int GetSpacing()
    {
        return spacing;
    }

    internal void SetSpacing(int value)
    {
        spacing = value;
    }

    internal StringAlignment GetAlignment()
    {
        return alignment;
    }

    private void SetAlignment(StringAlignment value)
    {
        alignment = value;
    }

    /// <summary>
    /// For example, length 100 with margin 12 gives 88, and a margin larger than the length gives a
    /// negative result.
    /// </summary>
    internal int GetUsableLength()
    {
        return length - GetMargin();
    }

    /// <summary>
    /// Zeroes every counter except firstIndex and leaves length and alignment untouched, so the
    /// layout can be refilled from the same starting index.
    /// </summary>
    internal void Reset()
    {
        SetSpacing(0);
        SetStart(0);
        SetOffset(0);
        SetMarker(0);
        SetMargin(0);
        SetEnd(0);
        SetLastIndex(0);
        SetPadding(0);
        // A new list is assigned rather than the old one being cleared, so a list obtained earlier
        // from GetTokens keeps its contents.
        SetTokens(new List<TextLabel>());
    }
}
