/*
 * An ordered list of paragraphs with add, clear, count and a read-only indexer. An index outside 0
 * to count minus 1 throws ArgumentOutOfRangeException from the underlying List.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed class ParagraphCollection
{
    private readonly List<Paragraph> paragraphs = new List<Paragraph>();

    internal void Add(Paragraph paragraph)
    {
        paragraphs.Add(paragraph);
    }

    internal void Clear()
    {
        paragraphs.Clear();
    }

    internal int GetCount()
    {
        return paragraphs.Count;
    }

    [System.Runtime.CompilerServices.IndexerName("fjpa")]
    public Paragraph this[int index]
    {
        get
        {
            return paragraphs[index];
        }
    }
}
