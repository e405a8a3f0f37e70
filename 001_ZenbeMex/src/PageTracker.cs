/*
 * Keeps paragraphs in the order AddParagraph receives them, duplicates included; the indexer
 * throws ArgumentOutOfRangeException for positions outside 0 to count minus one, and
 * ClearParagraphs empties the list.
 */
#pragma warning disable SA1122
#pragma warning disable SA1402
#pragma warning disable SA1649
using ZenbeMex;
using System.Collections.Generic;

internal sealed class PageTracker
{
    private readonly List<Paragraph> paragraphs = new List<Paragraph>();

    public PageTracker()
    {
    }

    internal void AddParagraph(Paragraph paragraph)
    {
        this.paragraphs.Add(paragraph);
    }

    internal void ClearParagraphs()
    {
        this.paragraphs.Clear();
    }

    internal int GetParagraphCount()
    {
        return this.paragraphs.Count;
    }

    public Paragraph this[int index] => this.paragraphs[index];
}
