/*
 * Finds the positions of portions, paragraphs and table rows within their collections, throwing
 * InvalidOperationException when absent, and splits paragraphs by moving leading portions into a
 * new paragraph.
 */
using System;
using Aspose.Slides;

/// <summary>
/// Locates and moves text parts of a presentation.
/// </summary>
internal static class TextIndexHelper
{
    internal static int IndexOfPortion(IPortion portion, IParagraph paragraph)
    {
        int index = paragraph.Portions.IndexOf(portion);
        if (index >= 0)
        {
            return index;
        }

        throw new InvalidOperationException();
    }

    internal static int IndexOfParagraph(IParagraph paragraph, IParagraphCollection paragraphs)
    {
        int index = FindParagraphIndex(paragraph, paragraphs);
        if (index >= 0)
        {
            return index;
        }

        throw new InvalidOperationException();
    }

    internal static int FindParagraphIndex(IParagraph paragraph, IParagraphCollection paragraphs)
    {
        for (int i = 0; i < paragraphs.Count; i++)
        {
            // Matches by reference only, so a separate paragraph with identical content is not
            // found.
            if ((object)paragraphs[i] == (object)paragraph)
            {
                return i;
            }
        }

        return -1;
    }

    internal static int IndexOfRow(IRow row, ITable table)
    {
        for (int i = 0; i < table.Rows.Count; i++)
        {
            if ((object)table.Rows[i] == (object)row)
            {
                return i;
            }
        }

        throw new InvalidOperationException();
    }

    internal static void MovePortions(IParagraph source, IParagraph target, int count, ChangeCounter counter)
    {
        for (int i = 0; i < count; i++)
        {
            // Always takes the source's first portion and inserts it at position i, so the leading
            // portions keep their order: source a,b,c with target x and count 2 leaves target
            // a,b,x and source c. The counter rises once per call, even for count 0.
            IPortion portion = source.Portions[0];
            source.Portions.RemoveAt(0);
            target.Portions.Insert(i, portion);
        }

        counter.Increment();
    }

    internal static IParagraph InsertSplitParagraph(int index, int count, IParagraph paragraph, IParagraphCollection paragraphs, ChangeCounter counter)
    {
        // The copy requires a concrete Paragraph and is emptied before insertion, so it ends up
        // holding only the moved portions.
        IParagraph newParagraph = new Paragraph((Paragraph)paragraph);
        newParagraph.Portions.Clear();
        paragraphs.Insert(index, newParagraph);
        MovePortions(paragraph, newParagraph, count, counter);
        return newParagraph;
    }
}
